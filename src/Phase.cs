/*
 * Runs one wave of enemies. StartPhase seeds the tracked list with enemiesFromScene, starts those
 * enemies moving and launches COR_PhaseUpdate on the GameSettings singleton, which spawns enemies
 * at random intervals until EnemyQuantity have been spawned. Each spawn picks a spawn point
 * weighted by RandFactor, then a random prefab from that point, and hands the point's Paths to the
 * new EnemyController. IsComplete becomes true once all spawns are done and every tracked enemy is
 * dead or destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Phase : MonoBehaviour
{
    #region Variaveis
    public List<SpawnPointData> SpawnPoints;
    public Vector2 IntervalBeetwenSpawns = new Vector2(0.75f, 1.5f);
    public int EnemyQuantity = 40;

    [Header("Optional enemies from scene")]
    public List<EnemyController> enemiesFromScene;

    /// <summary>
    /// Scene enemies count toward the death check but not toward AllSpawned.
    /// </summary>
    public bool IsComplete { get { return (AllSpawned && (EnemiesAreDead())); } }
    public bool AllSpawned { get { return (m_SpawnedEnemiesQuantity >= EnemyQuantity); } }

    private int m_SpawnedEnemiesQuantity = 0;
    private List<EnemyController> m_SpawnedEnemies;

    #endregion

    #region Methods
    /// <summary>
    /// Inicia controller de spwwn
    /// </summary>
    public void StartPhase()
    {
        m_SpawnedEnemies = new List<EnemyController>();
        m_SpawnedEnemies.AddRange(enemiesFromScene);

        //Puxa um Start
        Singleton<GameSettings>.Instance.StartCoroutine(COR_PhaseUpdate());

        //Info
        Debug.Log("START NEW PHASE |" + EnemyQuantity + " enemies");

        //ATIVA OS INIMIGOS OPCIONAIS QUE ESTAO NA CENA
        if(enemiesFromScene != null)
        {
            foreach(var enemy in enemiesFromScene)
            {
                enemy.StartMoving();
            }
        }
    }

    /// <summary>
    /// Retorna lista de inimigos
    /// </summary>
    public List<EnemyController> GetEnemies()
    {
        // Returns a copy, so callers cannot change the tracked list.
        return new List<EnemyController>(m_SpawnedEnemies);
    }

    /// <summary>
    /// Rand um objeto de SpawnPoint com base no RandFactor
    /// </summary>
    private SpawnPointData RandSpawnPoints()
    {
        bool hasFound = false;
        SpawnPointData returnData = null;

        if(SpawnPoints != null && SpawnPoints.Count > 0)
        {
            // Draws a uniform index and accepts it with probability RandFactor, repeating until a
            // non-null entry is accepted. With factors 1.0 and 0.5, the first point is chosen
            // about twice as often.
            while (!hasFound)
            {
                int index = UnityEngine.Random.Range(0, SpawnPoints.Count);
                returnData = SpawnPoints[index];

                float rand = UnityEngine.Random.Range(0.0f, 1.0f);
                if(returnData != null)
                {
                    if(rand <= returnData.RandFactor)
                    {
                        hasFound = true;
                    }
                }
            }
        }
        return returnData;
    }

    private float RandTimeToSpawn()
    {
        return UnityEngine.Random.Range(IntervalBeetwenSpawns.x, IntervalBeetwenSpawns.y);
    }

    private GameObject RandEnemy(SpawnPointData spawn)
    {
        // Picks uniformly; a null entry is logged and returned, and Spawn then skips it.
        int index = UnityEngine.Random.Range(0, spawn.Enemies.Count);

        if(spawn.Enemies[index] == null)
        {
            Debug.Log("No Enemy to spawn!");
        }
        return spawn.Enemies[index];
    }

    /// <summary>
    /// Faz o Spawn de um inimigo e retorna o EnemyController
    /// </summary>
    private EnemyController Spawn()
    {
        var spawnData = RandSpawnPoints();
        var enemy = spawnData != null ? RandEnemy(spawnData) : null;


        // A failed spawn adds nothing and is not counted, so AllSpawned needs EnemyQuantity
        // successful spawns.
        if(enemy && spawnData != null && spawnData.SpawnPoint)
        {
            //Cria inimigo e encontra o Controller
            GameObject enemyInstance = Instantiate(enemy,
                                        spawnData.SpawnPoint.transform.position, 
                                        spawnData.SpawnPoint.transform.rotation);

            if(enemyInstance && m_SpawnedEnemies != null)
            {
                EnemyController enemyController = enemyInstance.GetComponent<EnemyController>();

                // The prefab must carry an EnemyController.
                enemyController.InitPath(spawnData.Paths);
                m_SpawnedEnemies.Add(enemyController);
                m_SpawnedEnemiesQuantity++;
                return enemyController;
            }
        }
        return null;
    }
    #endregion

    #region Corroutine
    /// <summary>
    /// inicia a Phase e finaliza junto com termino dos inimigos
    /// </summary>
    private IEnumerator COR_PhaseUpdate()
    {
        // Starting at zero makes the first spawn happen on the first frame.
        float timeToSpawn = 0.0f;

        // Ends once AllSpawned is true; the coroutine does not wait for enemies to die.
        while (!AllSpawned)
        {
            if(timeToSpawn <= 0.0f)
            {
                Spawn();
                timeToSpawn = RandTimeToSpawn();
            }
            timeToSpawn -= Time.deltaTime;
        
            yield return null;
        }
    }

    /// <summary>
    /// Check se todos os inimigos estão mortos
    /// </summary>
    private bool EnemiesAreDead()
    {
        if(m_SpawnedEnemies != null && m_SpawnedEnemies.Count > 0)
        {
            foreach(EnemyController enemyController in m_SpawnedEnemies)
            {
                // Destroyed enemies compare equal to null and count as dead.
                if(enemyController != null && !enemyController.IsDead)
                {
                    return false;
                }
            }
            return true;
        }
        // An empty or unset list reports not dead, so IsComplete stays false when nothing was
        // tracked.
        return false;
    }
    #endregion

    [Serializable]
    public class SpawnPointData
    {
        public GameObject SpawnPoint;
        public List<GameObject> Enemies;
        public PathsController Paths;

        /// <summary>
        /// Acceptance chance per draw in RandSpawnPoints; the inspector limits it to 0.1–1.0, and a
        /// value of 1.0 always passes.
        /// </summary>
        [Range(0.1f, 1.0f)]
        public float RandFactor = 1.0f;
    }
}
