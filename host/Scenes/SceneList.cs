using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    /// <summary>
    /// The build settings: the scenes by build index and name. Index 0 is the expansion-file check; the game
    /// levels follow in SceneController's order, with the credits as the last game scene.
    /// </summary>
    internal static class SceneList
    {
        public static readonly string[] GameScenes = { "Level1", "Level2", "Level3", "Credits" };

        public static void Register()
        {
            SceneManager.Register(0, "OBBScene", SmallScenes.BuildObbScene);
            SceneManager.Register(1, "AdsMainScene", MainScene.Build);
            SceneManager.Register(2, "Input Configurator", SmallScenes.BuildInputConfigurator);
            SceneManager.Register(3, "SplashScene", SmallScenes.BuildSplash);
            SceneManager.Register(4, GameScenes[0], Levels.BuildLevel1);
            SceneManager.Register(5, GameScenes[1], Levels.BuildLevel2);
            SceneManager.Register(6, GameScenes[2], Levels.BuildLevel3);
            SceneManager.Register(7, GameScenes[3], SmallScenes.BuildCredits);
        }
    }
}
