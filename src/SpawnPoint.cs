/*
 * On the first frame where GameSettings and its player exist, moves the player to this point's
 * position and rotation and wakes it. The flag stops it from ever happening again.
 */
using AlviLix.BasicApi;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    private bool _wasSpawn;

    private void Update()
    {
        if (!_wasSpawn &&  Singleton<GameSettings>.Instance != null && Singleton<GameSettings>.Instance.player != null)
        {
            Singleton<GameSettings>.Instance.player.transform.position = transform.position;
            Singleton<GameSettings>.Instance.player.transform.rotation = transform.rotation;
            Singleton<GameSettings>.Instance.Player.WakePlayer();
            _wasSpawn = true;
        }
    }
}
