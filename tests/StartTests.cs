/*
 * Two xUnit tests run the first scene through Play with a short wait and a screen dump, then check
 * the active scene, the log and the screen text. One expects the expansion file to be fetched and
 * the menu to load. The other points the storage variable at a missing folder and expects the
 * scene to stay put.
 */
using System;
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstSceneFetchesTheExpansionFileAndLoadsTheMenu()
        {
            using (Play play = new Play())
            {
                string output = play.Run("wait 0.5\nscreen");
                Assert.True(File.Exists(Path.Combine(play.DataFolder, "main.1.com.company.game.obb")));
                Assert.Contains("MAIN OBB FILE is downloaded! Start Game.", play.All);
                Assert.Equal("AdsMainScene", SceneManager.GetActiveScene().name);
                Assert.Contains("Level1ButtonText: Level 1", output);
            }
        }

        [Fact]
        public void FirstSceneWithoutStorageShowsItsInfoAndStays()
        {
            // This folder is never created here, so the test relies on it being absent.
            Environment.SetEnvironmentVariable("EXPANSION_FILES_DIR", Path.Combine(Path.GetTempPath(), "no-such-storage"));
            try
            {
                using (Play play = new Play())
                {
                    string output = play.Run("wait 0.5\nscreen");
                    Assert.Contains("Error: EXTERNAL STORAGE is not available!", output);
                    Assert.Contains("StorageInfoText: External storage is not available.", output);
                    Assert.Equal("OBBScene", SceneManager.GetActiveScene().name);
                }
            }
            finally
            {
                // Clearing the variable in finally means a failed assertion cannot leave it set
                // for tests that run later in the same process.
                Environment.SetEnvironmentVariable("EXPANSION_FILES_DIR", null);
            }
        }
    }
}
