using UnityEngine;

/// <summary>
/// Drops the player's items that do not fit as pickups from the ObjectPooler: packages
/// ("DropCrafting") and auto-pickup bubbles ("DropBubble").
/// </summary>
public class DropManager : MonoBehaviour
{
    public static DropManager instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns the pickup's own package, so the caller can add to it later.
    /// </summary>
    public ItemPackage DropPackage(Item item, int amount, Vector3 position)
    {
        return Drop("DropCrafting", item, amount, position).itemPackage;
    }

    public void DropBubble(Item item, int amount, Vector3 position)
    {
        Drop("DropBubble", item, amount, position);
    }

    private TakeItem Drop(string tag, Item item, int amount, Vector3 position)
    {
        GameObject drop = ObjectPooler.instance.SpawnPermanent(tag, position, Quaternion.identity);
        // Kept inactive while the package is set, so the pickup is enabled with its item in place.
        drop.SetActive(false);

        TakeItem takeItem = drop.transform.GetChild(0).GetComponent<TakeItem>();
        takeItem.itemPackage.item = item;
        takeItem.itemPackage.amount = amount;
        takeItem.itemPackage.damaged = 100;
        takeItem.isPlayerPackage = true;

        if (item.sprite != null)
        {
            takeItem.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = item.sprite;
        }

        drop.SetActive(true);
        return takeItem;
    }
}
