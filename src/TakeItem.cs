/*
 * Pickup holding an ItemPackage with an item, an amount and a damaged flag. Interaction, or
 * AutoInteraction for automatic pickups, moves as much of the amount as fits into the player
 * inventory and leaves the rest in the package. It posts a "+N" or "Full Inventory" notification
 * and plays a sound. The object is destroyed only when the amount reaches zero, after updating
 * collection stats and, unless it is tagged AutoPickUp, recording its position. On AutoPickUp
 * objects, a child TextMeshPro shows the remaining amount.
 */
using TMPro;
using UnityEngine;

public class TakeItem : Interactable, IName, ISave
{
    [Header("Take Item Options")]
    public bool getItemName;
    public bool isPlayerPackage;
    public ItemPackage itemPackage;

    [Header("Take Item Options")]
    public AudioClip pickUpSound;

    private AudioSource audioSource;
    private Inventory playerInventory;

    private void Start()
    {
        playerInventory = Inventory.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        AmountBubbleUpdate();
    }

    public override void Interaction()
    {
        base.Interaction();

        AddItem(false);
    }

    /// <summary>
    /// autoPickUp changes only the notifications. A manual pickup that fits nothing still reports a
    /// full inventory, while an automatic one stays silent.
    /// </summary>
    private void AddItem(bool autoPickUp)
    {
        // A package without an item just ends the interaction, and DestroyTaken then removes the
        // object only if the amount is already zero or less.
        if (itemPackage.item == null)
        {
            EndInteraction();
            return;
        }

        int remainder = 0;

        // When everything fits, the whole amount is added and remainder is unused. Otherwise
        // remainder is treated as the count to add. For example, with amount 5 and remainder 3, 3
        // are added and 2 stay in the package, so the object remains.
        if (ItemManager.CanAddItem(playerInventory.slotsParent, itemPackage.item, itemPackage.amount, out remainder))
        {
            // normal add;
            if (itemPackage.amount > 0)
            {
                AddNotification(itemPackage.amount);
            }
            playerInventory.AddItemToInventory(itemPackage.item, itemPackage.amount, itemPackage.damaged);

            // Zeroing the amount is what lets DestroyTaken remove the object.
            itemPackage.amount = 0;

            if (pickUpSound != null)
            {
                audioSource.PlayOneShot(pickUpSound);
            }

            EndInteraction();
        }
        else
        {
            if (!autoPickUp || remainder > 0)
            {
                AddNotification(remainder);
            }
            playerInventory.AddItemToInventory(itemPackage.item, remainder, itemPackage.damaged);

            itemPackage.amount -= remainder;

            if (pickUpSound != null && remainder > 0)
            {
                audioSource.PlayOneShot(pickUpSound);
            }
            EndInteraction();
        }
    }

    void DestroyTaken()
    {
        // A partly taken package keeps the object in the scene with its reduced amount, and the
        // bubble has already been updated to that amount.
        if (itemPackage.amount > 0)
        {
            return;
        }

        AddToStats();
        Save();
        Destroy(gameObject);
    }

    public override void EndInteraction()
    {
        base.EndInteraction();

        AmountBubbleUpdate();

        DestroyTaken();
    }

    public override string GetName()
    {
        if (getItemName)
        {
            // The count suffix appears only above one unit, so 3 gives "name (3)" while 1 gives
            // just the name.
            int amount = itemPackage.amount;
            string am = " (" + amount + ")";

            if (amount > 1)
            {
                return itemPackage.item.GetName() + am;
            }
            else
            {
                return itemPackage.item.GetName();
            }
        }

        return interactableItem.GetName();
    }

    void AddNotification(int amount)
    {
        Message message = new Message();

        // An amount of zero means nothing fit, so the message reports a full inventory with the
        // quest icon instead of "+0".
        if (amount == 0)
        {
            message.text = LanguageManager.GetNotification("Full Inventory",3);
            message.icon = Notification.instance.Quest;
            Notification.instance.messages.Add(message);
            return;
        }

        message.text = "+" + amount.ToString() + " " + itemPackage.item.GetName();
        message.icon = itemPackage.item.icon;
        Notification.instance.messages.Add(message);
    }

    private void AddToStats()
    {
        // Packages flagged isPlayerPackage never count toward collection stats.
        if (itemPackage == null || isPlayerPackage)
        {
            return;
        }

        AchievementsStats instance = AchievementsStats.instance;

        // Only the listed ids raise a counter, three different ids all raise the herb count, and
        // any other id is ignored.
        switch (itemPackage.item.id)
        {
            case 101:
                instance.CollectedScrap++;
                break;
            case 110:
                instance.CollectedElectroscrap++;
                break;
            case 206:
                instance.CollectedMushrooms++;
                break;
            case 126:
                instance.CollectedHerbs++;
                break;
            case 127:
                instance.CollectedHerbs++;
                break;
            case 128:
                instance.CollectedHerbs++;
                break;
        }
    }

    public void AutoInteraction()
    {
        AddItem(true);
    }

    private void AmountBubbleUpdate()
    {
        if (!gameObject.CompareTag("AutoPickUp"))
        {
            return;
        }

        TextMeshPro textMesh = GetComponentInChildren<TextMeshPro>();
        if (textMesh == null)
        {
            return;
        }

        textMesh.text = itemPackage.amount.ToString();
        // The bubble is hidden at one unit or fewer, so only stacks show a count.
        textMesh.enabled = itemPackage.amount > 1;
    }


    public void Save()
    {
        // AutoPickUp objects are left out of the destroyed-positions list, unlike the other
        // pickups in this set.
        if (!gameObject.CompareTag("AutoPickUp"))
        {
            SaveSystem.instance.destroyedItems.Add(transform.position);
        }
    }

    public void Load()
    {
        Destroy(gameObject);
    }
}
