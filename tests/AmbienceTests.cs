/*
 * Plays the game from scripts of newline-separated commands (wait, look at a named object or at
 * two angles, key, hold, screen) and checks both the text that Play.Run or Play.Until returns and
 * the live objects found by name afterwards. The first test presses the three ad buttons on the
 * menu, then dies in level 1 with a LocalWeb answering and follows the way back to the menu. The
 * second tours level 1 from its lamps to its exit sign, and the third seeds a prefs file in a
 * fresh folder and tours level 2. Each Play lives in a using block, so it is disposed even when an
 * assertion fails.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Tests
{
    // Ads and level ambience.
    public class AmbienceTests
    {
        /// <summary>
        /// Every press in these scripts follows a look at its target and a 0.3 wait; the final wait
        /// 3 leaves time for level 1 to load before the next run.
        /// </summary>
        private const string LevelOne = "wait 0.5\nlook Level1Button\nwait 0.3\nkey JoystickButton0\nwait 3\n";

        [Fact]
        public void AdButtonsAndTheWayBackToTheMenuShowAds()
        {
            // This is a static setting, so it is set on the type before Play is created, and it
            // keeps its value for later tests in the same process until something sets it again.
            Advertisement.adsAvailable = false;
            // LocalWeb is given the status it answers with: 200 here, against 500 in the ItemTests
            // case where the network check fails.
            using (LocalWeb web = new LocalWeb(200))
            using (Play play = new Play())
            {
                // One run presses all three menu ad buttons in turn, so a single output holds all
                // three lines checked below.
                string buttons = play.Run("wait 0.5\nlook BannerButton\nwait 0.3\nkey JoystickButton0\nlook InterstitialButton\nwait 0.3\nkey JoystickButton0\n"
                    + "look RewardedVideoButton\nwait 0.3\nkey JoystickButton0\nwait 0.1");
                Assert.Contains("Ad stand-in: banner YOUR_BANNER_AD_UNIT_ID (320x50) shown at Top", buttons);
                Assert.Contains("Ad stand-in: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown", buttons);
                Assert.Contains("Ad stand-in: rewarded video YOUR_REWARD_BASED_VIDEO_AD_UNIT_ID shown", buttons);

                // Killed in level 1 with no rewarded ad ready, the player can only go back to the menu: the loaded
                // full-screen ad shows and a new one loads.
                play.Run(LevelOne + "key JoystickButton0\nwait 1.1\nhold JoystickButton0 0.6\nwait 1\nlook StoreActivator\nwait 0.3\nkey JoystickButton0\n"
                    + "look PistolItem\nwait 0.3\nkey JoystickButton0\nwait 2\nlook StartButton\nwait 0.3\nkey JoystickButton0");
                // Waits for the stats panel line, which the other tests also use to mark the
                // player's death; 400 is the limit given to Until.
                play.Until(o => o.Contains("stats panel ON"), 400);
                play.UntilAnswered(web);
                // Proves the check reached LocalWeb, so the disabled button below comes after a
                // request answered with 200, not from no request at all.
                Assert.True(web.Requests > 0);
                Assert.False(GameObject.Find("ContinueFromWaveButton").GetComponent<BoxCollider>().enabled);
                string back = play.Run("look BackToMenuButton\nwait 0.3\nkey JoystickButton0\nwait 0.5\nscreen");
                // The index of the shown line lets the loaded line be searched for only after it:
                // the new interstitial must load once the old one has shown.
                int shown = back.IndexOf("Ad stand-in: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown");
                Assert.True(shown >= 0);
                Assert.Contains("Ad stand-in: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID loaded", back.Substring(shown));
                // The menu's level 1 button text is on screen again, so the menu is back.
                Assert.Contains("Level1ButtonText: Level 1", back);
            }
        }

        [Fact]
        public void LevelOneLightsSignsOcclusionTunnelAndExitWork()
        {
            using (Play play = new Play())
            {
                play.Run(LevelOne);
                // The torch, fan and lift are read once here so that, after the lamp has gone off
                // and on again, each can be shown to have changed.
                Light lamp = GameObject.Find("FlickerLamp").GetComponent<Light>();
                Light torch = GameObject.Find("Torch").GetComponent<Light>();
                Transform fan = GameObject.Find("Fan").transform;
                Transform lift = GameObject.Find("Lift").transform;
                float intensity = torch.intensity;
                float fanAngle = fan.eulerAngles.z;
                float liftHeight = lift.position.y;
                // GameObject.Find returns only active objects, so the null and non-null results
                // below show LampGlow being switched off and on with the lamp.
                play.Until(o => !lamp.enabled, 20);
                Assert.Null(GameObject.Find("LampGlow"));
                play.Until(o => lamp.enabled, 40);
                Assert.NotNull(GameObject.Find("LampGlow"));
                Assert.NotEqual(intensity, torch.intensity);
                Assert.NotEqual(fanAngle, fan.eulerAngles.z);
                Assert.True(lift.position.y > liftHeight);
                Transform sign = GameObject.Find("BillboardSign").transform;
                // The sign must face the spawn point. A dot product above 0.999 between unit
                // vectors allows at most about 2.6 degrees between them, since acos(0.999) is
                // about 2.56 degrees.
                Assert.True(Vector3.Dot(sign.forward, (GameObject.Find("SpawnPoint").transform.position - sign.position).normalized) > 0.999f);
                Camera left = GameObject.Find("LeftEye").GetComponent<Camera>();
                // The two eye cameras split the viewport into halves, left from x 0 and right from
                // x 0.5, and the left eye sits 0.68 above its parent.
                Assert.Equal(new Rect(0f, 0f, 0.5f, 1f), left.rect);
                Assert.Equal(new Rect(0.5f, 0f, 0.5f, 1f), GameObject.Find("RightEye").GetComponent<Camera>().rect);
                Assert.Equal(new Vector3(0f, 0.68f, 0f), left.transform.localPosition);

                // What is behind the head is not drawn.
                MeshRenderer barrel = GameObject.Find("Barrel").GetComponent<MeshRenderer>();
                // Turning the head round to 180 degrees puts the barrel behind it; turning back to
                // 0 must draw it again.
                play.Run("look 180 0\nwait 0.1");
                Assert.False(barrel.enabled);
                play.Run("look 0 0\nwait 0.1");
                Assert.True(barrel.enabled);

                // An enemy on the left path is hidden inside the tunnel and shown again when it comes out.
                play.Run("key JoystickButton0\nwait 8\nlook StoreActivator\nwait 0.3\nkey JoystickButton0\nlook PistolItem\nwait 0.3\nkey JoystickButton0\n"
                    + "wait 3.5\nlook StartButton\nwait 0.3\nkey JoystickButton0");
                EnemyController hidden = null;
                // The assignment inside the condition keeps the first enemy found with its
                // renderer off. Array.Find gives null while there is none, so the condition stays
                // false until one is hidden; 150 is the limit given to Until.
                play.Until(o => (hidden = Array.Find(UnityEngine.Object.FindObjectsOfType<EnemyController>(), e => !e.GetComponent<Renderer>().enabled)) != null, 150);
                Assert.NotNull(hidden);
                play.Until(o => hidden.GetComponent<Renderer>().enabled, 60);
                Assert.True(hidden.GetComponent<Renderer>().enabled);
                // The enemy is seen again within 1.5 on z of TunnelExit, so it was the tunnel's
                // end that showed it, not some other point on the path.
                Assert.InRange(hidden.transform.position.z - GameObject.Find("TunnelExit").transform.position.z, -1.5f, 1.5f);

                // The exit sign jumps to the menu scene.
                string jump = play.Run("look ExitButton\nwait 0.3\nkey JoystickButton0\nwait 1\nscreen");
                // The active scene itself, not only the screen text, must be the menu scene after
                // the exit sign is pressed.
                Assert.Equal("AdsMainScene", SceneManager.GetActiveScene().name);
                Assert.Contains("Level1ButtonText: Level 1", jump);
                Assert.DoesNotContain("Exception", jump);
            }
        }

        [Fact]
        public void LevelTwoThunderMeteorsRockAndMeshesWork()
        {
            // A fresh folder under the temp path for each run means no prefs from an earlier run
            // can be read; the file written into it sets Level2Locked to "0" before Play is given
            // the folder.
            string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "PlayerPrefs.json"), "{\"Level2Locked\":\"0\"}");
            using (Play play = new Play(folder))
            {
                string load = play.Run("wait 0.5\nlook Level2Button\nwait 0.3\nkey JoystickButton0\nwait 2");
                // The load run, the Until output and a further 0.3 wait are joined, so the thunder
                // line is found wherever in that span it was printed.
                load += play.Until(o => o.Contains("Scene: Level2 is loaded."), 30) + play.Run("wait 0.3");
                Assert.Contains("sound: Thunder (Thunder", load);
                // Both the moon's light and the scene's ambient light must be above 1.2 right
                // after the load.
                Assert.True(GameObject.Find("Moon").GetComponent<Light>().intensity > 1.2f);
                Assert.True(RenderSettings.ambientIntensity > 1.2f);
                Assert.Equal("TreeFar", GameObject.Find("Tree").GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
                Assert.Equal("StatuePose", GameObject.Find("Statue").GetComponent<BakeMesh>().bakedMesh.name);
                Assert.False(GameObject.Find("Grading").GetComponent<ColorCorrectionLookup>().enabled);
                Material beacon = GameObject.Find("Beacon").GetComponent<Renderer>().material;
                Color before = beacon.color;
                // 0.2 seconds later the beacon's material colour must differ, so the colour is
                // being changed over time.
                play.Run("wait 0.2");
                Assert.NotEqual(before, beacon.color);

                // The rock bursts where it lands and goes; each meteor comes, burns and crashes.
                play.Until(o => GameObject.Find("RockExplosion(Clone)") != null, 30);
                Assert.NotNull(GameObject.Find("FallingRock"));
                play.Until(o => GameObject.Find("FallingRock") == null, 15);
                Assert.Null(GameObject.Find("FallingRock"));
                // Splitting on the sound name gives one more piece than there are matches, so a
                // length of 4 means three impacts, one for each meteor.
                play.Until(o => o.Split("sound: MeteorImpact").Length == 4, 120);
                Assert.Empty(GameObject.Find("Meteors").GetComponent<MeteorsController>().meteors);
                // ?? gives the first meteor still found, so a null means none of the three is
                // left.
                Assert.Null(GameObject.Find("Meteor1") ?? GameObject.Find("Meteor2") ?? GameObject.Find("Meteor3"));
            }
        }


    }
}
