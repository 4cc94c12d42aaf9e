/*
 * Runs a powered smelter that takes one ore from the selected slot, melts it for twenty seconds
 * and then holds the ore's ready item until the player collects it. Interaction starts a melt only
 * when the smelter is idle, empty and powered; otherwise it collects a waiting item. Finishing a
 * melt clears the power flag on the EnergyUser, so each ore needs fresh energy. GetEnergy shows
 * the bolt icon while power is missing and nothing waits. Save keeps the flags and ore id, and
 * Load shows a finished item again or restarts the melt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class FurnaceInteraction : Interactable, IEnergyUser
{
    public GameObject boltIcon;
    public GameObject readyIcon;
    public ParticleSystem smokeEffect;

    private bool isWorking = false;
    private bool canTake = false;

    private Ore currentOre;
    private Item readyItem;

    private PlayerInventoryNavigation inventoryBar;
    private EnergyUser energy;
    private Inventory inventory;
    private Animator animator;
    private Notification notification;

    void Start()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        energy = GetComponent<EnergyUser>();
        animator = GetComponent<Animator>();
        notification = Notification.instance;
    }

    public override void Interaction()
    {
        base.Interaction();

        // Starting a melt sets isWorking before the coroutine's first wait, so the take step below
        // does not run in the same call.
        if(!isWorking && !canTake && energy.hasEnergy)
        {
            AddOre();
        }

        if(canTake)
        {
            TakeReadyItem();
        }

        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    private void AddOre()
    {
        int index = inventoryBar.selectedSlotID;

        // The type check and the slot lookup use the same selected index, so the ore read below is
        // the one that was checked.
        bool hasOre = ItemManager.CheckItemType(index, typeof(Ore));
        Slot slot = ItemManager.GetInventorySlotFromID(index);

        if(hasOre)
        {
            currentOre = slot.inventoryItem.item as Ore;
            ItemManager.TakeOneFromSlot(slot);
            string text = "-1 " + currentOre.GetName();
            notification.AddNotification(text, currentOre.icon);
            readyItem = currentOre.readyItem;
            // The duration is fixed, and Load restarts with the same value.
            StartCoroutine(MeltCoroutine(20f));
        }
        else
        {
            string text = slot.empty ? LanguageManager.GetNotification("Select Item", 37)
                                     : LanguageManager.GetNotification("Wrong Item", 36);
                                     
            notification.AddNotification(text, notification.Cancel);
        }
        
        if(Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }
        if(PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }
        
    }

    IEnumerator MeltCoroutine(float time)
    {
        Vector3 pos = transform.position + new Vector3(0f, 1.75f, 0f);
        // The timer bar gets the same duration and is parented to the furnace, so it counts down
        // with the melt.
        var bar = ObjectPooler.instance.SpawnPermanent("TimerBar", pos, Quaternion.identity);
        bar.GetComponent<TimerBar>().time = time;
        bar.transform.SetParent(transform);

        isWorking = true;
        smokeEffect.Play();
        SetAnimator();

        yield return new WaitForSeconds(time);
        isWorking = false;
        smokeEffect.Stop();
        canTake = true;
        SetAnimator();
        readyIcon.GetComponent<SpriteRenderer>().sprite = currentOre.readyItemIcon;
        readyIcon.SetActive(true);
        // Power is spent per melt, so the next ore needs hasEnergy set again.
        energy.hasEnergy = false;
    }

    private void TakeReadyItem()
    {
        Item item = readyItem;
        int emptySlot = 0;

        // If one unit does not fit, nothing happens and the item stays ready; no message is shown.
        if(ItemManager.CanAddItem(inventory.slotsParent, item, 1, out emptySlot))
        {
            string text = "+1 " + item.GetName();
            notification.AddNotification(text, item.icon);
            UnlockAchievement(item);
            
            inventory.AddItemToInventory(item, 1, 100);
            EndInteraction();
            canTake = false;
            readyIcon.SetActive(false);
        }
    }

    void IEnergyUser.GetEnergy(EnergyUser energy)
    {
        // The bolt shows only when the furnace is unpowered and no finished item waits.
        if(!energy.hasEnergy && !canTake)
        {
            boltIcon.SetActive(true);
        }
        else
        {
            boltIcon.SetActive(false);
        }
        SetAnimator();
    }

    private void SetAnimator()
    {
        // The Animator is fetched on each call, so this does not depend on Start having run.
        animator = GetComponent<Animator>();
        // Open is false while melting and true otherwise.
        if(isWorking) {
            animator.SetBool("Open", false);
            return;
        }
        animator.SetBool("Open", true);
    }

    private void UnlockAchievement(Item item)
    {
        if(item == null) { return; }

        // Only these three item ids unlock an achievement; any other id unlocks nothing.
        switch(item.id)
        {
            case 105: AchievementSystem.UnlockAchievement(Achievement.ACH_SMELTER); break;
            case 134: AchievementSystem.UnlockAchievement(Achievement.ACH_MYTHRIL_SMELTER); break;
            case 135: AchievementSystem.UnlockAchievement(Achievement.ACH_METEORITE_SMELTER); break;
        }
    }

    //Save-Load
    public FurnaceData Save()
    {
        FurnaceData furnaceData = new FurnaceData();

        // The sibling index identifies this furnace when loading.
        furnaceData.indexID = transform.GetSiblingIndex();
        furnaceData.isWorking = isWorking;
        furnaceData.canTake = canTake;
        if(currentOre != null) {furnaceData.oreID = currentOre.id;}

        return furnaceData;
    }

    public void Load(FurnaceData data)
    {
        isWorking = data.isWorking;
        canTake = data.canTake;

        // An idle, empty furnace needs nothing restored.
        if(!isWorking && !canTake) {return;}

        currentOre = SaveSystem.instance.allItems.
                    FirstOrDefault(x => x.id == data.oreID) as Ore;
        readyItem = currentOre.readyItem;

        if(canTake)
        {
            isWorking = false;
            SetAnimator();
            readyIcon.GetComponent<SpriteRenderer>().sprite = currentOre.readyItemIcon;
            readyIcon.SetActive(true);
        }
        // An unfinished melt restarts from the full twenty seconds, since the elapsed time is not
        // saved.
        if(isWorking)
        {
            StartCoroutine(MeltCoroutine(20f));
        }
    }
}
