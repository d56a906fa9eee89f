/*
 * Tests level 1's loading, cutscene, store, weapons, death and pause pop-up by chaining script
 * fragments through Play and checking its output and the game's state through
 * GameSettings.Instance. The fragments build on one another: Load enters the level, Skip passes
 * the tutorial and voice lines, OpenStore adds a press on the store, Start presses the start
 * button, and Click looks at a named object, waits and presses. Stats and Gun read the current
 * player stats and weapon each time they are used, so they follow a weapon swap. Named finds
 * objects whether active or not, which the checks on hidden panels and effects need.
 */
using System.Linq;
using AlviLix.BasicApi;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LevelTests
    {
        /// <summary>
        /// The one button every script here presses to select.
        /// </summary>
        private const string A = "JoystickButton0";
        // Level 1 from its menu button: fade, load and the cutscene's tutorial.
        private const string Load = "wait 0.5\nlook Level1Button\nwait 0.3\nkey " + A + "\nwait 3\n";
        // The tutorial, then a hold of A that skips the voice lines.
        private const string Skip = "key " + A + "\nwait 1.2\nhold " + A + " 0.6\nwait 0.5\n";
        /// <summary>
        /// Load, then Skip, then a press on StoreActivator, with 0.6 seconds for the store to open.
        /// </summary>
        private const string OpenStore = Load + Skip + "look StoreActivator\nwait 0.3\nkey " + A + "\nwait 0.6\n";
        /// <summary>
        /// Leaves 2 seconds first, then presses StartButton and waits 1 second for the attack to
        /// begin.
        /// </summary>
        private const string Start = "wait 2\nlook StartButton\nwait 0.3\nkey " + A + "\nwait 1\n";

        private static string Click(string name)
        {
            // Look, wait 0.3, press, wait 0.1: each fragment ends just after its press, so
            // fragments can be joined one after another.
            return "look " + name + "\nwait 0.3\nkey " + A + "\nwait 0.1\n";
        }

        private static PlayerStats Stats
        {
            // Read on every use, so each check sees the stats GameSettings holds at that moment.
            get { return GameSettings.Instance.PlayerStats; }
        }

        private static Weapon Gun
        {
            // Read on every use, so it is the gun held now; after a swap it is the new one.
            get { return GameSettings.Instance.WeaponController.CurrentWeapon; }
        }

        private static GameObject Named(string name)
        {
            // Resources.FindObjectsOfTypeAll also returns inactive objects, which GameObject.Find
            // does not, so the activeSelf checks can reach hidden targets. First throws when no
            // object has the name and picks the first of several.
            return Resources.FindObjectsOfTypeAll<GameObject>().First(go => go.name == name);
        }

        [Fact]
        public void LevelOneLoadsBesideTheMenuAndPlaysItsCutscene()
        {
            using (Play play = new Play())
            {
                string output = play.Run(Load + "screen");
                Assert.Contains("sound: LoadingMusic (LoadingMusic)", output);
                Assert.Contains("Scene: Level1 is loaded.", output);
                // Level1 is loaded beside AdsMainScene, not in place of it.
                Assert.True(SceneManager.GetSceneByName("Level1").isLoaded && SceneManager.GetSceneByName("AdsMainScene").isLoaded);
                Assert.Equal(new Vector3(100f, 0f, 0f), GameSettings.Instance.player.transform.position);
                // A loading icon turned away from 0 shows that it has been rotating.
                Assert.NotEqual(0f, GameSettings.Instance.LoadingIcon.loadingIcon.transform.localEulerAngles.z);
                Assert.Contains("TutorialText: Look around.", output);
                Assert.True(Named("Fade").GetComponent<Renderer>().enabled);
                LensFlare flare = Named("LampFlare").GetComponent<LensFlare>();
                // The lamp's flare is at 0 during the cutscene and at 1 once the cutscene ends.
                Assert.Equal(0f, flare.brightness);

                // One screen after 1.2 seconds and another 3 seconds later catch the two subtitle
                // lines.
                output = play.Run("key " + A + "\nwait 1.2\nscreen\nwait 3\nscreen");
                Assert.Contains("sound: Level1Voice1(Clone) (Level1Voice1)", output);
                Assert.Contains("SubtitlesText: They came at night.", output);
                Assert.Contains("SubtitlesText: Hold the line until the last wave.", output);
                Assert.Equal("Level1Comic", Named("CutsceneImage").GetComponent<Image>().sprite.name);

                play.Run("wait 5");
                Assert.False(Named("CutsceneStuff").activeSelf);
                Assert.False(Named("Fade").GetComponent<Renderer>().enabled);
                // Once the cutscene ends, the far clip plane is 3700.
                Assert.Equal(3700f, Camera.main.farClipPlane);
                Assert.Equal(1f, flare.brightness);
            }
        }

        [Fact]
        public void CutsceneSkipsOnlyOnAContinuousHold()
        {
            using (Play play = new Play())
            {
                // Two 0.3 holds with a 0.1 gap add up to 0.6 but do not skip: the first subtitle
                // still shows, and only the unbroken 0.6 hold below skips.
                string output = play.Run(Load + "key " + A + "\nwait 1.2\nhold " + A + " 0.3\nwait 0.1\nhold " + A + " 0.3\nscreen");
                Assert.Contains("SubtitlesText: They came at night.", output);

                play.Run("hold " + A + " 0.6");
                Assert.False(Named("CutsceneStuff").activeSelf);
                Assert.Equal(3700f, Camera.main.farClipPlane);
                // 2.1 seconds after the skip the fade is off, and the second voice line never
                // played anywhere in the run's whole output.
                play.Run("wait 2.1");
                Assert.False(Named("Fade").GetComponent<Renderer>().enabled);
                Assert.DoesNotContain("Level1Voice2", play.All);
            }
        }

        [Fact]
        public void StoreSellsThePistolAndStartsTheAttack()
        {
            using (Play play = new Play())
            {
                string output = play.Run(OpenStore + "screen");
                // 500 cash before buying; the 100 pistol leaves 400 and brings up the start
                // button.
                Assert.Contains("CashText: 500 $", output);
                Assert.Contains("PistolItemPrice: 100$", output);
                Assert.DoesNotContain("StartButtonText", output);

                output = play.Run(Click("PistolItem") + "wait 0.5\nscreen");
                Assert.Contains("CashText: 400 $", output);
                Assert.Contains("StartButtonText: Start", output);
                Assert.Equal("Pistol(Clone)", Gun.name);
                // The same sprite object: the slot shows the bought item's own picture.
                Assert.Same(Named("PistolItemButton").GetComponentInChildren<Image>().sprite, Named("SlotImage").GetComponent<Image>().sprite);

                output = play.Run(Start);
                Assert.Contains("START NEW PHASE", output);
                Assert.Equal(RoundController.RoundState.AttakPhase, GameSettings.Instance.CurrentRoundController.RoundPhase);
                Assert.False(Named("StorePanel").activeSelf);
                // Gun is read again here, so it is the weapon held in the attack.
                Assert.True(Gun.gameObject.activeInHierarchy && Gun.IsEnabled);
            }
        }

        [Fact]
        public void StoreRefusesWhatThePlayerCannotHaveOrAfford()
        {
            using (Play play = new Play())
            {
                // BuyAmmo before any gun is refused with the menu error, and the two magazines
                // stay.
                string output = play.Run(OpenStore + Click("BuyAmmo"));
                Assert.Contains("sound: MenuErrorSound", output);
                Assert.Equal(2, Stats.AmmoMagazines);

                // Pistol 100 and one magazine 50 give 500 − 100 − 50 = 350 with 3 magazines.
                // NextArrow is pressed three times in all: one Click and two more presses while
                // still looking at it.
                play.Run(Click("PistolItem") + "wait 0.5\n" + Click("BuyAmmo") + Click("NextArrow") + "key " + A + "\nwait 0.1\nkey " + A + "\nwait 0.1\n");
                Assert.Equal(3, Stats.AmmoMagazines);
                Assert.Equal(350, Stats.Cash);
                Assert.True(Named("RifleItem").activeSelf);
                Assert.False(Named("ShotgunItem").activeSelf);
                // Red for the rifle at 350 cash; the rifle tests below show it costs 400.
                Assert.Equal(Color.red, Named("RifleItemPrice").GetComponent<Text>().color);

                output = play.Run(Click("RifleItem") + Click("PrevArrow") + Click("ShotgunItem") + Click("BuySlowToken"));
                // Two error sounds come from the rifle that cannot be paid for and the slow token;
                // the shotgun goes through and takes the cash from 350 down to 100.
                Assert.Equal(2, output.Split("(MenuErrorSound)").Length - 1);
                Assert.Equal(100, Stats.Cash);
                Assert.Equal(1, Stats.SlowMotionTokken);
                Assert.Equal("ShotgunItem", GameSettings.Instance.WeaponStore.CurrentGun.name);

                play.Run(Click("BuyGrenade") + "wait 0.1");
                // The bought grenade makes 2, and the ammo price is red afterwards.
                Assert.Equal(2, Stats.GrenadeQuantity);
                Assert.Equal(Color.red, Named("BuyAmmoPrice").GetComponent<Text>().color);
            }
        }

        [Fact]
        public void StorePulsesTheAmmoWhenTheLastMagazineIsIn()
        {
            using (Play play = new Play())
            {
                play.Run(OpenStore + Click("PistolItem") + Start + "look 0 60\nhold " + A + " 3.8\n");
                // Holding fire for 3.8 seconds at the sky leaves 1 of the 2 magazines.
                Assert.Equal(1, Stats.AmmoMagazines);
                play.Run(Click("StoreActivator") + "wait 0.2");
                // With the last magazine in, the AmmoEffect image's alpha is above 0 shortly after
                // the store opens.
                Assert.True(Named("AmmoEffect").GetComponent<Image>().color.a > 0f);
            }
        }

        [Fact]
        public void StartClickDoesNotAlsoFireTheGun()
        {
            using (Play play = new Play())
            {
                string output = play.Run(OpenStore + Click("PistolItem") + Start);
                Assert.DoesNotContain("PistolRoundShot", output);
                // The magazine is still a full 12, so the press on Start fired nothing.
                Assert.Equal(12, Gun.CurrentMagazineSize);
            }
        }

        [Fact]
        public void PistolShotsKillAPinkForPointsAndCash()
        {
            using (Play play = new Play())
            {
                play.Run(OpenStore + Click("PistolItem") + Start);
                int before = Gun.CurrentMagazineSize;
                // A 0.04 hold on the pink fires one round, and the crosshair is red while it is on
                // an enemy.
                play.Run("look Pink(Clone)\nhold " + A + " 0.04\nwait 0.04");
                Assert.Equal(Color.red, GameSettings.Instance.crosshair.GetComponent<Renderer>().material.color);
                Assert.Equal(before - 1, Gun.CurrentMagazineSize);

                play.Run("look 0 60\nhold " + A + " 0.5");
                // Firing for 0.5 seconds at the sky shows the Wings, with the right wing out past
                // 2.
                Assert.True(Named("Wings").activeSelf);
                Assert.True(Named("RightWing").transform.localPosition.x > 2f);
                // Three more presses on the pink kill it: one kill, 100 points, and cash of 400 +
                // 30 = 430, with no headshot.
                string output = play.Run(string.Concat(Enumerable.Repeat("look Pink(Clone)\nkey " + A + "\nwait 0.3\n", 3)));
                Assert.Contains("sound: PistolRound(Clone) (PistolRoundShot)", output);
                Assert.Equal(1, Stats.KilledEnemies);
                Assert.Equal(100, Stats.Points);
                Assert.Equal(430, Stats.Cash);
                Assert.Equal(0, Stats.Headshots);
            }
        }

        [Fact]
        public void HeadshotsDoDoubleDamageAndCount()
        {
            using (Play play = new Play())
            {
                play.Run(OpenStore + Click("PistolItem") + Start + "wait 5\nlook HeadPart\nwait 0.5\nkey " + A + "\nwait 0.3");
                // One headshot is counted, and its enemy is left at 10 health.
                Assert.Equal(1, Stats.Headshots);
                Assert.Equal(10f, GameObject.Find("HeadPart").GetComponentInParent<EnemyController>().Health);
            }
        }

        [Fact]
        public void ShotgunFiresPelletsAndShowsItsCircle()
        {
            using (Play play = new Play())
            {
                play.Run(OpenStore + Click("NextArrow") + Click("ShotgunItem") + Start + "wait 0.5");
                Assert.True(Named("ShotgunCircle").GetComponent<Renderer>().enabled);
                // With the shotgun, its circle is shown and the wings are not.
                Assert.False(Named("Wings").activeSelf);

                int before = Gun.CurrentMagazineSize;
                play.Run("look Pink(Clone)\nkey " + A + "\nwait 0.1");
                // More than one blood or bullet-hit effect from one shot, while the magazine lost
                // only one round, means the shot fired several pellets.
                int effects = Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name.StartsWith("AlienBlood") || p.name.StartsWith("BulletHit"));
                Assert.True(effects > 1, effects + " hit effects");
                Assert.Equal(before - 1, Gun.CurrentMagazineSize);
            }
        }

        [Fact]
        public void RifleBoughtAloneIsInTheHandAndHitsForItsForce()
        {
            using (Play play = new Play())
            {
                play.Run(OpenStore + Click("NextArrow") + "key " + A + "\nwait 0.1\n" + Click("RifleItem") + Start + "wait 5\nlook Pink(Clone)\nkey " + A + "\nwait 0.3");
                // The rifle alone leaves 500 − 400 = 100.
                Assert.Equal(100, Stats.Cash);
                Assert.Equal(Weapon.WeaponType.Rifle, Gun.weaponType);
                Assert.True(Gun.gameObject.activeInHierarchy);
                // Some enemy stands at 30 less the rifle's attackForce, one hit down from 30.
                Assert.Contains(30f - Gun.attackForce, Object.FindObjectsOfType<EnemyController>().Select(e => e.Health));
            }
        }

        [Fact]
        public void RifleReplacesThePistolThenEmptyGunsSayNoAmmo()
        {
            using (Play play = new Play())
            {
                play.Run(OpenStore + Click("PistolItem") + Click("NextArrow") + "key " + A + "\nwait 0.1\n" + Click("RifleItem") + Start + "wait 1.5");
                // Pistol 100 plus rifle 400 use all 500, and no pistol clone is left anywhere,
                // active or not.
                Assert.Equal(0, Stats.Cash);
                Assert.Equal(Weapon.WeaponType.Rifle, Gun.weaponType);
                Assert.True(Gun.gameObject.activeInHierarchy);
                Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<GameObject>(), go => go.name == "Pistol(Clone)");

                // Holding fire for 14 seconds at the sky empties every magazine and the gun
                // itself.
                string output = play.Run("look 0 60\nhold " + A + " 14\nscreen");
                Assert.Equal(0, Stats.AmmoMagazines);
                Assert.Equal(0, Gun.CurrentMagazineSize);
                Assert.Contains("AlertText: No Ammo", output);
            }
        }

        [Fact]
        public void KilledPlayerDropsTheWeapon()
        {
            using (Play play = new Play())
            {
                play.Run(OpenStore + Click("PistolItem") + Start);
                GameObject pistol = Gun.gameObject;
                // With no shooting for 27 seconds the enemies kill the player; the dropped pistol
                // gets a Rigidbody and is deactivated.
                string output = play.Run("wait 27");
                Assert.True(GameSettings.Instance.Player.IsDead);
                Assert.NotNull(pistol.GetComponent<Rigidbody>());
                Assert.False(pistol.activeSelf);
                Assert.Contains("sound: DyingSound", output);
            }
        }

        [Fact]
        public void BackOpensThePausePopUpAndNoResumes()
        {
            using (Play play = new Play())
            {
                play.Run(Load + Skip + "wait 2\nkey JoystickButton6\nwait 0.2");
                Assert.True(Named("PopUpCanvas").activeSelf);
                // Back (JoystickButton6) after the cutscene pauses the game: the time scale is
                // near 0 and the listener is paused, and No restores both.
                Assert.True(Time.timeScale < 0.001f);
                Assert.True(AudioListener.pause);

                play.Run(Click("NoButton") + "wait 0.2");
                Assert.False(Named("PopUpCanvas").activeSelf);
                Assert.Equal(1f, Time.timeScale);
                Assert.False(AudioListener.pause);
            }
        }

        [Fact]
        public void PopUpYesGoesBackToTheMenu()
        {
            using (Play play = new Play())
            {
                // Yes, then 4.5 seconds: the menu shows again, Level1 is unloaded and the time
                // scale is back at 1.
                string output = play.Run(Load + Skip + "wait 2\nkey JoystickButton6\nwait 0.2\n" + Click("YesButton") + "wait 4.5\nscreen");
                Assert.Contains("menu ON", output);
                Assert.Contains("Level1ButtonText: Level 1", output);
                Assert.False(SceneManager.GetSceneByName("Level1").isLoaded);
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void BackDoesNothingInTheMenuOrDuringTheCutscene()
        {
            using (Play play = new Play())
            {
                // Back in the menu, and again during the cutscene's voice lines, opens nothing.
                play.Run("wait 0.5\nkey JoystickButton6\nwait 0.1");
                Assert.False(Named("PopUpCanvas").activeSelf);
                play.Run(Load + "key " + A + "\nwait 1.2\nkey JoystickButton6\nwait 0.1");
                Assert.False(Named("PopUpCanvas").activeSelf);
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void PopUpFadeEndsOpaqueAndMenuMusicStopsInTheNextLevel()
        {
            using (Play play = new Play())
            {
                play.Run(Load + Skip + "wait 2\nkey JoystickButton6\nwait 1.2");
                // The pop-up's fade ends fully opaque, at alpha 1.
                Assert.Equal(1f, Named("Fade").GetComponent<Renderer>().material.color.a);

                play.Run(Click("YesButton") + "wait 4.5\n" + Load + "wait 2.5");
                // After going back to the menu and loading level 1 again, the menu's background
                // sound is not playing.
                Assert.False(GameController.Instance.backgroundSound.isPlaying);
            }
        }

        [Fact]
        public void StoreKeepsTheBoughtGunDisabledAndItsHandleAtRest()
        {
            using (Play play = new Play())
            {
                play.Run(OpenStore + Click("PistolItem") + "wait 1.5");
                Assert.False(Gun.IsEnabled);
                // The handle rests at y 1.4, compared to one decimal place.
                Assert.Equal(1.4f, Named("WeaponHandle").transform.localPosition.y, 1);
            }
        }

        [Fact]
        public void ReplayAfterDeathEmptiesTheGunSlot()
        {
            using (Play play = new Play())
            {
                play.Run(OpenStore + Click("PistolItem") + Start + "wait 30\n" + Click("ReplayButton") + "wait 3");
                // Waiting 30 seconds in the attack lets the player die; Replay then leaves no gun
                // in the slot.
                Assert.Null(GameSettings.Instance.WeaponController.GunSlot);
            }
        }
    }
}
