using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game levels beside the open scenes and unloads them. gameScenes holds the levels' scene names in play
/// order.
/// </summary>
public class SceneController : Singleton<SceneController>
{
    public List<string> gameScenes;

    public int GameScenesQuantity
    {
        get { return gameScenes.Count; }
    }

    public AsyncOperation LoadGameLevel(int index, out string sceneName)
    {
        sceneName = gameScenes[index];
        return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
    }

    public void UnloadLevel(int index)
    {
        // A level that is not loaded, such as one already left for the stats panel, is skipped.
        if (index < gameScenes.Count && SceneManager.GetSceneByName(gameScenes[index]).isLoaded)
        {
            SceneManager.UnloadSceneAsync(gameScenes[index]);
        }
    }

    public void UnloadGameLevels()
    {
        for (int i = 0; i < gameScenes.Count; i++)
        {
            UnloadLevel(i);
        }
    }
}
