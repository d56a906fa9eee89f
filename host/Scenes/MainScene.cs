/*
 * Builds the main scene that stays loaded while levels come and go. It holds the input and manager
 * objects, the menu theme, the player rig with its camera, crosshair, HUD, pop-up and effects, and
 * the menu with its stats panel. Build's call order matters: Managers must come before Menu,
 * because Menu finds the GameController with FindObjectOfType and wires buttons to it. Roots made
 * through Root carry the DontDestroy tag. Inactive panels made here are handed to the scripts that
 * show them.
 */
using System.Collections.Generic;
using AlviLix.BasicApi;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// AdsMainScene: the managers, the player rig and the menu with its stats panel. The levels load beside it.
    /// Its root objects are tagged DontDestroy, and the rig Player, so that GameController.UnloadObjects keeps them.
    /// </summary>
    internal static class MainScene
    {
        /// <summary>
        /// Every object made through this helper is tagged DontDestroy.
        /// </summary>
        private static GameObject Root(string name)
        {
            GameObject go = Kit.Obj(name);
            go.tag = "DontDestroy";
            return go;
        }

        public static void Build()
        {
            // GameInput comes first: it reads the pad in its Update before the scripts that ask it in that frame.
            Root("GameInput").AddComponent<GameInput>();
            Kit.Obj("InputManager").AddComponent<InputManagerJC>();
            Managers();
            Root("MenuStart").AddComponent<LevelStartSet>();
            // The menu theme is a 120-second looping source on its own root.
            Kit.Source(Root("FirstAudio"), "MenuTheme", 120f, true, true);
            PlayerRig();
            Menu();
        }

        private static void Managers()
        {
            GameObject managers = Root("Managers");
            managers.AddComponent<GameSettings>();

            GameController controller = managers.AddComponent<GameController>();
            // The loading and background music are long sources owned by the GameController. The
            // end-of-phase and end-of-level sounds are short ones.
            controller.loadingLevelSound = Kit.Sound("LoadingMusic", managers.transform, 30f, false, true);
            controller.backgroundSound = Kit.Sound("BackgroundMusic", managers.transform, 120f, false, true);
            controller.endPhaseSound = Kit.Sound("EndPhaseSound", managers.transform, 2f);
            controller.endLevelSound = Kit.Sound("EndLevelSound", managers.transform, 3f);

            managers.AddComponent<AudioManager>();
            managers.AddComponent<PauseController>();
            GameAchievements achievements = managers.AddComponent<GameAchievements>();
            achievements.achievements = new List<GameAchievements.AchievementData>();
            // Each achievement is entered only by its unique name. The other fields keep their
            // defaults.
            foreach (string name in new[] { "where_is_jeny", "china_town_madness", "free_health_care", "end", "inviolable", "i_hate_pink_color", "bomberman", "neo" })
            {
                achievements.achievements.Add(new GameAchievements.AchievementData { uniqName = name });
            }
            // SceneController gets its own copy of the game scene names, so changing its list does
            // not change SceneList.
            managers.AddComponent<SceneController>().gameScenes = new List<string>(SceneList.GameScenes);
            managers.AddComponent<AdsManager>();
        }

        private static void PlayerRig()
        {
            int noOcclusion = LayerMask.NameToLayer("NoOcclusion");
            GameObject player = Kit.Obj("Player");
            player.tag = "Player";
            Transform rig = player.transform;

            GameObject head = Kit.Obj("Head", rig, 0f, 1.7f, 0f);
            // The MainCamera tag makes this head what Camera.main returns, which HostSession's
            // look command turns.
            head.tag = "MainCamera";
            head.AddComponent<Camera>().farClipPlane = 3700f;
            UiSelector selector = head.AddComponent<UiSelector>();
            // The gaze selector hits only the Default and UI layers, which is why the store, crate
            // and lock objects are put on the UI layer.
            selector.layerMask = LayerMask.GetMask("Default", "UI");
            selector.uiSound = Kit.SoundPrefab("UiClick", 0.2f);
            head.AddComponent<GvrGazePointer>();
            foreach (ResetGVRCam.Position eye in new[] { ResetGVRCam.Position.Left, ResetGVRCam.Position.Right })
            {
                // The enum value's name makes the objects "LeftEye" and "RightEye".
                GameObject eyeCamera = Kit.Obj(eye + "Eye", head.transform);
                eyeCamera.AddComponent<Camera>();
                eyeCamera.AddComponent<ResetGVRCam>().position = eye;
            }

            GameObject fade = Kit.Obj("Fade", head.transform);
            fade.layer = noOcclusion;
            MeshRenderer fadeRenderer = Kit.Model(fade);
            // The fade quad starts fully transparent black, with its renderer off, and FadeManager
            // drives it.
            fadeRenderer.sharedMaterial.color = new Color(0f, 0f, 0f, 0f);
            fadeRenderer.enabled = false;
            fade.AddComponent<FadeManager>();

            Crosshair(head.transform, noOcclusion);
            Hud(head.transform);
            PopUp(rig, head);

            DebugConsole console = Kit.Obj("Console", head.transform, 0f, -0.5f, 2f).AddComponent<DebugConsole>();
            console.consoleTextField = new TextMesh[3];
            for (int i = 0; i < 3; i++)
            {
                // The three console lines stack 0.1 apart going down and start inactive.
                console.consoleTextField[i] = Kit.Mesh("ConsoleLine" + (i + 1), console.transform, string.Empty, 0f, -0.1f * i, 0f);
                console.consoleTextField[i].gameObject.SetActive(false);
            }

            GameObject loading = Kit.Inactive(Kit.Obj("LoadingIcon", head.transform, 0f, 0f, 2f));
            loading.AddComponent<LoadingIcon>().loadingIcon = Kit.Picture("LoadingSpinner", loading.transform).gameObject;

            // The slow-motion sphere starts inactive on the NoOcclusion layer and is handed to the
            // motion effect as its graphic.
            GameObject slowSphere = Kit.Inactive(Kit.Obj("SlowMotionSphere", head.transform));
            slowSphere.layer = noOcclusion;
            Kit.Model(slowSphere);

            player.AddComponent<Player>();
            PlayerStats stats = player.AddComponent<PlayerStats>();
            stats.startCash = 500;

            WeaponController weapons = player.AddComponent<WeaponController>();
            // The weapon handle sits at x 0.3 on the right, mirroring the left hand at -0.3 used
            // for grenades.
            weapons.weaponHandle = Kit.Obj("WeaponHandle", rig, 0.3f, 1.4f, 0.4f);
            weapons.weaponSwapTime = 1f;

            DeadEffect dead = player.AddComponent<DeadEffect>();
            ParticleSystem blood = Kit.Obj("Blood", head.transform, 0f, 0f, 0.5f).AddComponent<ParticleSystem>();
            // The blood burst does not play on its own and plays once without looping.
            blood.playOnAwake = false;
            blood.loop = false;
            dead.bloodParticle = blood;
            dead.dyingSound = Kit.Sound("DyingSound", rig, 2f);

            GrenadeController grenades = player.AddComponent<GrenadeController>();
            grenades.GrenadePrefab = GrenadePrefab();
            grenades.LeftHandPosition = Kit.Obj("LeftHand", rig, -0.3f, 1.4f, 0.4f).transform;
            grenades.ThrowForce = 3f;
            grenades.DmgDistance = 5f;
            // The blast alone does not kill a pink: its burning particles finish it.
            grenades.DmgFromGranade = 20;
            grenades.GrenadeExplodeSound = Kit.SoundPrefab("GrenadeExplosionSound", 2f);

            ExtraPackController pack = player.AddComponent<ExtraPackController>();
            pack.distanceFromPlayer = 3;
            pack.boxModel = CratePrefab();
            // Each draw vector is a range, such as 1 to 4 ammo.
            pack.AmmoDraw = new Vector2(1f, 4f);
            pack.GrenadeDraw = new Vector2(1f, 3f);
            pack.SlowMotionDraw = new Vector2(1f, 3f);
            pack.HelicopterSound = Kit.SoundPrefab("HelicopterSound", 4f);
            pack.PickUpSound = Kit.SoundPrefab("PickUpSound", 0.5f);

            SubtitlesController subtitles = player.AddComponent<SubtitlesController>();
            subtitles.cutsceneStuff = Kit.Inactive(Kit.Obj("CutsceneStuff", head.transform, 0f, 0f, 0.8f));
            // The subtitle text and cutscene image hang under the inactive CutsceneStuff, so they
            // appear only when that object is activated.
            subtitles.subtitlesTekst = Kit.Label("SubtitlesText", subtitles.cutsceneStuff.transform, string.Empty, 0f, -0.3f, 0f);
            subtitles.cutSceneImage = Kit.Picture("CutsceneImage", subtitles.cutsceneStuff.transform);
            subtitles.tutorialPlane = Kit.Inactive(Kit.Obj("Tutorial", head.transform, 0f, 0f, 0.8f));
            // The tutorial plane starts inactive, and its text explains tap to go on and hold to
            // skip.
            Kit.Label("TutorialText", subtitles.tutorialPlane.transform, "Look around. Press A to go on, hold A to skip.");

            SlowFastMotionEffect motion = player.AddComponent<SlowFastMotionEffect>();
            motion.fadeInTimeSlow = 0.5f;
            motion.fadeOutTimeSlow = 0.5f;
            motion.effectDuration = 5f;
            motion.slowAudioEffect = new AudioMixerSnapshot { name = "Slow" };
            motion.fastAudioEffect = new AudioMixerSnapshot { name = "Fast" };
            motion.normalSnapshot = new AudioMixerSnapshot { name = "Normal" };
            motion.graphicEffect = slowSphere;
            motion.slowTexture = new Texture2D { name = "SlowTexture" };
            motion.fastTexture = new Texture2D { name = "FastTexture" };
            motion.slowIn = Kit.SoundPrefab("SlowInSound", 0.5f);
            motion.slowOut = Kit.SoundPrefab("SlowOutSound", 0.5f);
            motion.fastIn = Kit.SoundPrefab("FastInSound", 0.5f);
            motion.fastOut = Kit.SoundPrefab("FastOutSound", 0.5f);

            ExtraItemController items = player.AddComponent<ExtraItemController>();
            items.AlertText = Kit.Mesh("AlertText", head.transform, string.Empty, 0f, 0.3f, 2f);
            // The alert text starts with its renderer off.
            items.AlertText.GetComponent<MeshRenderer>().enabled = false;
            items.ErrorAudio = Kit.SoundPrefab("ErrorSound", 0.3f);
        }

        private static void Crosshair(Transform head, int layer)
        {
            GameObject crosshair = Kit.Obj("Crosshair", head, 0f, 0f, 2f);
            // The crosshair leaves the rig in its Awake; the tag keeps it when the menu clears the level's objects.
            crosshair.tag = "DontDestroy";
            crosshair.layer = layer;
            // The crosshair is scaled to 0.02, and its children scale with it. The wings at unit
            // offsets therefore sit 0.02 from the centre.
            crosshair.transform.localScale = Vector3.one * 0.02f;
            Kit.Model(crosshair);
            Crosshair script = crosshair.AddComponent<Crosshair>();
            script.HitColor = Color.red;
            script.ShotgunCircle = Kit.Obj("ShotgunCircle", crosshair.transform);
            script.ShotgunCircle.layer = layer;
            // The shotgun circle starts hidden.
            Kit.Model(script.ShotgunCircle).enabled = false;

            GameObject wings = Kit.Obj("Wings", crosshair.transform);
            CrosshairWings wingScript = wings.AddComponent<CrosshairWings>();
            GameObject[] parts = new GameObject[4];
            string[] names = { "LeftWing", "RightWing", "UpWing", "DownWing" };
            Vector3[] places = { Vector3.left, Vector3.right, Vector3.up, Vector3.down };
            for (int i = 0; i < 4; i++)
            {
                // The wings go left, right, up and down, in the same order as the names and the
                // fields set below.
                parts[i] = Kit.Obj(names[i], wings.transform, places[i]);
                parts[i].layer = layer;
                Kit.Model(parts[i]);
            }
            wingScript.leftWing = parts[0];
            wingScript.rightWing = parts[1];
            wingScript.upWing = parts[2];
            wingScript.downWing = parts[3];
        }

        private static void Hud(Transform head)
        {
            HUD hud = Kit.Obj("HUD", head, 0f, -0.6f, 1.5f).AddComponent<HUD>();
            // The HUD labels hang under HudCamera, which starts inactive, so the whole readout
            // shows or hides as one.
            hud.hudCamera = Kit.Inactive(Kit.Obj("HudCamera", hud.transform));
            hud.ammoCurrent = Kit.Label("HudAmmo", hud.hudCamera.transform, string.Empty);
            hud.ammoMagazines = Kit.Label("HudMagazines", hud.hudCamera.transform, string.Empty);
            hud.grenade = Kit.Label("HudGrenades", hud.hudCamera.transform, string.Empty);
            hud.slowToken = Kit.Label("HudSlowTokens", hud.hudCamera.transform, string.Empty);
        }

        /// <summary>
        /// The pause pop-up stands before the player at head height, on the rig, so that the gaze moves over it.
        /// </summary>
        private static void PopUp(Transform rig, GameObject head)
        {
            int popUpLayer = LayerMask.NameToLayer("BackPopUp");
            MenuPopUp popUp = Kit.Obj("PopUp", rig, 0f, 1.7f, 0f).AddComponent<MenuPopUp>();
            popUp.cameraObj = head;
            popUp.canvas = Kit.Inactive(Kit.Obj("PopUpCanvas", popUp.transform, 0f, 0f, 0.9f));
            popUp.popopUI = popUp.canvas;
            // The buttons' layer and the pop-up's mask are both BackPopUp, so the pop-up's own ray
            // picks out only its buttons.
            popUp.layerMask = LayerMask.GetMask("BackPopUp");
            Kit.Label("PopUpText", popUp.canvas.transform, "Back to the menu?", 0f, 0.2f, 0f);
            Button yes = Kit.GazeButton<UiBaseItem>("YesButton", popUp.canvas.transform, -0.2f, 0f, 0f, "Yes", popUp.OnConfirm);
            Button no = Kit.GazeButton<UiBaseItem>("NoButton", popUp.canvas.transform, 0.2f, 0f, 0f, "No", popUp.OnDiscard);
            foreach (Button button in new[] { yes, no })
            {
                button.gameObject.layer = popUpLayer;
                // Each button's collider is resized to 0.3 by 0.15 by 0.05 to fit the small
                // pop-up.
                button.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.15f, 0.05f);
            }
            popUp.yesButton = yes.GetComponent<UiBaseItem>();
            popUp.noButton = no.GetComponent<UiBaseItem>();
        }

        private static GameObject GrenadePrefab()
        {
            return Kit.Prefab("Grenade", go =>
            {
                Kit.Model(go);
                Rigidbody body = go.AddComponent<Rigidbody>();
                // The grenade starts with gravity off and its collider disabled.
                body.useGravity = false;
                SphereCollider collider = go.AddComponent<SphereCollider>();
                collider.radius = 0.1f;
                collider.enabled = false;
                go.AddComponent<GrenadeExploder>();
                // The explosion is an inactive child. Its particles reach 4 units, deal damage
                // through DamageFromParticle, and are destroyed 1.5 seconds after it runs.
                GameObject explosion = Kit.Inactive(Kit.Obj("GrenadeExplosion", go.transform));
                ParticleSystem particles = explosion.AddComponent<ParticleSystem>();
                particles.loop = false;
                particles.reach = 4f;
                explosion.AddComponent<DamageFromParticle>();
                explosion.AddComponent<TimedDestroy>().destroyDelay = 1.5f;
            });
        }

        private static GameObject CratePrefab()
        {
            return Kit.Prefab("SupplyCrate", go =>
            {
                // The crate is on the UI layer with a box, so the gaze can select it, and its
                // Rigidbody lets it fall.
                go.layer = Kit.UiLayer;
                Kit.Model(go);
                Kit.Box(go);
                go.AddComponent<Rigidbody>();
                go.AddComponent<ExtraItemPackActivator>();
                ExtraItemPackAudioVisualSources sources = go.AddComponent<ExtraItemPackAudioVisualSources>();
                sources.FallingBoxAudio = Kit.Source(go, "CrateLanding", 1f);
                // The click image starts inactive, 1 unit above the crate.
                sources.ClickImage = Kit.Inactive(Kit.Picture("ClickImage", go.transform, 0f, 1f, 0f).gameObject);
                HitText hitText = Kit.Obj("HitText", go.transform).AddComponent<HitText>();
                hitText.TextFont = new Font { name = "HitFont", material = Kit.Material("HitFont") };
            });
        }

        private static void Menu()
        {
            GameObject root = Root("GameMenu");
            GameMenu menu = root.AddComponent<GameMenu>();
            // This lookup needs Managers to have run first. Otherwise controller is null and the
            // button wiring below fails.
            GameController controller = Object.FindObjectOfType<GameController>();
            menu.errorSound = Kit.SoundPrefab("MenuErrorSound", 0.3f);

            GameObject panel = Kit.Obj("MenuPanel", root.transform);
            menu.menuPanel = panel;
            // Only Level 1 is a plain button. Levels 2 and 3 go through LockedLevelButton with
            // level indexes 1 and 2.
            Kit.GazeButton<ScaleItem>("Level1Button", panel.transform, -2f, 2.2f, 6f, "Level 1", controller.PlayFirstLevel);
            LockedLevelButton("Level2Button", panel.transform, 0f, 1, "Level 2", controller.PlaySecondLevel);
            LockedLevelButton("Level3Button", panel.transform, 2f, 2, "Level 3", controller.PlayThirdLevel);
            // The reconfigure button is moved afterwards to (0, 1.4, 6), under the level buttons.
            SmallScenes.AddInGameButton("ReconfigureButton", panel.transform, 0f, VRButtonInGame.ButtonName.Reconfigure, "Gamepad").transform.localPosition = new Vector3(0f, 1.4f, 6f);

            Text tooltip = Kit.Label("Tooltip", panel.transform, string.Empty, 0f, 3f, 6f);
            tooltip.gameObject.AddComponent<TooltipController>().TooltipData = new[]
            {
                "Hold A to skip a cutscene.", "Y throws a grenade.", "B slows the time down.", "X shows your ammo."
            };

            GameObject musicBox = Kit.Obj("MusicBox", panel.transform, 3.5f, 1f, 6f);
            musicBox.layer = Kit.UiLayer;
            Kit.Box(musicBox, 0.5f, 0.5f, 0.5f);
            musicBox.AddComponent<UISound>().sound = Kit.Clip("MusicBoxTune", 1f);

            BasicBannerAd ads = Kit.Obj("AdsPanel", panel.transform).AddComponent<BasicBannerAd>();
            Kit.GazeButton<ScaleItem>("BannerButton", ads.transform, -2f, 0.6f, 6f, "Banner", ads.HandleBannerButtonClick);
            Kit.GazeButton<ScaleItem>("InterstitialButton", ads.transform, 0f, 0.6f, 6f, "Interstitial", ads.HandleInterstitialButtonClick);
            Kit.GazeButton<ScaleItem>("RewardedVideoButton", ads.transform, 2f, 0.6f, 6f, "Rewarded video", ads.HandleRewardBasedVideoButtonClick);

            // The gamepad set-up panel starts inactive and belongs to the GameController, which
            // decides when to show it.
            GameObject info = Kit.Inactive(Kit.Obj("InputInfoPanel", root.transform));
            Kit.Label("InputInfoText", info.transform, "Set up your gamepad?", 4.5f, 2.8f, 6f);
            Kit.GazeButton<ScaleItem>("ConfigureButton", info.transform, 4.5f, 2.2f, 6f, "Configure", controller.LoadInputConfiguratorScene);
            controller.inputInfoPanel = info;

            GameObject sun = Kit.Obj("MenuSun", root.transform, 0f, 30f, 200f);
            sun.AddComponent<LensFlare>();
            sun.AddComponent<LensFlareUpdaterMenu>();
            // The sun is in both lists: off when a level starts, on again when the menu opens.
            menu.disableOnStartLevel = new List<GameObject> { sun };
            menu.enableOnStartMenu = new List<GameObject> { sun };

            StatsPanel(root.transform, menu, controller);
        }

        private static void LockedLevelButton(string name, Transform parent, float x, int levelIndex, string caption, UnityEngine.Events.UnityAction play)
        {
            Button button = Kit.GazeButton<ScaleItem>(name, parent, x, 2.2f, 6f, caption, play);
            // The lock picture is its own gaze target on the UI layer, with a 1.2 by 0.4 box over
            // the button. SceneLocker receives both the level index and this image.
            GameObject lockImage = Kit.Picture(name + "Lock", button.transform).gameObject;
            lockImage.layer = Kit.UiLayer;
            Kit.Box(lockImage, 1.2f, 0.4f, 0.1f);
            SceneLocker locker = button.gameObject.AddComponent<SceneLocker>();
            locker.levelIndex = levelIndex;
            locker.lockImage = lockImage;
        }

        private static void StatsPanel(Transform root, GameMenu menu, GameController controller)
        {
            // The stats panel starts inactive and belongs to the GameMenu.
            GameObject panel = Kit.Inactive(Kit.Obj("StatsPanel", root));
            menu.statsPanel = panel;
            StatsPanel stats = panel.AddComponent<StatsPanel>();
            stats.round = Kit.Label("RoundText", panel.transform, string.Empty, 0f, 3.4f, 6f);
            stats.points = Kit.Label("PointsText", panel.transform, string.Empty, 0f, 3.1f, 6f);
            stats.headshots = Kit.Label("HeadshotsText", panel.transform, string.Empty, 0f, 2.8f, 6f);
            stats.killedEnemies = Kit.Label("KilledEnemiesText", panel.transform, string.Empty, 0f, 2.5f, 6f);
            stats.logo = Kit.Picture("StatsLogo", panel.transform, 0f, 4f, 6f);
            // The die image and the success image share one spot, as do the replay and continue
            // buttons at x 0.
            stats.dieImage = Kit.Picture("DieImage", panel.transform, -3f, 3f, 6f).gameObject;
            stats.successImage = Kit.Picture("SuccessImage", panel.transform, -3f, 3f, 6f).gameObject;
            stats.backToMenu = Kit.GazeButton<ScaleItem>("BackToMenuButton", panel.transform, -2f, 1.6f, 6f, "Back to menu", menu.SwitchStatsPanelToMenu).gameObject;
            stats.replayButton = Kit.GazeButton<ScaleItem>("ReplayButton", panel.transform, 0f, 1.6f, 6f, "Replay", controller.ReloadLevel).gameObject;
            // The lambda passes true to LoadNextLevelOrOpenMenu, because the method takes an
            // argument and cannot be handed over directly.
            stats.continueButton = Kit.GazeButton<ScaleItem>("ContinueButton", panel.transform, 0f, 1.6f, 6f, "Continue", () => controller.LoadNextLevelOrOpenMenu(true)).gameObject;
            Button fromWave = Kit.GazeButton<ScaleItem>("ContinueFromWaveButton", panel.transform, 2f, 1.6f, 6f, "Continue from last wave", controller.ContinueFromLastPhase);
            stats.continueFromWaveButton = fromWave.gameObject;
            ContinueFromLastWaveButton continueFromWave = fromWave.gameObject.AddComponent<ContinueFromLastWaveButton>();
            // The continue-from-last-wave button is white when enabled and grey when disabled. The
            // GameMenu keeps a reference to this component.
            continueFromWave.enabledColor = Color.white;
            continueFromWave.disabledColor = Color.gray;
            menu.continueFromLastWaveButton = continueFromWave;
        }
    }
}
