/*
 * Builds the three game levels as object trees under roots at x = 100, 200 and 300. Common creates
 * what every level shares: the spawn point, the ground, the round, the store, the EnemySpawnSystem
 * with LeftPaths and RightPaths, and an optional cutscene. AddPhase, Spawns and the level bodies
 * then find those objects by name under the level root, so Common must run first and the names
 * must not change. Each level adds phases with enemy counts and spawn points, then its own
 * effects, props and enemies placed in the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host.Scenes
{
    /// <summary>
    /// The three game levels. Each stands apart from the menu along x, and holds its spawn point, ground, round,
    /// store, spawn system with paths and phases, and the ambience of its place.
    /// </summary>
    internal static class Levels
    {
        public static void BuildLevel1()
        {
            Transform level = Common("Level1", 100f, true);
            // Phase 1 gives each spawn point only pinks. Phase 2 gives each spawn point a list
            // holding both a pink and a grey alien.
            Phase first = AddPhase(level, "Phase1", 2);
            first.SpawnPoints = Spawns(level, new[] { Prefabs.Pink() }, 0f);
            Phase second = AddPhase(level, "Phase2", 2);
            second.SpawnPoints = Spawns(level, new[] { Prefabs.Pink(), Prefabs.GreyAlien() }, 0f);

            GameObject lamp = Kit.Obj("FlickerLamp", level, -4f, 3f, 8f);
            lamp.AddComponent<Light>();
            lamp.AddComponent<FlashingLight>().gameObjectsToDisable = new[] { Kit.Obj("LampGlow", lamp.transform) };
            Kit.Obj("Torch", level, 4f, 2f, 8f).AddComponent<LightUpdater>();
            Kit.Obj("Occlusion", level).AddComponent<SimpleOcclusion>();
            LookAtScript billboard = Kit.Obj("Billboard", level).AddComponent<LookAtScript>();
            billboard.ObjectToTransformChange = Kit.Obj("BillboardSign", level, 0f, 4f, 20f);
            Kit.Model(billboard.ObjectToTransformChange);
            // "SpawnPoint" was made by Common, so the sign faces the player's start position.
            billboard.CameraToLookAt = level.Find("SpawnPoint").gameObject;
            Kit.Model(Kit.Obj("Fan", level, -6f, 4f, 12f)).gameObject.AddComponent<SpinnerAnimation>();
            GameObject lift = Kit.Obj("Lift", level, 6f, 0f, 14f);
            Kit.Model(lift);
            SlideBacFore slide = lift.AddComponent<SlideBacFore>();
            // The lift's far end sits 6 units straight above it.
            slide.farEnd = Kit.Obj("LiftTop", level, 6f, 6f, 14f).transform;
            slide.speed = 1f;

            // Enemies on the left path walk through a tunnel: hidden on the way in, shown again on the way out. The
            // trigger volumes are on the Ignore Raycast layer, so that gaze and shots pass through them.
            GameObject tunnelIn = Kit.Obj("TunnelEntrance", level, -8f, 1f, 24f);
            // Counting from the path start at z 30, the left path's waypoints lie at x -10, -8,
            // -4, -1 and z 30, 22, 14, 6 in the level. The entrance at z 24 is on the first leg
            // and the exit at z 18 on the second.
            tunnelIn.layer = LayerMask.NameToLayer("Ignore Raycast");
            Kit.Box(tunnelIn, 4f, 2f, 1f).isTrigger = true;
            tunnelIn.AddComponent<RendererDisabler>();
            GameObject tunnelOut = Kit.Obj("TunnelExit", level, -5f, 1f, 18f);
            tunnelOut.layer = tunnelIn.layer;
            Kit.Box(tunnelOut, 4f, 2f, 1f).isTrigger = true;
            tunnelOut.AddComponent<RendererEnabler>();

            JumpScene jump = Kit.Obj("ExitSign", level).AddComponent<JumpScene>();
            // The exit sign holds the jump target, scene index 1, and the gaze button below calls
            // its ChangeScene.
            jump.scene_index = 1;
            Kit.GazeButton<ScaleItem>("ExitButton", level, -3f, 1.2f, 3f, "Exit to start", jump.ChangeScene);
            Prefabs.Barrel(level, 3f, 15f);
        }

        public static void BuildLevel2()
        {
            // The paths are raised 1.5 here, and Spawns below uses the same 1.5, so droids start
            // level with their paths.
            Transform level = Common("Level2", 200f, true, 1.5f);
            Phase first = AddPhase(level, "Phase1", 1);
            first.SpawnPoints = Spawns(level, new[] { Prefabs.Droid() }, 1.5f);
            // Phase 1 spawns one enemy per its count and also counts the eating pink already
            // standing in the level.
            first.enemiesFromScene.Add(EatingPink(level));
            Phase second = AddPhase(level, "Phase2", 2);
            second.SpawnPoints = Spawns(level, new[] { Prefabs.Droid() }, 1.5f);

            GameObject thunder = Kit.Obj("Thunder", level, 0f, 40f, 40f);
            ParticleSystem flashes = thunder.AddComponent<ParticleSystem>();
            flashes.duration = 8f;
            flashes.lifetime = 0.5f;
            Kit.Source(thunder, "Thunder", 2f);
            ThunderLightControl control = thunder.AddComponent<ThunderLightControl>();
            control.mainLight = Kit.Obj("Moon", level, 0f, 50f, 0f).AddComponent<Light>();
            // Two thunder clips, 2 and 3 seconds long, serve the light control, and the moon light
            // is the light it drives.
            control.thunderSounds = new[] { Kit.Clip("Thunder1", 2f), Kit.Clip("Thunder2", 3f) };

            GameObject grading = Kit.Obj("Grading", level);
            grading.AddComponent<ColorCorrectionLookup>();
            grading.AddComponent<LutController>().lut = new Texture2D { name = "NightLut" };

            MeteorsController meteors = Kit.Obj("Meteors", level).AddComponent<MeteorsController>();
            meteors.meteors = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                // The three meteors start inactive, 20 units apart along x from -20 to 20, high
                // and far out at y 60 and z 80.
                GameObject meteor = Kit.Inactive(Kit.Obj("Meteor" + (i + 1), meteors.transform, -20f + 20f * i, 60f, 80f));
                Kit.Model(meteor);
                Meteor script = meteor.AddComponent<Meteor>();
                script.timeToDestroy = 2f;
                script.destroyEffect = Kit.EffectPrefab("MeteorFire", 0.3f);
                script.exploEffect = Kit.EffectPrefab("MeteorExplosion");
                script.destroySound = Kit.SoundPrefab("MeteorImpact", 2f);
                meteors.meteors.Add(meteor);
            }
            // The x and y of this vector are the shortest and longest interval, 1 and 3.
            meteors.interval = new Vector2(1f, 3f);

            GameObject beacon = Kit.Obj("Beacon", level, 5f, 3f, 10f);
            Kit.Model(beacon);
            beacon.AddComponent<BlinkController>().EmissionColor = new Material(Shader.Find("Standard")) { name = "Emission", color = Color.red };

            GameObject rock = Kit.Obj("FallingRock", level, -3f, 12f, 16f);
            Kit.Model(rock);
            // The rock gets a box collider and a Rigidbody 12 units up, so it can fall and hit
            // something, and OnCollisionDestroy holds the explosion and smoke to use.
            Kit.Box(rock);
            rock.AddComponent<Rigidbody>();
            OnCollisionDestroy impact = rock.AddComponent<OnCollisionDestroy>();
            impact.ExplosionParticle = Kit.EffectPrefab("RockExplosion");
            impact.SmokeParticle = Kit.EffectPrefab("RockSmoke").GetComponent<ParticleSystem>();

            GameObject tree = Kit.Obj("Tree", level, -6f, 0f, 20f);
            tree.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Kit.Material("Tree");
            LODControl lod = tree.AddComponent<LODControl>();
            // The two distances pair with the two meshes in order: 10 with TreeNear and 30 with
            // TreeFar.
            lod.distanceRange = new[] { 10f, 30f };
            lod.lodMeshes = new[] { new Mesh { name = "TreeNear" }, new Mesh { name = "TreeFar" } };

            GameObject statue = Kit.Obj("Statue", level, 6f, 0f, 20f);
            statue.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { name = "StatuePose" };
            statue.AddComponent<BakeMesh>().bakedMesh = new Mesh { name = "StatueBaked" };
            Prefabs.Barrel(level, -3f, 15f);
        }

        public static void BuildLevel3()
        {
            Transform level = Common("Level3", 300f, false);
            Phase first = AddPhase(level, "Phase1", 2);
            first.SpawnPoints = Spawns(level, new[] { Prefabs.Pink() }, 0f);
            // The boss phase has a count of 0, so it spawns nothing and holds only the tripod
            // placed in the level.
            Phase boss = AddPhase(level, "Phase2", 0);
            boss.enemiesFromScene.Add(Tripod(level));

            GameObject lamp = Kit.Obj("FlickerLamp", level, 4f, 3f, 8f);
            lamp.AddComponent<Light>();
            lamp.AddComponent<FlashingLight>();
            Prefabs.Barrel(level, 2f, 12f);
        }

        /// <summary>
        /// What every level has: the spawn point, the ground, a lamp's flare, the round, the store, the spawn system
        /// with its two walking paths (one a side) at pathHeight, and a cutscene when asked.
        /// </summary>
        private static Transform Common(string name, float x, bool cutscene, float pathHeight = 0f)
        {
            // The root has no parent and sits at (x, 0, 0), which keeps each level apart from the
            // menu and from the other levels.
            Transform level = Kit.Obj(name, null, x, 0f, 0f).transform;
            Kit.Obj("SpawnPoint", level).AddComponent<SpawnPoint>();
            Kit.Obj("PlayerWaypoint", level, 0f, 0f, 1f);
            GameObject ground = Kit.Obj("Ground", level, 0f, -0.5f, 0f);
            ground.tag = "Ground";
            Kit.Model(ground);
            // The ground box is 200 by 1 by 200 with its centre at y -0.5, so its top face is at y
            // 0.
            Kit.Box(ground, 200f, 1f, 200f);

            GameObject flare = Kit.Obj("LampFlare", level, 0f, 6f, 25f);
            flare.AddComponent<LensFlare>();
            flare.AddComponent<LensFlareUpdater>();

            // The round is made before the store because the store's start button is wired to
            // round.StartAttack.
            RoundController round = Kit.Obj("Round", level).AddComponent<RoundController>();
            Store(level, round);

            GameObject spawnSystem = Kit.Obj("EnemySpawnSystem", level);
            round.SpawnSystem = spawnSystem.AddComponent<EnemySpawnSystem>();
            // side is -1 for the left and +1 for the right. Every x offset is multiplied by it, so
            // the two paths mirror each other across x = 0.
            foreach (float side in new[] { -1f, 1f })
            {
                PathsController paths = Kit.Obj(side < 0 ? "LeftPaths" : "RightPaths", spawnSystem.transform).AddComponent<PathsController>();
                // Each path starts at x = 10 * side, z 30, and its four waypoints step back toward
                // the player: down 8, 16 and 24 in z while closing 2, 6 and 9 units toward the
                // centre.
                GameObject path = Kit.Obj(side < 0 ? "LeftPath" : "RightPath", paths.transform, 10f * side, pathHeight, 30f);
                Kit.Obj("Waypoint1", path.transform, 0f, 0f, 0f);
                Kit.Obj("Waypoint2", path.transform, -2f * side, 0f, -8f);
                Kit.Obj("Waypoint3", path.transform, -6f * side, 0f, -16f);
                Kit.Obj("Waypoint4", path.transform, -9f * side, 0f, -24f);
                paths.WalkingPath = new List<GameObject> { path };
            }

            if (cutscene)
            {
                CutsceneController scene = Kit.Obj("Cutscene", level).AddComponent<CutsceneController>();
                // Clip names take the level name as a prefix, such as "Level1Voice1", so each
                // level has its own voice lines, while the subtitles are shared.
                scene.cutsceneData = new List<CutsceneController.CutsceneData>
                {
                    new CutsceneController.CutsceneData { voiceOverClip = Kit.SoundPrefab(name + "Voice1", 2f), subtitles = "They came at night.", delay = 1f },
                    new CutsceneController.CutsceneData { voiceOverClip = Kit.SoundPrefab(name + "Voice2", 2f), subtitles = "Hold the line until the last wave.", delay = 1f }
                };
                scene.muteEffect = new AudioMixerSnapshot { name = "Mute" };
                scene.normalSnapshot = new AudioMixerSnapshot { name = "Normal" };
                scene.comixImage = new Sprite { name = name + "Comic" };
            }
            return level;
        }

        private static Phase AddPhase(Transform level, string name, int enemyQuantity)
        {
            // The phase is parented under the EnemySpawnSystem from Common. The name lookup would
            // return null if Common had not already run for this level.
            Phase phase = Kit.Obj(name, level.Find("EnemySpawnSystem")).AddComponent<Phase>();
            phase.EnemyQuantity = enemyQuantity;
            // The list starts empty so callers can add enemies placed in the scene, as Level2 and
            // Level3 do.
            phase.enemiesFromScene = new List<EnemyController>();
            return phase;
        }

        /// <summary>
        /// Two spawn points, left and right at the far ends of their side's walking path, at the given height.
        /// </summary>
        private static List<Phase.SpawnPointData> Spawns(Transform level, GameObject[] enemies, float height)
        {
            List<Phase.SpawnPointData> spawns = new List<Phase.SpawnPointData>();
            foreach (float side in new[] { -1f, 1f })
            {
                // Spawn points stand at z 32, 2 units behind their path's first waypoint at z 30.
                // The 180-degree turn makes them face -z, toward the player.
                GameObject point = Kit.Obj(side < 0 ? "LeftSpawn" : "RightSpawn", level, 10f * side, height, 32f);
                point.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                PathsController paths = level.Find("EnemySpawnSystem").Find(side < 0 ? "LeftPaths" : "RightPaths").GetComponent<PathsController>();
                // Each spawn point gets its own copy of the enemy array as a list, so changing one
                // side's list leaves the other alone.
                spawns.Add(new Phase.SpawnPointData { SpawnPoint = point, Enemies = new List<GameObject>(enemies), Paths = paths });
            }
            return spawns;
        }

        private static void Store(Transform level, RoundController round)
        {
            GameObject storeObject = Kit.Obj("Store", level);
            // The panel stands 3 units ahead of the store object. All the store widgets below hang
            // from it, so showing or hiding the panel moves them together.
            GameObject panel = Kit.Obj("StorePanel", storeObject.transform, 0f, 0f, 3f);
            panel.AddComponent<CanvasGroup>();
            WeaponStore store = storeObject.AddComponent<WeaponStore>();
            store.storePanel = panel;

            GameObject activator = Kit.Obj("StoreActivator", level, 2.5f, 1f, 2f);
            // The activator sits on the UI layer with a small box collider, which makes it a
            // target for the gaze.
            activator.layer = Kit.UiLayer;
            Kit.Box(activator, 0.6f, 0.6f, 0.6f);
            StoreActivatorItem activatorItem = activator.AddComponent<StoreActivatorItem>();
            activatorItem.meshRenderer = Kit.Model(activator);
            store.activator = activatorItem;

            WeaponManager list = Kit.Obj("WeaponList", panel.transform).AddComponent<WeaponManager>();
            // Each entry wraps a weapon prefab made by Prefabs.Weapon. All three entries share one
            // spot, (0, 2, 0) under the list.
            list.weaponsItems = new List<GameObject>
            {
                WeaponEntry("PistolItem", list.transform, Prefabs.Weapon("Pistol", Weapon.WeaponType.Gun, false, 100, 10f, 9f, 12, 0.3f)),
                WeaponEntry("ShotgunItem", list.transform, Prefabs.Weapon("Shotgun", Weapon.WeaponType.Gun, true, 250, 6f, 6f, 6, 0.8f)),
                WeaponEntry("RifleItem", list.transform, Prefabs.Weapon("Rifle", Weapon.WeaponType.Rifle, false, 400, 8f, 8f, 30, 0.12f))
            };
            // Both arrows point at the same WeaponManager. The previous arrow keeps isRightArrow
            // at its default, and the next arrow sets it to true.
            Kit.GazeButton<ArrowItem>("PrevArrow", panel.transform, -1.2f, 2f, 0f, "<", null).GetComponent<ArrowItem>().weaponUiManager = list;
            ArrowItem next = Kit.GazeButton<ArrowItem>("NextArrow", panel.transform, 1.2f, 2f, 0f, ">", null).GetComponent<ArrowItem>();
            next.weaponUiManager = list;
            next.isRightArrow = true;

            // The three buy entries sit at x -1.2, 0 and 1.2 with prices 50, 100 and 150.
            BuyEntry("BuyAmmo", panel.transform, -1.2f, BuyItem.ItemType.Ammo, 50);
            BuyEntry("BuyGrenade", panel.transform, 0f, BuyItem.ItemType.Grenade, 100);
            BuyEntry("BuySlowToken", panel.transform, 1.2f, BuyItem.ItemType.SlowToken, 150);
            Kit.Picture("AmmoEffect", panel.transform, -1.2f, 1.2f, -0.05f).gameObject.AddComponent<AmmoEffectItem>();

            StoreInfoUpdater info = Kit.Obj("StoreInfo", panel.transform).AddComponent<StoreInfoUpdater>();
            // The four stock labels start empty and are handed to StoreInfoUpdater along one row
            // at y 2.8.
            info.cashText = Kit.Label("CashText", info.transform, string.Empty, -1.2f, 2.8f, 0f);
            info.ammoMagazines = Kit.Label("AmmoStockText", info.transform, string.Empty, 0f, 2.8f, 0f);
            info.grenade = Kit.Label("GrenadeStockText", info.transform, string.Empty, 1.2f, 2.8f, 0f);
            info.timeToken = Kit.Label("TokenStockText", info.transform, string.Empty, 2.4f, 2.8f, 0f);
            Kit.Obj("WeaponSlot", panel.transform, 2.4f, 2f, 0f).AddComponent<WeaponSlot>().weaponImage = Kit.Picture("SlotImage", panel.transform, 2.4f, 2f, 0f);

            StartGameButtonUpdater starter = storeObject.AddComponent<StartGameButtonUpdater>();
            // Looking at "Start" calls the round's StartAttack. StartGameButtonUpdater keeps a
            // reference to the button's object.
            starter.startGameButton = Kit.GazeButton<ScaleItem>("StartButton", panel.transform, 0f, 0.6f, 0f, "Start", round.StartAttack).gameObject;
        }

        private static GameObject WeaponEntry(string name, Transform parent, GameObject weaponPrefab)
        {
            GameObject entry = Kit.Obj(name, parent, 0f, 2f, 0f);
            entry.layer = Kit.UiLayer;
            // Like the buy entries, each weapon entry is on the UI layer with a thin box so the
            // gaze can select it.
            Kit.Box(entry, 1f, 0.6f, 0.1f);
            WeaponItem item = entry.AddComponent<WeaponItem>();
            item.weaponPrefab = weaponPrefab;
            item.button = Kit.Obj(name + "Button", entry.transform).AddComponent<Button>();
            Kit.Picture("GunImage", item.button.transform);
            item.priceText = Kit.Label(name + "Price", entry.transform, string.Empty, 0f, -0.4f, 0f);
            // The name label shows the weapon prefab's own name, while the price label starts
            // empty.
            Kit.Label(name + "Name", entry.transform, weaponPrefab.name, 0f, 0.4f, 0f);
            return entry;
        }

        private static void BuyEntry(string name, Transform parent, float x, BuyItem.ItemType type, int price)
        {
            GameObject entry = Kit.Obj(name, parent, x, 1.2f, 0f);
            entry.layer = Kit.UiLayer;
            Kit.Box(entry, 1f, 0.5f, 0.1f);
            BuyItem item = entry.AddComponent<BuyItem>();
            // The Button sits on the entry itself, next to its collider.
            item.button = entry.AddComponent<Button>();
            item.itemType = type;
            item.price = price;
            item.priceText = Kit.Label(name + "Price", entry.transform, string.Empty, 0f, -0.3f, 0f);
            // The label shows the enum name, such as "Ammo".
            Kit.Label(name + "Name", entry.transform, type.ToString(), 0f, 0.2f, 0f);
        }

        private static EnemyController EatingPink(Transform level)
        {
            GameObject go = Kit.Obj("EatingPink", level, 4f, 0f, 12f);
            EnemyControllerEatingPink pink = Prefabs.Enemy<EnemyControllerEatingPink>(go, "Eat", 1.6f, 30f, 3f);
            // An event halfway (0.5) into the "Run" clip calls LookAt.
            go.GetComponent<Animator>().AddEvent("Run", 0.5f, "LookAt");
            pink.DistanceToAttack = 1.5f;
            // The pink runs toward the level's PlayerWaypoint, which Common placed 1 unit in front
            // of the spawn point.
            pink.PlayerWaypoint = level.Find("PlayerWaypoint").gameObject;
            // TimeToRun is a range from 4 to 8.
            pink.TimeToRun = new Vector2(4f, 8f);
            pink.RoarSound = Kit.SoundPrefab("RoarSound", 1.5f);
            pink.EatingSound = Kit.Source(go, "EatingSound", 3f, true, true);
            return pink;
        }

        private static EnemyController Tripod(Transform level)
        {
            // The tripod has its own single path down the middle, not the side paths, so it is
            // built here rather than taken from Common.
            PathsController tripodPath = Kit.Obj("TripodPaths", level).AddComponent<PathsController>();
            GameObject path = Kit.Obj("TripodPath", tripodPath.transform, 0f, 0f, 45f);
            Kit.Obj("Waypoint1", path.transform, 0f, 0f, 0f);
            Kit.Obj("Waypoint2", path.transform, 0f, 0f, -20f);
            // The tripod starts at z 45 and ends at z 12, 45 - 33, short of the player.
            Kit.Obj("Waypoint3", path.transform, 0f, 0f, -33f);
            tripodPath.WalkingPath = new List<GameObject> { path };

            GameObject go = Kit.Obj("Tripod", level, 0f, 0f, 45f);
            go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            go.tag = "Enemy";
            Kit.Model(go);
            // A 3 by 6 by 3 box centred 3 up spans from the ground to y 6, covering the whole
            // body.
            Kit.Box(go, 3f, 6f, 3f).center = new Vector3(0f, 3f, 0f);
            Animator animator = go.AddComponent<Animator>();
            animator.Play("Walk");
            // Within the Attack clip the calls come in this order: StartShooting at 0.3, CastShot
            // at 0.6, PlayMidfireSound at 0.8 and KillPlayer at 1.5.
            animator.AddEvent("Attack", 0.3f, "StartShooting");
            animator.AddEvent("Attack", 0.6f, "CastShot");
            animator.AddEvent("Attack", 0.8f, "PlayMidfireSound");
            animator.AddEvent("Attack", 1.5f, "KillPlayer");
            // The Die clip plays the dying sound at 0.1, then the falling sound at 1.
            animator.AddEvent("Die", 0.1f, "PlayDyingSound");
            animator.AddEvent("Die", 1f, "PlayFallingSound");
            go.AddComponent<AnimatorUpdater>();
            EnemyControllerTripod tripod = go.AddComponent<EnemyControllerTripod>();
            tripod.Health = 150f;
            tripod.StartSpeed = 1.5f;
            tripod.DistanceToAttack = 15f;
            tripod.DistanceToChangeDirection = 1f;
            tripod.TripodPath = tripodPath;

            TripodBeamShoot beam = go.AddComponent<TripodBeamShoot>();
            beam.StartShootingPlace = Kit.Obj("BeamOrigin", go.transform, 0f, 5f, 1f);
            beam.BeamWave = Kit.EffectPrefab("BeamWave");
            beam.CastBeam = Kit.EffectPrefab("CastBeam");
            AudioForTripodAnimation sounds = go.AddComponent<AudioForTripodAnimation>();
            sounds.DyingSound = Kit.SoundPrefab("TripodDyingSound", 2f);
            sounds.FallingSound = Kit.SoundPrefab("TripodFallingSound", 2f);
            go.AddComponent<MiddleFireSound>().MidFireSound = Kit.SoundPrefab("TripodFireSound", 1f);
            go.AddComponent<BossSoundController>().BossFightSound = Kit.Sound("BossMusic", level, 120f, false, true);

            // The head part is placed at 6.5, above the body box's top at 6.
            Prefabs.HeadPart(go, 6.5f, 0.6f);
            return tripod;
        }
    }
}
