/*
 * Activates the listed meteors one at a time in random order, starting after timeToStart seconds
 * and waiting a random time within interval between each.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeteorsController : MonoBehaviour
{
    public List<GameObject> meteors;
    public float timeToStart = 1f;
    public Vector2 interval = new Vector2(1f, 10f);
    float _CurrentTime;

    void Update()
    {
        if(meteors != null && meteors.Count > 0)
        {
            if(timeToStart <= 0)
            {
                if(_CurrentTime <= 0)
                {
                    // The int Range excludes its max, so any listed meteor may be picked.
                    int index = UnityEngine.Random.Range(0, meteors.Count);
                    var meteor = meteors[index].gameObject;
                    meteor.SetActive(true);
                    // Removing the activated meteor means each one is activated only once; when
                    // the list empties, Update does nothing more.
                    meteors.Remove(meteor);
                    _CurrentTime = UnityEngine.Random.Range(interval.x, interval.y);
                }

                _CurrentTime -= Time.deltaTime;
            }
            timeToStart -= Time.deltaTime;
        }
    }
}
