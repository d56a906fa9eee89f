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
    }
}
