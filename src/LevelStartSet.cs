using UnityEngine;

/// <summary>
/// The menu scene's start set: where the player stands in the menu (GameSettings.spawnPosition) and the scene
/// light that the menu starts with, which the levels' thunder changes. ResetLevelSettings puts the light back when
/// the menu opens.
/// </summary>
public class LevelStartSet : MonoBehaviour
{
    private float _AmbientIntensity;

    private void Awake()
    {
        Singleton<GameSettings>.Instance.spawnPosition = transform.position;
        _AmbientIntensity = RenderSettings.ambientIntensity;
    }

    public void ResetLevelSettings()
    {
        RenderSettings.ambientIntensity = _AmbientIntensity;
    }
}
