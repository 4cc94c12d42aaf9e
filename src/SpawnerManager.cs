/*
 * Singleton broadcaster that lets other code refresh or hide every subscribed spawner at once
 * through two delegate fields. Each broadcast checks for null first, because a delegate with no
 * subscribers is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnerManager : MonoBehaviour
{
    public List<GameObject> chasingEnemies = new List<GameObject>();

    public delegate void OnSpawnerRefresh();
    public OnSpawnerRefresh onSpawnerRefreshCallback;

    public delegate void OnSpawnerUnactive();
    public OnSpawnerRefresh onSpawnerUnactiveCallback;

    public static SpawnerManager instance;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        
    }

    public void RefreshSpawners()
    {
        if (onSpawnerRefreshCallback != null)
        {
            onSpawnerRefreshCallback.Invoke();
        }
    }

    public void UnactiveSpawners()
    {
        if (onSpawnerUnactiveCallback != null)
        {
            onSpawnerUnactiveCallback.Invoke();
        }
    }
}
