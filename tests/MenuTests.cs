/*
 * Drives the game with Play scripts of wait, look, key and screen steps, and checks both the text
 * each run returns and the live Unity objects. The tests cover the input configurator, the splash
 * fades, gaze effects in the menu, locked levels, the console and what a save keeps. Each test
 * owns one Play in a using block. The two that check persistence hand the first run's DataFolder
 * to a second Play. The helpers read objects through GameObject.Find, so they see only active
 * objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Goes from the menu through the gamepad prompt into the Input Configurator scene,
        /// pressing JoystickButton0, the default A key, after each gaze.
        /// </summary>
        private const string ToConfigurator =
            "wait 0.5\nlook ReconfigureButton\nwait 0.3\nkey JoystickButton0\nwait 0.1\nlook ConfigureButton\nwait 0.3\nkey JoystickButton0\nwait 0.3";

        /// <summary>
        /// Throws if the object is inactive, missing or has no Image, since GameObject.Find returns
        /// null then.
        /// </summary>
        private static float Alpha(string name)
        {
            return GameObject.Find(name).GetComponent<Image>().color.a;
        }

        /// <summary>
        /// False both for a missing object and for one that is inactive in the hierarchy.
        /// </summary>
        private static bool Active(string name)
        {
            return GameObject.Find(name) != null;
        }

        /// <summary>
        /// Plays level 1 from the menu to its stats panel: buys the pistol, then shoots at the enemies until the
        /// round is over.
        /// </summary>
        private static void FinishLevelOne(Play play)
        {
            play.Run("wait 0.5\nlook Level1Button\nwait 0.3\nkey JoystickButton0\nwait 3\nkey JoystickButton0\nwait 8\n"
                + "look StoreActivator\nwait 0.3\nkey JoystickButton0\nlook PistolItem\nwait 0.3\nkey JoystickButton0\nwait 2\n"
                + "look StartButton\nwait 0.3\nkey JoystickButton0\nwait 1");
            // At most 40 volleys of about 0.6 s each; the loop stops early once the level-end
            // sound is in the log.
            for (int i = 0; i < 40 && !play.All.Contains("EndLevelSound"); i++)
            {
                play.Run("look Pink(Clone)\nkey JoystickButton0\nwait 0.3\nlook GreyAlien(Clone)\nkey JoystickButton0\nwait 0.3");
            }
            // Gives the stats panel time to appear after the end sound before its log line is
            // checked.
            play.Run("wait 4.5");
            Assert.Contains("stats panel ON", play.All);
        }

        [Fact]
        public void ReconfigureButtonOpensTheConfiguratorAndTheNewKeyDrivesTheGame()
        {
            using (Play play = new Play())
            {
                string menu = play.Run("wait 0.5\nlook ReconfigureButton\nwait 0.3\nkey JoystickButton0\nwait 0.1\nscreen");
                Assert.Contains("InputInfoText: Set up your gamepad?", menu);
                // Pressing Reconfigure already stores isConfigured as "false", before the
                // configurator opens.
                Assert.Equal("false", PlayerPrefs.GetString("isConfigured"));

                string configurator = play.Run("look ConfigureButton\nwait 0.3\nkey JoystickButton0\nwait 0.3\nscreen");
                Assert.Equal("Input Configurator", SceneManager.GetActiveScene().name);
                Assert.Contains("ButtonAKey: JoystickButton0", configurator);
                Assert.Contains("ButtonStartKey: JoystickButton7", configurator);

                // Gazing ButtonA and pressing A puts that slot into capture; the next key pressed,
                // JoystickButton5, becomes A.
                string waiting = play.Run("look ButtonA\nwait 0.3\nkey JoystickButton0\nwait 0.1\nscreen");
                Assert.Contains("ButtonAKey: PRESS A BUTTON", waiting);
                string stored = play.Run("key JoystickButton5\nwait 0.1\nscreen");
                Assert.Contains("ButtonAKey: JoystickButton5", stored);

                // Continue is pressed with JoystickButton5, because A is bound to it now.
                play.Run("look ContinueButton\nwait 0.3\nkey JoystickButton5\nwait 0.1");
                Assert.Equal("true", PlayerPrefs.GetString("isConfigured"));
                // The splash stages timed in SplashFadesTheLogosAndLoadsTheMenu reach the menu 7.5
                // s after Continue (0.1 + 1.6 + 2 + 1.6 + 1.2 + 1), so 7.5 s more is enough.
                play.Run("wait 7.5");
                Assert.Equal("AdsMainScene", SceneManager.GetActiveScene().name);

                // JoystickButton0 is no longer A, so this press must not start Level 1.
                string oldKey = play.Run("look Level1Button\nwait 0.3\nkey JoystickButton0\nwait 0.3");
                Assert.DoesNotContain("LoadingMusic", oldKey);
                string newKey = play.Run("key JoystickButton5\nwait 3");
                Assert.Contains("sound: LoadingMusic (LoadingMusic)", newKey);
                Assert.Contains("Scene: Level1 is loaded.", newKey);
            }
        }

        [Fact]
        public void ConfiguratorGazeFillClicksAndResetRestoresTheDefaults()
        {
            using (Play play = new Play())
            {
                play.Run(ToConfigurator + "\nlook ButtonB\nwait 1");
                float fill = GameObject.Find("ButtonB").GetComponent<Slider>().value;
                // After 1 s of gaze the slider is about half full, so a gaze fill takes about 2 s;
                // at 2.2 s ButtonB is capturing.
                Assert.InRange(fill, 0.4f, 0.6f);
                Assert.Contains("ButtonBKey: PRESS A BUTTON", play.Run("wait 1.2\nscreen"));

                // While B waits for its key, gazing another button does not start a second capture.
                string other = play.Run("look ButtonX\nwait 2.2\nscreen");
                Assert.Contains("ButtonXKey: JoystickButton2", other);
                // ButtonX keeps its key, and its slider stays at 0 after 2.2 s of gaze, which is
                // longer than a fill.
                Assert.Equal(0f, GameObject.Find("ButtonX").GetComponent<Slider>().value);

                Assert.Contains("ButtonBKey: JoystickButton9", play.Run("key JoystickButton9\nwait 0.1\nscreen"));
                // The captured key reaches InputManagerJC as well as the screen.
                Assert.Equal(KeyCode.JoystickButton9, InputManagerJC.Instance.buttonB);

                // Reset is clicked with JoystickButton0, which is still A because only B changed.
                // It restores B's default both in InputManagerJC and in PlayerPrefs.
                string reset = play.Run("look ResetButton\nwait 0.3\nkey JoystickButton0\nwait 0.1\nscreen");
                Assert.Contains("ButtonBKey: JoystickButton1", reset);
                Assert.Equal(KeyCode.JoystickButton1, InputManagerJC.Instance.buttonB);
                Assert.Equal("JoystickButton1", PlayerPrefs.GetString("ButtonB"));
            }
        }

        [Fact]
        public void SplashFadesTheLogosAndLoadsTheMenu()
        {
            using (Play play = new Play())
            {
                // Continue leaves the configurator for SplashScene; 0.1 s later the studio logo
                // has begun fading in while the game logo is still transparent.
                play.Run(ToConfigurator + "\nlook ContinueButton\nwait 0.3\nkey JoystickButton0\nwait 0.1");
                Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
                Assert.InRange(Alpha("StudioLogo"), 0.01f, 0.3f);
                Assert.Equal(0f, Alpha("GameLogo"));
                // At 1.7 s the studio logo is nearly opaque, at 3.7 s it is fading out, and at 5.3
                // s it is gone while the game logo fades in.
                play.Run("wait 1.6");
                Assert.True(Alpha("StudioLogo") > 0.95f);
                play.Run("wait 2");
                Assert.InRange(Alpha("StudioLogo"), 0.05f, 0.7f);
                play.Run("wait 1.6");
                Assert.Equal(0f, Alpha("StudioLogo"), 2);
                Assert.InRange(Alpha("GameLogo"), 0.01f, 0.9f);
                // At 6.5 s the loading spinner is shown and has already turned around z.
                play.Run("wait 1.2");
                Assert.True(Active("LoadingSpinner"));
                Assert.NotEqual(0f, GameObject.Find("LoadingSpinner").transform.eulerAngles.z);

                string menu = play.Run("wait 1\nscreen");
                Assert.Equal("AdsMainScene", SceneManager.GetActiveScene().name);
                Assert.False(Active("SplashLoader"));
                Assert.False(Active("SplashCanvas"));
                Assert.Contains("Level1ButtonText: Level 1", menu);
                Assert.Contains("sound: FirstAudio (MenuTheme)", menu);
            }
        }

        [Fact]
        public void MenuGazeGrowsLevelOneButtonAndItStartsTheLevel()
        {
            using (Play play = new Play())
            {
                string menu = play.Run("wait 0.5\nscreen");
                // A fresh save shows the cutscene tooltip; after level 1 the menu shows the
                // grenade tooltip instead, as BackToMenuAfterALevelShowsTheNextTooltipAndTheSun
                // checks.
                Assert.Contains("Tooltip: Hold A to skip a cutscene.", menu);
                Assert.Equal(1f, GameObject.Find("MenuSun").GetComponent<LensFlare>().brightness);

                // Half a second of gaze scales Level1Button to 1.2; looking away to yaw 0, pitch
                // -60 returns it to 1 within the same time.
                play.Run("look Level1Button\nwait 0.5");
                Assert.Equal(1.2f, GameObject.Find("Level1Button").transform.localScale.x, 2);
                play.Run("look 0 -60\nwait 0.5");
                Assert.Equal(1f, GameObject.Find("Level1Button").transform.localScale.x, 2);

                Assert.Contains("sound: One shot audio (MusicBoxTune)", play.Run("look MusicBox\nwait 0.3\nkey JoystickButton0"));

                string start = play.Run("look Level1Button\nwait 0.3\nkey JoystickButton0\nwait 0.1");
                Assert.Contains("sound: LoadingMusic (LoadingMusic)", start);
                Assert.False(Active("MenuSun"));
                string level = play.Run("wait 3\nscreen");
                Assert.Contains("Scene: Level1 is loaded.", level);
                Assert.False(Active("MenuPanel"));
                Assert.Contains("TutorialText:", level);
            }
        }

        [Fact]
        public void LockedLevelGivesTheErrorSoundUntilTheSaveUnlocksIt()
        {
            string folder;
            using (Play play = new Play())
            {
                folder = play.DataFolder;
                play.Run("wait 0.5");
                // A fresh save keeps levels 2 and 3 locked.
                Assert.True(Active("Level2ButtonLock"));
                Assert.True(Active("Level3ButtonLock"));
                string click = play.Run("look Level2Button\nwait 0.5\nkey JoystickButton0\nwait 2.5");
                Assert.Contains("sound: MenuErrorSound(Clone) (MenuErrorSound)", click);
                Assert.DoesNotContain("LoadingMusic", click);
                // The gaze stays on Level2Button for about 3 s, yet it stays at scale 1, unlike
                // the 1.2 an unlocked button reaches.
                Assert.Equal(1f, GameObject.Find("Level2Button").transform.localScale.x, 2);
                Assert.True(Active("MenuPanel"));
            }

            // The save of a player who finished level 2.
            SaveManager.SetBool("Level2Locked", false);
            // Written between the runs. The second Play reuses the first run's DataFolder, and the
            // hidden Level3ButtonLock shows it reads these values.
            SaveManager.SetBool("Level3Locked", false);
            using (Play play = new Play(folder))
            {
                play.Run("wait 0.5");
                Assert.False(Active("Level3ButtonLock"));
                string start = play.Run("look Level3Button\nwait 0.3\nkey JoystickButton0\nwait 3");
                Assert.DoesNotContain("MenuErrorSound", start);
                Assert.Contains("Scene: Level3 is loaded.", start);
            }
        }

        [Fact]
        public void BackToMenuAfterALevelShowsTheNextTooltipAndTheSun()
        {
            using (Play play = new Play())
            {
                FinishLevelOne(play);
                string menu = play.Run("look BackToMenuButton\nwait 0.3\nkey JoystickButton0\nwait 3\nscreen");
                Assert.Contains("Tooltip: Y throws a grenade.", menu);
                Assert.True(Active("MenuSun"));
                Assert.Equal(1f, GameObject.Find("MenuSun").GetComponent<LensFlare>().brightness);
                Assert.False(Active("Level2ButtonLock"));
            }
        }

        [Fact]
        public void AchievementAndLevelUnlockAreKeptAcrossRuns()
        {
            string folder;
            using (Play play = new Play())
            {
                folder = play.DataFolder;
                FinishLevelOne(play);
                string all = play.All;
                int first = all.IndexOf("Achievement unlocked: where_is_jeny");
                Assert.True(first >= 0);
                // Searching past the first match finds no other achievement line after it, so
                // where_is_jeny is reported once and nothing follows it.
                Assert.Equal(-1, all.IndexOf("Achievement unlocked", first + 1));
            }

            // A new run on the same folder; nothing is written by hand here, so the achievement
            // and the unlock come from the first run's save.
            using (Play play = new Play(folder))
            {
                play.Run("wait 0.5");
                GameAchievements.AchievementData[] list = Play.Find<GameAchievements>().achievements.ToArray();
                Assert.True(System.Array.Find(list, x => x.uniqName == "where_is_jeny").WasUnlocked);
                Assert.False(System.Array.Find(list, x => x.uniqName == "china_town_madness").WasUnlocked);
                Assert.False(Active("Level2ButtonLock"));
                // Only level 2 is unlocked, since the first run finished level 1 alone.
                Assert.True(Active("Level3ButtonLock"));
                Assert.Contains("Scene: Level2 is loaded.", play.Run("look Level2Button\nwait 0.3\nkey JoystickButton0\nwait 3"));
            }
        }

        [Fact]
        public void LeftBumperShowsAndHidesTheConsoleWithTheLogLines()
        {
            using (Play play = new Play())
            {
                Assert.DoesNotContain("ConsoleLine", play.Run("wait 0.5\nscreen"));
                // JoystickButton4 toggles the console; pressing it again at the end hides all
                // ConsoleLine texts.
                string shown = play.Run("key JoystickButton4\nwait 0.1\nscreen");
                Assert.Contains("ConsoleLine3: Ad stand-in: interstitial YOUR_INTERSTITIAL_AD_UNI T_ID loaded Log", shown);

                string level = play.Run("look Level1Button\nwait 0.3\nkey JoystickButton0\nwait 3\nscreen");
                // A new line takes ConsoleLine3 and pushes the earlier one to ConsoleLine2, so the
                // highest number holds the newest line.
                Assert.Contains("ConsoleLine3: Scene: Level1 is loaded. Log", level);
                Assert.Contains("ConsoleLine2: Ad stand-in: interstitial YOUR_INTERSTITIAL_AD_UNI T_ID loaded Log", level);

                Assert.DoesNotContain("ConsoleLine", play.Run("key JoystickButton4\nwait 0.1\nscreen"));
            }
        }
    }
}
