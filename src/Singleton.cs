using UnityEngine;

/// <summary>
/// Base of the game's managers. Instance is the one T of the loaded scenes: it is looked up again once the cached
/// one is destroyed, and is null while no scene holds one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}
