using UnityEngine;

/// <summary>
/// A hit collider of an enemy. A shot on a head part does damageMultiplier times the damage and counts as a
/// headshot; a disabled part, such as a dead droid's, takes plain hits.
/// </summary>
public class EnemyBodyPart : MonoBehaviour
{
    public bool isHead;
    public float damageMultiplier = 2f;
}
