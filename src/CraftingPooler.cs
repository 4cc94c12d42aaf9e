/*
 * Loads every CraftingItem asset from the Resources folder "CraftingItems" at Start. For each item
 * it creates `size` inactive copies of the prefab, queued under the item id, plus one inactive
 * preview object per id. SpawnItem takes a queued copy, or makes a new one when that id's queue is
 * empty, then places and activates it. Spawned objects are not put back in the queue. SpawnPreview
 * reuses the one preview per id. Both spawn methods need Start to have run, because Start creates
 * the dictionaries.
 */
using Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CraftingPooler : MonoBehaviour
{
    private CraftingItem[] craftingItems;
    public int size;

    public Dictionary<int, Queue<GameObject>> itemDictionary;

    public Dictionary<int, GameObject> previewDictionary;
    public static CraftingPooler instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        craftingItems = Resources.LoadAll("CraftingItems", typeof(CraftingItem)).Cast<CraftingItem>().ToArray();

        AddCraftingItems();
        AddPreviewItems();
    }

    /// <summary>
    /// Zapełnienie slownika przedmiotami o okreslonym ID
    /// </summary>
    private void AddCraftingItems()
    {
        itemDictionary = new Dictionary<int, Queue<GameObject>>();

        //Wpisuje przedmioty do slowika
        foreach (CraftingItem craftingItem in craftingItems)
        {
            Queue<GameObject> gameObjectQueue = new Queue<GameObject>();

            //Tworzy okreslona liczbe instancji przedmiotu
            for (int i=0; i<size; i++)
            {
                var obj = Instantiate(craftingItem.prefab);
                obj.SetActive(false);
                gameObjectQueue.Enqueue(obj);
                obj.transform.SetParent(this.transform);
            }

            // Dictionary.Add throws on a repeated key, so every CraftingItem id must be unique.
            itemDictionary.Add(craftingItem.id, gameObjectQueue);
        }
    }

    private void AddPreviewItems()
    {
        previewDictionary = new Dictionary<int, GameObject>();

        foreach (CraftingItem craftingItem in craftingItems)
        {   
                var obj = Instantiate(craftingItem.preview);
                obj.SetActive(false);
                obj.transform.SetParent(this.transform);
            
            previewDictionary.Add(craftingItem.id, obj);
        }
    }

    public GameObject SpawnPreview(int id, Vector3 position)
    {
        if (!previewDictionary.ContainsKey(id))
        {
            Debug.Log("Wrong pool id!");

            return null;
        }

        // The same object comes back on every call, so a second SpawnPreview for an id just moves
        // the existing preview.
        var previewItem = previewDictionary[id];

        previewItem.transform.position = position;

        previewItem.SetActive(true);

        return previewItem;
    }

    public GameObject SpawnItem(int id, Vector3 position, Quaternion rotation)
    {
        if (!itemDictionary.ContainsKey(id))
        {
            Debug.Log("Wrong pool id!");
            return null;
        }

        GameObject objToSpawn = null;

        // Once the queue is used up, a new instance is built from FindPrefabWithID and parented
        // under the pooler like the pre-made copies.
        if(itemDictionary[id].Count == 0)
        {
            objToSpawn = Instantiate(FindPrefabWithID(id));

            objToSpawn.SetActive(false);

            objToSpawn.transform.SetParent(this.transform);
            
        }
        else
        {
            // Nothing here re-enqueues the object, so each spawn shrinks this id's queue by one.
            objToSpawn = itemDictionary[id].Dequeue();
        }

        objToSpawn.transform.position = position;
        objToSpawn.transform.rotation = rotation;
        objToSpawn.SetActive(true);

        return objToSpawn;

    }

    /// <summary>
    /// Linear search over the loaded items; returns the first matching prefab, or null when no id
    /// matches.
    /// </summary>
    public GameObject FindPrefabWithID(int id)
    {
        foreach (CraftingItem craftingItem in craftingItems)
        {
            if(craftingItem.id == id)
            {
                return craftingItem.prefab;
            }
        }

        return null;
    }

}
