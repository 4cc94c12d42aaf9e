/*
 * Spawner for a single enemy that defers creating it. A refresh, on start or through
 * SpawnerManager, only picks a tag and sets readyToSpawn; the pooled enemy is created and shown
 * when a layer-11 collider enters the 20-unit trigger. While that collider stays inside, a
 * coroutine sets a random navmesh patrol point every 15 seconds, and leaving stops it.
 * UnactiveEnemy hides the enemy back at the spawner. Save and Load persist readiness and the
 * enemy's tag, position and active state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Spawner : MonoBehaviour
{
    [Header("Spawner Settings")]
    public bool refreshOnStart;
    public bool noOxygenSpawn;
    public float patrolRadius;

    [Space(10)]
    public string[] enemies;

    [Space(10)]
    public bool isActive;

    private GameObject enemy;
    private string currentEnemyTag;
    private string spawnedEnemyTag;
    private bool readyToSpawn;
    private IAgent agentController;
    Vector3 target;

    private void Awake()
    {
        // Subscribing in Awake requires SpawnerManager.instance to be assigned already.
        SpawnerManager.instance.onSpawnerRefreshCallback += Refresh;
        SpawnerManager.instance.onSpawnerUnactiveCallback += UnactiveEnemy;
    }

    void Start()
    {
        GenrateInteractionCollider();

        if (refreshOnStart)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        // A spawner that already holds a pending tag keeps it and does not pick again.
        if (readyToSpawn)
        {
            return;
        }

        bool hasOxygen = Oxygen.instance.hasOxygen(transform.position);

        // Only spawns where Oxygen reports oxygen, unless noOxygenSpawn allows it anyway.
        if (noOxygenSpawn || hasOxygen)
        {
            InitializeEnemy(GetRandomEnemy());
        }
    }

    private void InitializeEnemy(string enemyType)
    {
        currentEnemyTag = enemyType;
        readyToSpawn = true;
    }

    private void SpawnEnemy(string enemyType)
    {
        // An empty or null tag is replaced by a random one from enemies.
        enemyType = string.IsNullOrEmpty(enemyType) ? GetRandomEnemy() : enemyType;
        spawnedEnemyTag = enemyType;

        enemy = ObjectPooler.instance.SpawnPermanent(enemyType, transform.position, transform.rotation);

        enemy.GetComponentInChildren<NavMeshAgent>().enabled = true;

        agentController = enemy.GetComponentInChildren<IAgent>();
        agentController.currentSpawner = this;

        // The new enemy starts hidden at the spawner, and Active makes it visible.
        UnactiveEnemy();
    }

    private void Active()
    {
        // The enemy is created only once, and later activations just re-enable it.
        if (readyToSpawn && enemy == null)
        {
            readyToSpawn = false;
            SpawnEnemy(currentEnemyTag);
        }

        if (enemy != null)
        {
            enemy.SetActive(true);
        }
    }

    public void UnactiveEnemy()
    {
        if (enemy != null)
        {
            // Stopping coroutines also ends the patrol loop for this enemy.
            StopAllCoroutines();
            enemy.transform.position = transform.position;
            enemy.SetActive(false);
            // includeInactive is needed because the enemy was just deactivated.
            AgentAI agent = enemy.GetComponentInChildren<AgentAI>(true);
            agent.attacking = false;
            agent.chasePlayer = false;
        }
    }

    private void Patrol()
    {
        if (enemy != null)
        {
            StartCoroutine(PatrolCoroutine());
        }
    }

    private IEnumerator PatrolCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(15f);

            // A failed search just skips this round and waits another 15 seconds.
            if (FindPosition(out target))
            {
                if (enemy != null)
                {
                    agentController.SetPatrolTarget(target);
                }
            }
        }
    }

    private bool FindPosition(out Vector3 result)
    {
        var center = transform.position;
        for (var i = 0; i < 30; i++)
        {
            // Tries up to 30 random points inside a sphere of patrolRadius, each snapped to the
            // navmesh within 1 unit. It returns the first hit, or false with Vector3.zero.
            if (UnityEngine.AI.NavMesh.SamplePosition(center + Random.insideUnitSphere * patrolRadius,
                out UnityEngine.AI.NavMeshHit hit, 1.0f, UnityEngine.AI.NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }

        result = Vector3.zero;
        return false;
    }

    private void GenrateInteractionCollider()
    {
        SphereCollider bc = gameObject.AddComponent<SphereCollider>();
        bc.isTrigger = true;
        bc.radius = 20f; //! Radius in which the player activates the enemy
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            isActive = true;
            Active();
            Patrol();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            isActive = false;
            // Only the patrol stops here; WheelAgentAI hides its enemy through UnactiveEnemy once
            // it is neither chasing nor attacking and isActive is false.
            StopAllCoroutines();
        }
    }

    private bool CheckEnemyTag(string tag)
    {
        foreach (string ag in enemies)
        {
            if (ag == tag)
            {
                return true;
            }
        }

        return false;
    }

    private string GetRandomEnemy()
    {
        if (enemies.Length == 0)
        {
            return "Enemy";
        }

        int index = Random.Range(0, enemies.Length);
        return enemies[index];
    }

    #region SUPER TINY SAVE SYSTEM FOR ENEMIES
    public SpawnerData Save()
    {
        SpawnerData data = new SpawnerData();

        // When there is no enemy, only position, emptiness and readiness are written.
        bool isEmpty = enemy == null; 

        data.position = transform.position;
        data.isEmpty = isEmpty;
        data.readyToSpawn = readyToSpawn;

        if (isEmpty)
        {
            return data;
        }

        data.isActive = isActive;
        data.enemyPos = enemy.transform.position;
        data.enemyTag = spawnedEnemyTag;

        return data;
    }

    public void Load(SpawnerData data)
    {
        readyToSpawn = data.readyToSpawn;

        if (data.isEmpty)
        {
            return;
        }

        // A stored tag that is no longer listed in enemies is replaced by "Enemy".
        if (CheckEnemyTag(data.enemyTag))
        {
            SpawnEnemy(data.enemyTag);
        }
        else
        {
            SpawnEnemy("Enemy");
        }

        // Set after SpawnEnemy, whose UnactiveEnemy call moves the enemy back to the spawner.
        enemy.transform.position = data.enemyPos;
        isActive = data.isActive;

        if (isActive)
        {
            Active();
            Patrol();
        }
    }

    private void OnEnable()
    {
        // Registers with the save container on enable and unregisters on destroy.
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    private void OnDestroy()
    {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }

    #endregion
}
