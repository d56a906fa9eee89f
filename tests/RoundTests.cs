/*
 * Plays whole rounds of levels 1 to 3 and checks the enemies' behaviour, the log and the saved
 * PlayerPrefs.json. Enter and Begin script the way in. Fight plays the attack by reading enemy
 * positions through FindObjectsOfType and turning them into yaw and pitch look steps, so its loop
 * advances in game time. Tests for levels 2 and 3 start from PlayWithUnlockedLevels, which writes
 * the unlocks into a fresh folder before the Play is built.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;

public class RoundTests
{
    // Starts a level from its menu button and skips its cutscene (A, then holding A).
    private static void Enter(Play play, string level, bool cutscene)
    {
        // Without the cutscene branch the script ends right after the 3 s load wait; the level 3
        // tests take that path.
        play.Run("wait 0.5\nlook " + level + "Button\nwait 0.3\nkey JoystickButton0\nwait 3"
            + (cutscene ? "\nkey JoystickButton0\nwait 1.2\nhold JoystickButton0 0.6\nwait 0.5" : ""));
    }

    // Buys the pistol in the store and starts the attack.
    private static void Begin(Play play)
    {
        // Ends on the Start press with no wait, so callers time the attack from that moment.
        play.Run("look StoreActivator\nwait 0.3\nkey JoystickButton0\nlook PistolItem\nwait 0.3\nkey JoystickButton0\nwait 2\n"
            + "look StartButton\nwait 0.3\nkey JoystickButton0");
    }

    private static void Open(Play play, string level, bool cutscene)
    {
        Enter(play, level, cutscene);
        Begin(play);
    }

    // Aims at the nearest living picked enemy in range and fires, until the time is up, the stats show or until().
    private static void Fight(Play play, float seconds, Func<EnemyController, bool> pick = null, Func<bool> until = null, float range = 22f)
    {
        // Each pass waits 0.32 s of script time, either idle or 0.24 + 0.08 around a shot, so t
        // tracks it; Fight(play, 30f) makes at most 94 passes. Both stop tests run before every
        // pass.
        for (float t = 0f; t < seconds && !Singleton<GameMenu>.Instance.IsActiveStatsPanel && !(until != null && until()); t += 0.32f)
        {
            Vector3 eye = Camera.main.transform.position;
            // Only living enemies closer than range to the camera that pass pick are candidates;
            // the nearest wins.
            EnemyController enemy = Enemies<EnemyController>()
                .Where(e => !e.IsDead && Vector3.Distance(e.transform.position, eye) < range && (pick == null || pick(e)))
                .OrderBy(e => Vector3.Distance(e.transform.position, eye)).FirstOrDefault();
            if (enemy == null)
            {
                play.Run("wait 0.32");
                continue;
            }
            // Aims at the centre of the collider's bounds rather than at the transform's pivot.
            Vector3 to = enemy.GetComponent<Collider>().bounds.center - eye;
            // Yaw is measured from +z toward +x and pitch from the horizontal: to = (1, 0, 1)
            // gives yaw 45, pitch 0; to = (0, 1, 1) gives yaw 0, pitch 45.
            float yaw = Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg;
            float pitch = Mathf.Atan2(to.y, Mathf.Sqrt(to.x * to.x + to.z * to.z)) * Mathf.Rad2Deg;
            // Invariant formatting keeps a dot as the decimal separator whatever the culture.
            play.Run(FormattableString.Invariant($"look {yaw} {pitch}\nwait 0.24\nkey JoystickButton0\nwait 0.08"));
        }
    }

    private static T[] Enemies<T>() where T : EnemyController => UnityEngine.Object.FindObjectsOfType<T>();

    private static string State(Component enemy) => enemy.GetComponent<Animator>().currentState;

    // A run whose save has levels 2 and 3 unlocked, as finishing levels 1 and 2 leaves it.
    private static Play PlayWithUnlockedLevels()
    {
        // A fresh folder per call. The data path must point at it before SetBool, so the unlocks
        // land there and the Play opened on it reads them.
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Application.persistentDataPath = folder;
        SaveManager.SetBool("Level2Locked", false);
        SaveManager.SetBool("Level3Locked", false);
        return new Play(folder);
    }

    /// <summary>
    /// Counts non-overlapping occurrences: "x|y|x" split on "x" gives three pieces, so 2.
    /// </summary>
    private static int Count(string text, string part) => text.Split(part).Length - 1;

    private static string Prefs(Play play)
    {
        string path = Path.Combine(play.DataFolder, "PlayerPrefs.json");
        // An empty string when nothing has been saved, so DoesNotContain checks on an unsaved run
        // still pass.
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }

    [Fact]
    public void LevelOnePhasesEndInSuccessStatsThatUnlockAndContinueToLevelTwo()
    {
        using Play play = new Play();
        Open(play, "Level1", true);
        Vector3 spawned = Play.Find<EnemyControllerPink>().transform.position;
        // Stops at the first kill, by which point only the first phase has begun.
        Fight(play, 30f, null, () => Enemies<EnemyController>().Any(e => e.IsDead));
        Assert.Equal(1, Count(play.All, "START NEW PHASE"));
        Fight(play, 60f);
        string stats = play.Run("wait 3\nscreen");
        // The first pink appeared at z 32 and 10 m to one side of x 100.
        Assert.Equal(32f, spawned.z, 0.1f);
        Assert.Equal(10f, Mathf.Abs(spawned.x - 100f), 0.1f);
        Assert.Equal(2, Count(play.All, "START NEW PHASE |2 enemies"));
        Assert.Contains("sound: EndPhaseSound", play.All);
        Assert.Contains("sound: EndLevelSound", play.All);
        Assert.Contains("Achievement unlocked: where_is_jeny", play.All);
        Assert.Contains("RoundText: Round: 2/2", stats);
        // A won round has no Replay button, and the level 2 unlock is saved as "0".
        Assert.DoesNotContain("ReplayButtonText", stats);
        Assert.Contains("\"Level2Locked\":\"0\"", Prefs(play));

        string next = play.Run("look ContinueButton\nwait 0.3\nkey JoystickButton0\nwait 3\nscreen");
        Assert.Contains("Scene: Level2 is loaded.", next);
        Assert.Contains("TutorialText", next);
    }

    [Fact]
    public void SpawnedEnemiesKeepToThePathsOfTheirSpawnPoint()
    {
        using Play play = new Play();
        Open(play, "Level1", true);
        // The spawn points stand 10 m to each side at the far end of their own path; no enemy crosses over.
        float nearest = 10f;
        Fight(play, 60f, null, () =>
        {
            // Only enemies past z 29, near the spawn end, are measured; until returns false so the
            // fight runs its full time.
            foreach (EnemyController enemy in Enemies<EnemyController>().Where(e => e.transform.position.z > 29f))
            {
                nearest = Mathf.Min(nearest, Mathf.Abs(enemy.transform.position.x - 100f));
            }
            return false;
        });
        Assert.Equal(2, Count(play.All, "START NEW PHASE"));
        // nearest starts at the 10 m offset, so staying between 9 and 10 means no enemy at that
        // end came within 9 m of the centre line.
        Assert.InRange(nearest, 9f, 10f);
    }

    [Fact]
    public void UnshotPinkWalksInAndKillsThePlayerWhichEndsTheRoundUnsaved()
    {
        using Play play = new Play();
        Open(play, "Level1", true);
        // No shot is fired. After 10 s the loop polls every 0.5 s, for at most 15 s, for a pink in
        // its Attack state.
        play.Run("wait 10");
        EnemyControllerPink killer = null;
        for (int i = 0; i < 30 && killer == null; i++)
        {
            play.Run("wait 0.5");
            killer = Enemies<EnemyControllerPink>().FirstOrDefault(e => State(e) == "Attack");
        }
        string stats = play.Run("wait 8\nscreen");
        // The attacking pink is within 2 m of (100, 0, 0), the centre line that the spawn offsets
        // are measured from.
        Assert.InRange(Vector3.Distance(killer.transform.position, new Vector3(100f, 0f, 0f)), 0f, 2f);
        Assert.Contains("sound: DyingSound", play.All);
        Assert.Contains("RoundText: Round: 0/2", stats);
        Assert.Contains("ReplayButtonText: Replay", stats);
        Assert.Equal(1, Count(play.All, "START NEW PHASE"));
        Assert.DoesNotContain("where_is_jeny", play.All);
        // A lost round shows Replay, starts only one phase and saves no level unlock.
        Assert.DoesNotContain("Level2Locked", Prefs(play));
    }

    [Fact]
    public void HitPinksRunAndTheFiftiethIsAnAchievementWhileGreyAliensFadeAndAppear()
    {
        using Play play = new Play();
        // 48 pinks killed earlier in this session.
        EnemyControllerPink.KilledQuantity = 48;
        Open(play, "Level1", true);
        // Fights until a hit pink switches to Run, whose animator plays at speed 1.2.
        Fight(play, 30f, null, () => Enemies<EnemyControllerPink>().Any(e => State(e) == "Run"));
        EnemyControllerPink runner = Enemies<EnemyControllerPink>().First(e => State(e) == "Run");
        Assert.Equal(1.2f, runner.GetComponent<Animator>().speed, 0.01f);

        Fight(play, 60f, null, () => Play.Find<EnemyControllerGreyAlien>() != null);
        EnemyControllerGreyAlien grey = Play.Find<EnemyControllerGreyAlien>();
        Material skin = grey.GetComponent<SkinnedMeshRenderer>().material;
        // The grey alien fades in: about half opaque 2 s after it is found and fully opaque 2 s
        // later.
        play.Run("wait 2");
        Assert.InRange(skin.color.a, 0.45f, 0.55f);
        play.Run("wait 2");
        Assert.InRange(skin.color.a, 0.95f, 1f);
        // Only the grey alien is targeted here; the achievement line for pink kills must appear
        // exactly once.
        Fight(play, 60f, e => e == grey, () => grey.IsDead);
        Assert.Equal("Die", State(grey));
        Assert.Equal(1, Count(play.All, "Achievement unlocked: i_hate_pink_color"));
    }

    [Fact]
    public void EatingPinkWaitsForTheAttackThenRoarsRunsAndKills()
    {
        using Play play = PlayWithUnlockedLevels();
        Enter(play, "Level2", true);
        EnemyControllerEatingPink pink = Play.Find<EnemyControllerEatingPink>();
        Vector3 place = pink.transform.position;
        // The eating pink stays where it spawned, eating, through 10 s before the attack and after
        // Begin.
        play.Run("wait 10");
        Begin(play);
        Assert.Equal(place, pink.transform.position);
        Assert.Equal("Eat", State(pink));
        // The roar comes between 3 and 9 s after Begin, and 3 s later the pink attacks and the
        // player dies.
        Assert.DoesNotContain("RoarSound", play.Run("wait 3"));
        Assert.Contains("sound: RoarSound(Clone) (RoarSound)", play.Run("wait 6"));
        play.Run("wait 3");
        Assert.Equal("Attack", State(pink));
        Assert.Contains("sound: DyingSound", play.All);
    }

    [Fact]
    public void ShotEatingPinkRunsAndShotDroidsFallWithSparksUntilLevelTwoUnlocksLevelThree()
    {
        using Play play = PlayWithUnlockedLevels();
        Open(play, "Level2", true);
        EnemyControllerEatingPink pink = Play.Find<EnemyControllerEatingPink>();
        // At most 5 s, until shots bring the eating pink's health below 30.
        Fight(play, 5f, null, () => pink.Health < 30f);
        Assert.Equal("Run", State(pink));
        Assert.Contains("sound: RoarSound", play.All);
        Fight(play, 30f, null, () => Enemies<EnemyControllerDroid>().Any(e => e.IsDead));
        EnemyControllerDroid droid = Enemies<EnemyControllerDroid>().First(e => e.IsDead);
        // A dead droid plays its sparks at once and, 1 s later, is in Die with y between -0.1 and
        // 0.5.
        Assert.True(droid.SparkParticle.isPlaying);
        play.Run("wait 1");
        Assert.Equal("Die", State(droid));
        Assert.InRange(droid.transform.position.y, -0.1f, 0.5f);
        // Fighting to the end of the round unlocks level 3 in the save.
        Fight(play, 60f);
        Assert.Contains("Achievement unlocked: china_town_madness", play.All);
        Assert.Contains("\"Level3Locked\":\"0\"", Prefs(play));
    }

    [Fact]
    public void TripodComesWithTheLastPhaseAndItsBeamKillsThePlayer()
    {
        using Play play = PlayWithUnlockedLevels();
        Open(play, "Level3", false);
        Assert.Null(GameObject.Find("Tripod"));
        // Tripods are never picked; the fight stops as soon as the Tripod object exists.
        Fight(play, 40f, e => !(e is EnemyControllerTripod), () => GameObject.Find("Tripod") != null);
        // BossMusic must not appear before the last START NEW PHASE line.
        Assert.DoesNotContain("sound: BossMusic", play.All.Substring(0, play.All.LastIndexOf("START NEW PHASE")));
        Assert.Contains("sound: BossMusic", play.All);
        EnemyControllerTripod tripod = Play.Find<EnemyControllerTripod>();
        // Polls every 0.2 s, for at most 26 s, until the tripod reaches Attack; it then stands 15
        // m from (300, 0, 0).
        for (int i = 0; i < 130 && State(tripod) != "Attack"; i++)
        {
            play.Run("wait 0.2");
        }
        Assert.Equal(15f, Vector3.Distance(tripod.transform.position, new Vector3(300f, 0f, 0f)), 0.5f);
        play.Run("wait 0.9");
        Assert.NotNull(GameObject.Find("BeamWave(Clone)"));
        // A dot product above 0.999 means the beam is within about 2.6 degrees of the line to the
        // player.
        Transform beam = GameObject.Find("CastBeam(Clone)").transform;
        // The beam leaves the muzzle toward the player.
        Assert.True(Vector3.Dot(beam.forward, (Play.Find<Player>().transform.position - beam.position).normalized) > 0.999f);
        // The player is still alive 0.9 s into the attack and dead within 2 s more.
        Assert.False(Play.Find<Player>().IsDead);
        play.Run("wait 2");
        Assert.Contains("sound: TripodFireSound(Clone)", play.All);
        Assert.Contains("sound: DyingSound", play.All);
    }

    [Fact]
    public void LevelThreeLeadsToTheCreditsWhoseDelayedButtonReturnsToTheMenu()
    {
        using Play play = PlayWithUnlockedLevels();
        Open(play, "Level3", false);
        // Range 40 instead of the default 22; the stats panel ends the fight well before the 80 s
        // limit if the round is won.
        Fight(play, 80f, null, null, 40f);
        string stats = play.Run("wait 3\nscreen");
        Assert.Contains("RoundText: Round: 2/2", stats);
        Assert.Contains("Achievement unlocked: free_health_care", play.All);

        // The back button's collider stays off for 2 s, so the first A does nothing.
        string credits = play.Run("look ContinueButton\nwait 0.3\nkey JoystickButton0\nwait 3\nscreen\nlook BackButton\nwait 0.3\nkey JoystickButton0\nwait 1");
        Assert.Contains("Scene: Credits is loaded.", credits);
        Assert.Contains("CreditsText: Thank you for playing", credits);
        Assert.Contains("Achievement unlocked: end", credits);
        Assert.Contains("Achievement unlocked: inviolable", credits);
        Assert.DoesNotContain("Ad stand-in", credits);

        // More than 2 s after the credits loaded, this A on BackButton returns to the menu.
        string menu = play.Run("wait 1\nlook BackButton\nwait 0.3\nkey JoystickButton0\nwait 2\nscreen");
        Assert.Contains("Level1ButtonText: Level 1", menu);
        Assert.DoesNotContain("CreditsText", menu);
    }
}
