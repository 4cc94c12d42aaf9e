/*
 * Raid spawner for a base. RefreshQueue builds a batch of hidden enemies from the current raid
 * tier, and each SpawnFromQueue call releases one at a random spawn point and then blocks further
 * spawns for SpawnTime seconds. allCurrentEnemies tracks every enemy created so that EndAttack can
 * destroy them all and empty the queue, which also happens when a difficulty change turns on
 * blockRaids. IsSpawning plays start or end notification sounds only when its state changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

//! One instance of this Object is assinged to Base
public class RaidSpawner : MonoBehaviour
{
    [Header("Raid Settings Asset")]
    public RaidSettings raidSettings;

    [Header("Enemies SpawnPosition")]
    public Transform[] spawnPositions;

    public Queue<GameObject> enemiesQueue = new Queue<GameObject>();
    List<GameObject> allCurrentEnemies = new List<GameObject>();

    BuildingBase buildingBase;

    bool canSpawn = true;
    bool _isSpawning;

    RaidTierAsset currentRaidTier
    {
        get { return raidSettings.CurrentRaidTier; }
    }

    public float BuildingBaseRadius
    {
        // Falls back to 20 when Start found no BuildingBase.
        get { return buildingBase != null ? buildingBase.radius : 20f; }
    }

    public int CurrentEnemiesAmount
    {
        // Destroyed Unity objects compare equal to null, so only living enemies are counted.
        get { return allCurrentEnemies.Where(x => x != null).Count(); }
    }

    float SpawnTime
    {
        get { return GameplayProfileManager.instance.spawnTime * ExtraTimeMultiplier; }
    }

    float ExtraTimeMultiplier
    {
        // An active repeller stretches the interval by half; e.g. a profile spawnTime of 4 becomes
        // 6 seconds.
        get { return buildingBase.HasActiveRepeller ? 1.5f : 1f; }
    }

    public bool IsSpawning
    {
        get { return _isSpawning; }
        set
        {
            // Sounds play only on a real transition, so setting the same value again is silent.
            if (_isSpawning == true && value == false)
            {
                BaseNotification.instance.PlaySound(BaseNotification.SoundType.End);
                Debug.Log("KONIEC RAIDU!");
            }
            if (_isSpawning == false && value == true)
            {
                BaseNotification.instance.PlaySound(BaseNotification.SoundType.Start);
                Debug.Log("POCZĄTEK RAIDU!");
            }
            _isSpawning = value;

        }
    }

    void Start()
    {
        buildingBase = GetComponent<BuildingBase>();

        GameplayManager.instance.OnDifficultyLevelChangeCallback += RefreshAfterDifficultyLevelChange;

        if(raidSettings == null)
        {
            Debug.Log("NO RAID SETTINGS: " + name);
        }
    }


    //! First, number of enemies is calculated
    //! and then they are "made" so they are inactive and hidden
    //! and place in the queue
    //! similiar to Object Pooling
    public void RefreshQueue()
    {
        // Drops references to enemies destroyed since the last refresh, then appends the new batch
        // without clearing the queue.
        allCurrentEnemies = allCurrentEnemies.Where(item => item != null).ToList();

        int enemiesAmount = currentRaidTier.GetEnemiesAmount;
        Debug.Log("LICZBA WROGÓW: " + enemiesAmount);
        for (int i = 0; i < enemiesAmount; i++)
        {
            AddEnemyToQueue();
        }
    }

    public void SpawnFromQueue()
    {
        // canSpawn is a cooldown gate, and calls made during the wait are simply ignored.
        if(canSpawn)
            StartCoroutine(SpawnCoroutine());
    }

    IEnumerator SpawnCoroutine()
    {
        canSpawn = false;

        //Spawn enemy
        GameObject enemy = enemiesQueue.Dequeue();

        enemy.transform.position = GetRandomPosition();
        enemy.SetActive(true);
        Debug.Log("SPAWNUJE PRZECIWNIKA");

        yield return new WaitForSeconds(SpawnTime);

        //Reset spawner
        canSpawn = true;
    }

    private void AddEnemyToQueue()
    {
        string type = currentRaidTier.GetRandomEnemy;
        GameObject enemy = ObjectPooler.instance.SpawnPermanent(type, transform.position, transform.rotation);

        // Each pooled enemy gets its agent enabled and a back-reference to this spawner before it
        // is hidden until dequeued.
        enemy.GetComponent<NavMeshAgent>().enabled = true;
        enemy.GetComponent<RaidAgentAI>().raidSpawner = this;
        enemy.SetActive(false);

        enemiesQueue.Enqueue(enemy);
        allCurrentEnemies.Add(enemy);
    }

    private Vector3 GetRandomPosition()
    {
        // Needs at least one spawn position.
        int randomPositionIndex = UnityEngine.Random.Range(0, spawnPositions.Length);

        return spawnPositions[randomPositionIndex].position;
    }

    private void RefreshAfterDifficultyLevelChange()
    {
        if (GameplayProfileManager.instance.blockRaids)
        {
            EndAttack();
        }
    }

    public void EndAttack()
    {
        // This also destroys enemies still waiting in the queue, which is why both collections are
        // cleared afterwards.
        foreach (GameObject enemy in allCurrentEnemies)
        {
            Destroy(enemy);
        }

        allCurrentEnemies.Clear();
        enemiesQueue.Clear();
    }
}
