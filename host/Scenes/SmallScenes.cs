/*
 * Builds four small scenes from code, each with its own independent builder. The expansion-file
 * check hands an inactive message panel to OBBManager. The input configurator puts a MainCamera
 * with a gaze pointer at eye height, then lays out a row of six key buttons and, below it, a Reset
 * and Continue row, all 5 units ahead. VrButton gives every button its box and Slider. The splash
 * hands transparent logos, a hidden spinner and the target scene name to LoadLevel. The credits
 * wire a gaze button to BackToMenuCredits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The expansion-file check, the input configurator, the splash and the credits.
    /// </summary>
    internal static class SmallScenes
    {
        public static void BuildObbScene()
        {
            GameObject manager = Kit.Obj("OBBManager");
            // The panel is created inactive, so its message stays hidden unless OBBManager
            // activates canvasInfo.
            GameObject info = Kit.Inactive(Kit.Obj("StorageInfo"));
            Kit.Label("StorageInfoText", info.transform, "External storage is not available. Insert an SD card and restart the game.");
            manager.AddComponent<OBBManager>().canvasInfo = info;
        }

        public static void BuildInputConfigurator()
        {
            GameObject head = Kit.Obj("Camera", null, 0f, 1.7f, 0f);
            // The MainCamera tag is what makes Camera.main return this camera.
            head.tag = "MainCamera";
            head.AddComponent<Camera>();
            head.AddComponent<GvrGazePointer>();

            GameObject root = Kit.Obj("InputConfigurator");
            root.AddComponent<InputConfiguratorController>();
            Kit.Label("Title", root.transform, "Look at a button to assign a new key", 0f, 3f, 5f);

            InputManagerJC.ButtonName[] buttons =
            {
                InputManagerJC.ButtonName.ButtonStart, InputManagerJC.ButtonName.ButtonBack, InputManagerJC.ButtonName.ButtonA,
                InputManagerJC.ButtonName.ButtonB, InputManagerJC.ButtonName.ButtonX, InputManagerJC.ButtonName.ButtonY
            };
            // x = -2.5 + i places the six buttons at -2.5, -1.5, … 2.5, 1 unit apart and centred
            // on 0. Each button is 0.9 wide, which leaves a 0.1 gap between them.
            for (int i = 0; i < buttons.Length; i++)
            {
                // The object is named after the enum value, such as "ButtonStart", and its label
                // is named "ButtonStartKey".
                GameObject go = VrButton(buttons[i].ToString(), root.transform, -2.5f + i, 2.2f);
                VRButtonInput input = go.AddComponent<VRButtonInput>();
                input.buttonName = buttons[i];
                go.AddComponent<InputTextInitializer>().buttonID = buttons[i];
                // Gaze enter and exit on this button call the matching handlers of its own
                // VRButtonInput.
                Kit.PointerTrigger(go, input.HandleButtonEnter, input.HandleButtonExit);
                Kit.Label(buttons[i] + "Key", go.transform, string.Empty);
            }

            AddInGameButton("ResetButton", root.transform, -1f, VRButtonInGame.ButtonName.Reset, "Reset");
            AddInGameButton("ContinueButton", root.transform, 1f, VRButtonInGame.ButtonName.Continue, "Continue");
        }

        private static GameObject VrButton(string name, Transform parent, float x, float y)
        {
            // z = 5 puts every button 5 units in front of the camera. The thin box collider is
            // what a ray from the camera can hit.
            GameObject go = Kit.Obj(name, parent, x, y, 5f);
            Kit.Box(go, 0.9f, 0.5f, 0.1f);
            go.AddComponent<Slider>();
            return go;
        }

        /// <summary>
        /// In-game buttons sit at y 1.2, a row below the key buttons at 2.2. Gaze enter and exit
        /// are wired to the button's own handlers.
        /// </summary>
        public static VRButtonInGame AddInGameButton(string name, Transform parent, float x, VRButtonInGame.ButtonName buttonName, string caption)
        {
            GameObject go = VrButton(name, parent, x, 1.2f);
            VRButtonInGame button = go.AddComponent<VRButtonInGame>();
            button.buttonName = buttonName;
            Kit.PointerTrigger(go, button.HandleButtonEnter, button.HandleButtonExit);
            Kit.Label(name + "Text", go.transform, caption);
            return button;
        }

        public static void BuildSplash()
        {
            GameObject canvas = Kit.Obj("SplashCanvas", null, 0f, 1.7f, 4f);
            Image studio = Kit.Picture("StudioLogo", canvas.transform);
            // Both logos start with alpha 0, fully transparent, and are invisible until their
            // colour is changed. The spinner sits 1 below them and starts inactive.
            studio.color = new Color(1f, 1f, 1f, 0f);
            Image game = Kit.Picture("GameLogo", canvas.transform);
            game.color = new Color(1f, 1f, 1f, 0f);
            Image icon = Kit.Picture("LoadingSpinner", canvas.transform, 0f, -1f, 0f);
            icon.gameObject.SetActive(false);

            // The loader receives every image it animates, along with the scene it loads,
            // "AdsMainScene".
            LoadLevel loader = Kit.Obj("SplashLoader").AddComponent<LoadLevel>();
            loader.levelName = "AdsMainScene";
            loader.studioLogo = studio;
            loader.gameLogo = game;
            loader.loadingIcon = icon;
        }

        public static void BuildCredits()
        {
            GameObject credits = Kit.Obj("Credits", null, 0f, 0f, 0f);
            credits.AddComponent<BackToMenuCredits>();
            Kit.Label("CreditsText", credits.transform, "Thank you for playing", 0f, 2.6f, 5f);
            // The click calls BackToMenu on the BackToMenuCredits added to the same Credits object
            // above.
            Button back = Kit.GazeButton<UiCreditsButton>("BackButton", credits.transform, 0f, 1.2f, 5f, "Back to menu",
                credits.GetComponent<BackToMenuCredits>().BackToMenu);
            // GetComponent relies on GazeButton<UiCreditsButton> having added that component to
            // the button's object.
            back.GetComponent<UiCreditsButton>().enableDelay = 2f;
        }
    }
}
