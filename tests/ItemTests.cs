/*
 * Tests the attack items, the supply crate and what follows the player's death. It plays scripts
 * through Play and reads back its output text, the static EnemyController.globalSpeedMultiplier
 * and components fetched with Play.Find. Most tests start from Opening, which enters level 1 and
 * buys the pistol, then from StartAttack; some change a controller field, such as the drop chance
 * or the grenade cooldown, between those two runs so the change is in place before the attack
 * begins. NearestEnemy feeds both EnemyNear, used as an Until condition, and AimAtEnemy, which
 * turns an enemy's position into a look command at the moment the script string is built.
 */
using System;
using System.Globalization;
using AlviLix.BasicApi;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests
{
    // Items, the supply crate, death and retry.
    public class ItemTests
    {
        /// <summary>
        /// Enters level 1, presses A once for the tutorial, waits 8 seconds, opens the store, buys
        /// the pistol and ends with a 2 second wait.
        /// </summary>
        private const string Opening = "wait 0.5\nlook Level1Button\nwait 0.3\nkey JoystickButton0\nwait 3\nkey JoystickButton0\nwait 8\n"
            + "look StoreActivator\nwait 0.3\nkey JoystickButton0\nlook PistolItem\nwait 0.3\nkey JoystickButton0\nwait 2\n";

        /// <summary>
        /// Tests append this after their own store purchases, so those purchases are made before
        /// the attack starts.
        /// </summary>
        private const string StartAttack = "look StartButton\nwait 0.3\nkey JoystickButton0\n";

        [Fact]
        public void GrenadeSlowTokenHudAndBarrelWorkInTheAttack()
        {
            using (Play play = new Play())
            {
                play.Run(Opening + StartAttack);
                // JoystickButton2 brings the item counts onto the HUD, which start at one grenade
                // and one slow token; two seconds later they are off the screen again.
                string hud = play.Run("key JoystickButton2\nscreen");
                Assert.Contains("HudGrenades: x 1", hud);
                Assert.Contains("HudSlowTokens: x 1", hud);
                Assert.DoesNotContain("HudGrenades", play.Run("wait 2\nscreen"));

                // A pink walks past the barrel: the shot barrel blows up beside it.
                play.Until(o => EnemyNear(GameObject.Find("Barrel").transform.position, 3f), 200);
                // Fires at the barrel for 0.3 seconds once a live enemy is within 3 of it. The
                // barrel object is then gone and a flame clone is left in its place.
                Assert.Contains("sound: BarrelExplosionSound(Clone)", play.Run("look Barrel\nhold JoystickButton0 0.3\nwait 0.2"));
                Assert.Null(GameObject.Find("Barrel"));
                Assert.NotNull(GameObject.Find("BarrelFlame(Clone)"));
                PlayerStats stats = Play.Find<PlayerStats>();
                // Kills so far, taken before the grenade, so the last assertion counts only kills
                // made after this point.
                int killed = stats.KilledEnemies;
                Assert.True(killed > 0);

                // B slows the next enemy down to a crawl, then it walks again.
                play.Until(o => EnemyNear(Camera.main.transform.position, 40f), 50);
                // B spends the slow token once a live enemy is within 40 of the camera. During the
                // slow the multiplier falls below 0.1, and 5.5 seconds later it is back at exactly
                // 1.
                Assert.Contains("sound: SlowInSound(Clone)", play.Run("key JoystickButton1\nwait 1"));
                Assert.True(EnemyController.globalSpeedMultiplier < 0.1f);
                Assert.Contains("sound: SlowOutSound(Clone)", play.Run("wait 5"));
                play.Run("wait 0.5");
                Assert.Equal(1f, EnemyController.globalSpeedMultiplier);

                // Y throws the grenade at it: the blast and its burning particles kill it.
                play.Until(o => EnemyNear(Camera.main.transform.position, 7f), 300);
                // AimAtEnemy is called while this string is built, so the look angles come from
                // where the enemy is now, before the run starts; the HUD then shows no grenades
                // left.
                Assert.Contains("HudGrenades: x 0", play.Run(AimAtEnemy() + "\nkey JoystickButton3\nkey JoystickButton2\nscreen"));
                Assert.Contains("sound: GrenadeExplosionSound(Clone)", play.Run("wait 1.5"));
                Assert.True(stats.KilledEnemies > killed);
            }
        }

        [Fact]
        public void ItemButtonsWarnWhenUsedUpOrCoolingDownAndAnEmptyGunSpeedsEnemiesUp()
        {
            using (Play play = new Play())
            {
                play.Run(Opening + "look BuyGrenade\nwait 0.3\nkey JoystickButton0\n" + StartAttack);
                // The first B spends the one token held at the start, so only the second press
                // gives the alert and the single error sound.
                string tokens = play.Run("key JoystickButton1\nkey JoystickButton1\nscreen");
                Assert.Contains("AlertText: No SlowToken", tokens);
                Assert.Equal(1, Count(tokens, "sound: ErrorSound"));

                // A second grenade within the cooldown gives only the error sound.
                string cooldown = play.Run("look 0 -30\nkey JoystickButton3\nkey JoystickButton3\nkey JoystickButton2\nscreen");
                // Of the two Y presses, the first throws and the second, still within the
                // cooldown, gives the one error sound. That leaves one of the two grenades held
                // (one at the start plus the one bought).
                Assert.Equal(1, Count(cooldown, "sound: ErrorSound"));
                Assert.Contains("HudGrenades: x 1", cooldown);
                // After 2.1 seconds the cooldown is over: the wait lets the first grenade explode
                // and the next Y throws the last one, so this output holds two explosions, and the
                // third Y finds none.
                string none = play.Run("wait 2.1\nkey JoystickButton3\nwait 0.5\nkey JoystickButton3\nscreen");
                Assert.Equal(2, Count(none, "sound: GrenadeExplosionSound"));
                Assert.Contains("AlertText: No Grenades", none);

                // With no grenades left, an empty gun starts the fast motion.
                Assert.Contains("sound: FastInSound(Clone)", play.Until(o => o.Contains("FastInSound"), 16, () => "look 0 60\nhold JoystickButton0 1"));
                Assert.Contains("AlertText: No Ammo", play.Run("wait 0.6\nscreen"));
                // 2.5 is the enemies' speed-up from the empty gun, compared to two decimal places.
                Assert.Equal(2.5f, EnemyController.globalSpeedMultiplier, 2);
            }
        }

        [Fact]
        public void TwoGrenadesInTheAirEachExplodeWhereTheyLand()
        {
            using (Play play = new Play())
            {
                play.Run(Opening + "look BuyGrenade\nwait 0.3\nkey JoystickButton0\n" + StartAttack);
                // With the cooldown at zero, the second Y throws at once, so both grenades are in
                // the air together; the looks at -30 and 50 send them to different places.
                Play.Find<ExtraItemController>().GrenadeCoolDawn = 0f;
                string blasts = play.Run("look 0 -30\nkey JoystickButton3\nlook 0 50\nkey JoystickButton3\nwait 3");
                Assert.Equal(2, Count(blasts, "sound: GrenadeExplosionSound"));
                Assert.Null(GameObject.Find("Grenade(Clone)"));
            }
        }

        [Fact]
        public void SlowMotionDoesNotRestartWhileItRunsAndEndsWithoutErrors()
        {
            using (Play play = new Play())
            {
                play.Run(Opening + "look BuySlowToken\nwait 0.3\nkey JoystickButton0\n" + StartAttack);
                // Fires half a second at a time at the nearest enemy until the first kill, with a
                // limit of 40; AimAtEnemy is called anew each round.
                play.Until(o => Play.Find<PlayerStats>().KilledEnemies > 0, 40, () => AimAtEnemy() + "\nhold JoystickButton0 0.5");
                // B again while the slow motion runs does not start it again.
                string slow = play.Run("key JoystickButton1\nwait 0.5\nkey JoystickButton1\nwait 6");
                // Two tokens are held here (one at the start plus the one bought), so a single
                // slow-in sound shows the second B was refused because the slow was running, not
                // for lack of a token.
                Assert.Equal(1, Count(slow, "sound: SlowInSound"));
                Assert.Contains("sound: SlowOutSound(Clone)", slow);
                Assert.DoesNotContain("Exception", slow);
            }
        }

        [Fact]
        public void SupplyCrateDropsAndGivesItsItems()
        {
            using (Play play = new Play())
            {
                play.Run(Opening);
                // Set after Opening, once the controller exists, and before the attack starts,
                // which is when the test expects the helicopter.
                Play.Find<ExtraPackController>().ChanceForExtraPackImplifier = 100;
                Assert.Contains("sound: HelicopterSound(Clone)", play.Run(StartAttack));
                Assert.Contains("sound: SupplyCrate(Clone) (CrateLanding)", play.Run("wait 6"));
                // The crate is down within the 6 seconds, and ClickImage is active in the
                // hierarchy.
                Assert.True(GameObject.Find("ClickImage").activeInHierarchy);
                string taken = play.Run("look SupplyCrate(Clone)\nwait 0.3\nkey JoystickButton0\nwait 1.1\nscreen");
                PlayerStats stats = Play.Find<PlayerStats>();
                // Three pickup sounds come from three kinds of item. Each text shows the count
                // before the crate, so the crate gave 2 magazines, 1 grenade and 1 token: with 4
                // magazines now, the text reads Ammo x2. The double space before x is part of the
                // expected text.
                Assert.Equal(3, Count(taken, "sound: PickUpSound"));
                Assert.Contains(": Ammo x" + (stats.AmmoMagazines - 2), taken);
                Assert.Contains(": Grenade x" + (stats.GrenadeQuantity - 1), taken);
                Assert.Contains(": Time Token  x" + (stats.SlowMotionTokken - 1), taken);
                // Two seconds on, no token text is left on screen and the crate is destroyed.
                Assert.DoesNotContain("Token", play.Run("wait 2\nscreen"));
                Assert.Null(GameObject.Find("SupplyCrate(Clone)"));
            }
        }

        [Fact]
        public void SupplyCrateChanceGrowsWithTheStartingPhase()
        {
            using (Play play = new Play())
            {
                play.Run(Opening);
                // Halved rolls (0 to 49): never within the first phase's 0 %, always within the second's 50 %.
                Play.Find<ExtraPackController>().ChanceForExtraPackImplifier = 2;
                Assert.DoesNotContain("HelicopterSound", play.Run(StartAttack));
                // KillPhaseOne's output runs into the next phase. LastIndexOf takes the latest
                // phase start, so only a helicopter sound after it counts.
                string second = KillPhaseOne(play);
                Assert.Contains("sound: HelicopterSound(Clone)", second.Substring(second.LastIndexOf("START NEW PHASE")));
            }
        }

        [Fact]
        public void KilledPlayerSeesStatsAndContinuesFromTheWaveAfterAnAd()
        {
            using (LocalWeb web = new LocalWeb(200))
            using (Play play = new Play())
            {
                play.Run(Opening + StartAttack);
                KillPhaseOne(play);
                PlayerStats stats = Play.Find<PlayerStats>();
                // Cash after phase one, to compare with the cash after the continue.
                int cash = stats.Cash;
                Assert.Contains("sound: DyingSound (DyingSound)", play.Until(o => o.Contains("stats panel ON"), 600));
                Assert.True(GameObject.Find("DieImage").activeInHierarchy);
                // The two kills counted are those made in KillPhaseOne; after it nothing is shot,
                // so the player dies.
                Assert.Contains("KilledEnemiesText: Killed Enemies: 2", play.Run("screen"));
                BoxCollider fromWave = GameObject.Find("ContinueFromWaveButton").GetComponent<BoxCollider>();
                // || evaluates Play.Nap only while the button is still off; 100 is the limit given
                // to Until.
                play.Until(o => fromWave.enabled || Play.Nap(), 100);
                Assert.True(fromWave.enabled);

                // A skipped ad does not continue; a watched one reloads the level with the weapon's price back.
                Advertisement.nextResult = ShowResult.Skipped;
                // The first press meets a skipped ad, so no scene load appears in the next 3
                // seconds. The second press, made while still looking at the button, meets a
                // finished one.
                Assert.DoesNotContain("is loaded", play.Run("look ContinueFromWaveButton\nwait 0.3\nkey JoystickButton0\nwait 3"));
                Advertisement.nextResult = ShowResult.Finished;
                string reload = play.Run("key JoystickButton0\nwait 3");
                Assert.Contains("Ad stand-in: ad for placement rewardedVideo shown", reload);
                Assert.Contains("Scene: Level1 is loaded.", reload);
                // The 100 given back equals the pistol's price, which the store shows as 100$ in
                // LevelTests.
                Assert.Equal(cash + 100, stats.Cash);
                Assert.Contains("START NEW PHASE", play.Run("look StoreActivator\nwait 0.3\nkey JoystickButton0\n" + StartAttack));
                // Phase index 1 means the attack resumes at the second wave, not the first.
                Assert.Equal(1, Play.Find<EnemySpawnSystem>().CurrentPhaseIndex);
            }
        }

        [Fact]
        public void ContinueFromWaveIsOffWhenTheNetworkCheckFailsAndReplayStartsOver()
        {
            using (LocalWeb web = new LocalWeb(500))
            using (Play play = new Play())
            {
                play.Run(Opening + StartAttack);
                play.Until(o => o.Contains("stats panel ON"), 600);
                play.UntilAnswered(web);
                Assert.True(web.Requests > 0);
                // With LocalWeb answering 500, the continue button stays off, so the click on it
                // below starts no ad, and Replay loads Level1 exactly once.
                Assert.False(GameObject.Find("ContinueFromWaveButton").GetComponent<BoxCollider>().enabled);
                string replay = play.Run("look ContinueFromWaveButton\nwait 0.3\nkey JoystickButton0\nwait 1\nlook ReplayButton\nwait 0.3\nkey JoystickButton0\nwait 3");
                Assert.DoesNotContain("Ad stand-in: ad", replay);
                Assert.Equal(1, Count(replay, "Scene: Level1 is loaded."));
                Assert.False(Play.Find<Player>().IsDead);
                // Replay starts over: 500 cash, as at the first store opening, and no weapon held.
                Assert.Equal(500, Play.Find<PlayerStats>().Cash);
                Assert.Null(Play.Find<WeaponController>().CurrentWeapon);
            }
        }

        /// <summary>
        /// Aims at the nearest enemy and fires half a second at a time until a phase-start line
        /// appears, with a limit of 60, then waits 5 more seconds; it returns both outputs joined.
        /// </summary>
        private static string KillPhaseOne(Play play)
        {
            return play.Until(o => o.Contains("START NEW PHASE"), 60, () => AimAtEnemy() + "\nhold JoystickButton0 0.5") + play.Run("wait 5");
        }


        /// <summary>
        /// True when some live enemy is closer than the distance to the place.
        /// </summary>
        private static bool EnemyNear(Vector3 place, float distance)
        {
            return NearestEnemy(place, distance) != null;
        }

        // The live enemy nearest to the place within the distance, or null.
        private static EnemyController NearestEnemy(Vector3 place, float distance = float.MaxValue)
        {
            // The distance limit shrinks to each match, so the strict < keeps the first of equal
            // distances. With enemies at 5 and 3 and a limit of 4, the first fails 5 < 4, the
            // second passes and the limit becomes 3.
            EnemyController nearest = null;
            foreach (EnemyController enemy in UnityEngine.Object.FindObjectsOfType<EnemyController>())
            {
                float d = Vector3.Distance(enemy.transform.position, place);
                if (!enemy.IsDead && d < distance)
                {
                    nearest = enemy;
                    distance = d;
                }
            }
            return nearest;
        }

        // The look command that turns the head to the body of the nearest live enemy.
        private static string AimAtEnemy()
        {
            Vector3 head = Camera.main.transform.position;
            EnemyController target = NearestEnemy(head);
            if (target == null)
            {
                // With no live enemy, a wait is returned, so the caller's following hold still
                // makes a valid script.
                return "wait 0.5";
            }
            // Yaw is atan2(x, z) and pitch is atan2(y, horizontal length), both in degrees: d =
            // (1, 0, 1) gives look 45 0, and d = (0, 1, 1) gives look 0 45. The invariant culture
            // writes a dot as the decimal mark on any machine.
            Vector3 d = target.GetComponent<Collider>().bounds.center - head;
            return string.Format(CultureInfo.InvariantCulture, "look {0} {1}", Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg,
                Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg);
        }

        private static int Count(string text, string part)
        {
            // Split leaves one more piece than there are matches: "a, b, c" split on ", " gives
            // three pieces, so the count is 2.
            return text.Split(part).Length - 1;
        }

        [Fact]
        public void ADropLandingWhileACrateIsTakenLeavesNoCrateBehind()
        {
            using (Play play = new Play())
            {
                play.Run(Opening);
                ExtraPackController pack = Play.Find<ExtraPackController>();
                // A drop comes in every phase, as in the crate test above.
                pack.ChanceForExtraPackImplifier = 100;
                play.Run(StartAttack + "wait 6");
                // A reference to the first phase's crate, taken while it is still there.
                GameObject crate = GameObject.Find("SupplyCrate(Clone)");
                // The second phase's drop lands while this crate's pickup texts show.
                pack.TimeToDropBox = 6.5f;
                KillPhaseOne(play);
                play.Run("look SupplyCrate(Clone)\nwait 0.3\nkey JoystickButton0\nwait 3");
                // Checked with ==, which UnityEngine.Object overloads so that a destroyed object
                // counts as null; Assert.Null would look only at the reference.
                Assert.True(crate == null);
            }
        }

        [Fact]
        public void EmptyGunRestsAndAmmoBoughtBackEndsTheFastMotionForGood()
        {
            using (Play play = new Play())
            {
                // The Y at the end throws the one grenade held, since the fast motion comes only
                // when no grenades are left, as the test above shows. The bought slow token makes
                // two tokens in all.
                play.Run(Opening + "look BuySlowToken\nwait 0.3\nkey JoystickButton0\n" + StartAttack + "look 0 -30\nkey JoystickButton3\n");
                play.Until(o => o.Contains("START NEW PHASE"), 60, () => AimAtEnemy() + "\nhold JoystickButton0 0.5");
                // B starts a slow motion after phase one.
                play.Run("key JoystickButton1");
                // Fires upward until the gun runs dry and the fast motion starts.
                play.Until(o => o.Contains("FastInSound"), 16, () => "look 0 60\nhold JoystickButton0 1");
                // The empty gun is swapped out once, then the handle rests.
                play.Run("wait 1");
                Transform handle = GameObject.Find("WeaponHandle").transform;
                Vector3 rest = handle.localPosition;
                play.Run("wait 0.5");
                // Half a second later the handle has not moved, so it is at rest.
                Assert.Equal(rest, handle.localPosition);

                // Ammo bought back shows the gun and ends the fast motion; its own timed end does not cut a slow motion short.
                string output = play.Run("look StoreActivator\nwait 0.3\nkey JoystickButton0\nwait 0.5\nlook BuyAmmo\nwait 0.3\nkey JoystickButton0\nwait 1.5");
                // Bought ammo makes the current weapon's object active again.
                Assert.True(Play.Find<WeaponController>().CurrentWeapon.gameObject.activeSelf);
                // In the next attack, 2 seconds in, B starts another slow motion with the second
                // token.
                output += play.Run(StartAttack + "wait 2\nkey JoystickButton1\nwait 5");
                Assert.Equal(1, Count(output, "sound: FastOutSound"));
                // Across the whole output the fast motion ended only once, and at the end the
                // multiplier is still below 0.1, so the slow motion outlasted the fast motion's
                // timed end.
                Assert.True(EnemyController.globalSpeedMultiplier < 0.1f);
            }
        }
    }
}
