/*
 * At Start, builds one queue of inactive pre-instantiated objects for each configured Pool, keyed
 * by its tag. Both Spawn overloads cycle through the queue: the front object is moved, activated
 * and put back at the end. Once every copy is out, the oldest one is reused. SpawnPermanent
 * removes the object from its queue instead, and instantiates a new one when the queue is empty,
 * so those objects never return to the cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
    [System.Serializable]
    public class Pool
    {
        public string tag;
        public GameObject prefab;
        public int size;
    }

    public List<Pool> pools;
    public Dictionary<string, Queue<GameObject>> poolDictionary;

    public static ObjectPooler instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        poolDictionary = new Dictionary<string, Queue<GameObject>>();

        foreach(Pool pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();

            for(int i=0; i < pool.size; i++)
            {
                GameObject obj = Instantiate(pool.prefab);
                obj.SetActive(false);

                objectPool.Enqueue(obj);

                obj.transform.SetParent(this.transform);
            }

            // Add throws if two pools share a tag, so tags must be unique.
            poolDictionary.Add(pool.tag, objectPool);
        }

    }

    public GameObject Spawn (string tag, Vector3 position, Quaternion rotation)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.Log("Wrong pool tag!");
            return null;
        }
        
        GameObject objToSpawn = poolDictionary[tag].Dequeue();

        objToSpawn.transform.position = position;
        objToSpawn.transform.rotation = rotation;

        objToSpawn.SetActive(true);

        // Putting the object back at the end makes the pool circular; with size 3, the fourth
        // Spawn returns the first object again at its new position.
        poolDictionary[tag].Enqueue(objToSpawn);


        return objToSpawn;

    }    

    public GameObject Spawn (string tag, Vector3 position)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.Log("Wrong pool tag!");
            return null;
        }
        
        GameObject objToSpawn = poolDictionary[tag].Dequeue();

        // This overload leaves the object's previous rotation as it was.
        objToSpawn.transform.position = position;

        objToSpawn.SetActive(true);

        poolDictionary[tag].Enqueue(objToSpawn);


        return objToSpawn;

    }    

    public GameObject SpawnPermanent (string tag, Vector3 position, Quaternion rotation)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.Log("Wrong pool tag!");
            return null;
        }

        GameObject objToSpawn = null;

        if(poolDictionary[tag].Count == 0)
        {
            // A new instance is parented under the pooler like the pre-made copies and is
            // activated a few lines below.
            objToSpawn = Instantiate(FindPrefabWithTag(tag));
            objToSpawn.transform.SetParent(this.transform);
            
        }
        else
        {
            objToSpawn = poolDictionary[tag].Dequeue();
        }

        objToSpawn.transform.position = position;
        objToSpawn.transform.rotation = rotation;
        objToSpawn.SetActive(true);

        return objToSpawn;

    }   
    
    /// <summary>
    /// Returns the first pool whose tag matches, or null when none does.
    /// </summary>
    public GameObject FindPrefabWithTag(string tag)
    {
        foreach(Pool pool in pools)
        {
            if(pool.tag == tag)
            {
                return pool.prefab;
            }
        }

        return null;
    }
}
