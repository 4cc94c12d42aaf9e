/*
 * Scatters a random number of pooled pickup objects around this object's position as soon as it
 * starts, then destroys itself. Each pickup carries one randomly chosen item from lootItems. Drop
 * positions follow a spiral whose radius grows from the center out to 2 units. With an empty
 * lootItems list, the object is destroyed without dropping anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyLootGenerator : MonoBehaviour
{
    [SerializeField]
    List<Item> lootItems = new List<Item>();
    [SerializeField]
    private int minLootAmount;
    [SerializeField]
    private int maxLootAmount = 5;

    private int GetRandomIndex
    {
        get { return Random.Range(0, lootItems.Count); }
    }

    void Start()
    {
        DropLoot();
    }

    private void DropLoot()
    {
        if (lootItems.Count == 0) 
        {
            Destroy(gameObject);
            return;
        }

        // Random.Range with ints excludes its upper bound, so the +1 makes maxLootAmount
        // inclusive; with the defaults this gives 0 to 5 drops, and 0 skips the loop.
        int dropAmount = Random.Range(minLootAmount, maxLootAmount + 1);

        for (int i = 0; i < dropAmount; i++)
        {
            // The radius is 2·sqrt(i/(n-1)), so the first drop sits at the center and the last
            // sits 2 units out. For example, n = 5 and i = 1 gives 1. When n = 1 this is 0/0,
            // which is NaN, and the checks below move that single drop to the center.
            float radius = Mathf.Pow(i / (dropAmount - 1f), 0.5f) * 2f;
            float theta = i * 3.883216f;

            float x = radius * Mathf.Cos(theta);
            float z = radius * Mathf.Sin(theta);

            if (float.IsNaN(x))
            {
                x = 0;
            }
            if (float.IsNaN(z))
            {
                z = 0;
            }

            Vector3 dropPosition = new Vector3(x, 0, z) + transform.position;

            Item item = lootItems[GetRandomIndex];

            // The pooled object is spawned at the origin and kept inactive while it is moved and
            // given its item. It is activated only at the end of this iteration.
            GameObject gO = ObjectPooler.instance.SpawnPermanent("DropCrafting", Vector3.zero, Quaternion.identity);

            gO.SetActive(false);
            gO.transform.position = dropPosition;

            // TakeItem must sit on the first child, and the SpriteRenderer two levels below it; a
            // missing component throws here. Without an item sprite, the prefab's existing sprite
            // is kept.
            TakeItem takeItem = gO.transform.GetChild(0).GetComponent<TakeItem>();

            takeItem.itemPackage.item = item;
            takeItem.itemPackage.amount = 1;
            takeItem.itemPackage.damaged = 100;

            if (item.sprite != null)
            {
                takeItem.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = item.sprite;
            }

            gO.SetActive(true);
        }

        Destroy(gameObject);
    }
}
