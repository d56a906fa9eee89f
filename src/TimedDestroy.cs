using UnityEngine;

/// <summary>
/// Destroys its own object destroyDelay seconds after it starts.
/// </summary>
public class TimedDestroy : MonoBehaviour
{
    public float destroyDelay = 1f;

    private void Start()
    {
        Destroy(gameObject, destroyDelay);
    }
}
