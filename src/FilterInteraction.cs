/*
 * Drives a repair point that needs set amounts of particular items before it turns on. The point
 * must first be marked repairable through canRepair, then researched by holding the left mouse
 * button for researchTime seconds. After that, each interaction feeds items from the selected slot
 * into the first matching requirement that is still short. When every requirement is met, the
 * oxygen level rises by one, the quest step is marked done, spawners refresh and the point becomes
 * active. The property setters keep the mark, particles and repair UI in step with the state, and
 * Save and Load carry that state with each requirement's progress.
 */
using System.Collections;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class FilterInteraction : Interactable, IShow
{
    public int id;
    public AudioClip addSound;
    public AudioClip notifSound;
    public GameObject mark;
    public GameObject particles;
    /// <summary>
    /// Seconds the left mouse button must be held to finish research.
    /// </summary>
    public float researchTime = 0.9f;
    public List<FilterRequired> requiredItems = new List<FilterRequired>();

    private bool _canShowItems = false;
    private bool _canRepair = false;
    private bool _isActive = false;

    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private Notification notification;
    private AudioSource audioSource;

    public bool canShowItems
    {
        get
        {
            return _canShowItems;
        }
        // Every assignment refreshes the repair quest UI, including the one made in Load.
        set
        {
            _canShowItems = value;
            RepairQuestManagerUI.instance.Refresh();
        }
    }

    public bool canRepair
    {
        get
        {
            return _canRepair;
        }
        // Setting true shows the mark; setting false leaves the mark as it is.
        set
        {
            _canRepair = value;
            if(_canRepair)
            {
                mark.SetActive(true);
            }
        }
    }

    public bool isActive
    {
        get
        {
            return _isActive;
        }
        // The particles follow the flag, and becoming active also hides the mark.
        set
        {
            _isActive = value;
            particles.SetActive(_isActive);
            if(_isActive)
            {
                mark.SetActive(false);
            }
        }
    }

    void Start()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        notification = Notification.instance;
        audioSource = GetComponent<AudioSource>();
        
        // Goes through the setter so the particles start switched off.
        isActive = false;
    }

    public override void Interaction()
    {
        base.Interaction();
        // Points already repaired, or not yet repairable, only show a one-time message.
        if(isActive || !canRepair)
        {
            string text = LanguageManager.GetNotification("Nothing interesting...", 38);
            PlayerNotification.instance.AddMessageOnce(text);
            EndInteraction();
            return;
        }

        if(!canShowItems)
        {
            // EndInteraction is left to the coroutine, which calls it on finish or cancel.
            DoResearch();
        }

        else
        {
            Add();
            EndInteraction();
        }
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    private void DoResearch()
    {
        StartCoroutine(ResearchCoroutine(researchTime));
    }

    IEnumerator ResearchCoroutine(float time)
    {
        var circle = CircleWait.instance;
        circle.Show(transform);

        float elapsedTime = 0f;
        while (elapsedTime < time)
        {
            // SmoothStep eases the fill from 0 to 1; with time 0.9 and 0.45 seconds elapsed, the
            // fill is 0.5.
            float fillValue = Mathf.SmoothStep(0f, 1f, elapsedTime / time);
            circle.circleBar.fillAmount = fillValue;

            elapsedTime += Time.deltaTime;

            // Releasing the left button cancels research, and since progress is not kept, the next
            // attempt starts over.
            if(!Input.GetMouseButton(0))
            {
                circle.circleUI.gameObject.SetActive(false);
                EndInteraction();
                yield break;
            }

            // Runs one step per frame, with Time.deltaTime adding that frame's duration.
            yield return new WaitForEndOfFrame();
        }
        circle.circleUI.gameObject.SetActive(false);        
        canShowItems = true;
        audioSource.PlayOneShot(notifSound);
        EndInteraction();
    }

    private void Add()
    {
        int index = inventoryBar.selectedSlotID;
        Slot slot = ItemManager.GetInventorySlotFromID(index);
        if(slot.empty)
        {
            string text = LanguageManager.GetNotification("Select Item", 37);
            notification.AddNotification(text, notification.Cancel);
            return;
        }

        
        Item item = slot.inventoryItem.item;
        int amount = 0;

        // CanAdd sets amount to what the matching requirement still lacks, or shows a Wrong Item
        // message and stops here.
        if(!CanAdd(item, ref amount)) { return; }

        AddItem(amount, slot);

        if(Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }
        if(PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }
        

        CheckIsReady();
    }


    private bool CanAdd(Item item, ref int amount)
    {
        foreach (FilterRequired filterItem in requiredItems)
        {
            if(filterItem.item.id == item.id)
            {
                // A requirement already met is skipped, so the item counts as wrong unless another
                // entry for it needs more. For required 5 and current 2, amount is 3.
                if(filterItem.currentAmount < filterItem.requiredAmount)
                {
                    amount = filterItem.requiredAmount - filterItem.currentAmount;
                    return true;
                }
            }
        }
        
        string text = LanguageManager.GetNotification("Wrong Item", 36);
        notification.AddNotification(text, notification.Cancel);

        return false;
    }

    private void AddItem(int amount, Slot slot)
    {
        Item item = slot.inventoryItem.item;

        int removed = 0;

        foreach (FilterRequired filterItem in requiredItems)
        {
            // The same entry CanAdd chose: the first for the item that still needs items.
            if(filterItem.item.id == item.id && filterItem.currentAmount < filterItem.requiredAmount)
            {
                // Progress grows by removed, the count this call reports, not by amount.
                ItemManager.TakeAmountFromSlot(slot, amount, out removed);
                filterItem.currentAmount += removed;
                OxygenFilter.instance.RefreshMenu(this);
                var position = transform.position;
                position.y += 2.74f;
                ObjectPooler.instance.Spawn("Gears", position);
                audioSource.PlayOneShot(addSound);
                break;
            }
        }
    }

    private void CheckIsReady()
    {
        RepairQuestManagerUI.instance.Refresh();
        foreach (FilterRequired filterItem in requiredItems)
        {
            // Every entry needs exact equality, and an empty requirement list counts as complete.
            if(filterItem.currentAmount != filterItem.requiredAmount) {return;}
        }

        Oxygen.instance.currentLevel += 1;
        QuestCheck.SetSubquestDone();
        SpawnerManager.instance.RefreshSpawners();
        isActive = true;
    }

    public void ShowWindow()
    {
        // The item window opens only while the point is repairable, not yet active and already
        // researched.
        if(!canRepair || isActive || !canShowItems) { return; }
        
        OxygenFilter.instance.ShowMenu(this);
    }

    public void HideWindow()
    {
        OxygenFilter.instance.HideMenu();
    }

    //Save-Load
    private List<FilterRequiredData> GetRequiredsItems()
    {
        List<FilterRequiredData> datas = new List<FilterRequiredData>();
        foreach (FilterRequired filterItem in requiredItems)
        {
            FilterRequiredData filterData = new FilterRequiredData();
            filterData.currentAmount = filterItem.currentAmount;
            filterData.requiredAmount = filterItem.requiredAmount;
            filterData.itemID = filterItem.item.id;
            datas.Add(filterData);
        }

        return datas;
    }

    private void SetRequiredsItems(List<FilterRequiredData> data)
    {
        // A copy is consumed, so the caller's list is left unchanged.
        List<FilterRequiredData> unused = new List<FilterRequiredData>(data);
        foreach (FilterRequired filterItem in requiredItems)
        {
            // Matches saved progress by item id, each saved entry once, so an item listed twice
            // gets both its amounts; entries without saved data keep their current amounts.
            FilterRequiredData temp = unused.FirstOrDefault(x => x.itemID == filterItem.item.id);
            if(temp != null)
            {
                unused.Remove(temp);
                filterItem.currentAmount = temp.currentAmount;
            }
        }
    }

    public FilterData Save()
    {
        FilterData data = new FilterData()
        {
            id = id,
            canRapair = canRepair,
            canShowItems = canShowItems,
            isActive = isActive,
            requiredItems = GetRequiredsItems()
        };

        return data;
    }

    public void Load(FilterData data)
    {
        // A missing save leaves the point in its scene state.
        if(data == null) {return;}

        // Assigning through the setters also updates the mark, particles and UI.
        canRepair = data.canRapair;
        canShowItems = data.canShowItems;
        isActive = data.isActive;
        // Progress is restored only for a repairable point that is not yet active.
        if(!isActive && canRepair)
        {
            SetRequiredsItems(data.requiredItems);
        }
        
    }

    void OnEnable()
    {
        // Registers with the save container each time it is enabled; removal happens only on
        // destroy.
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    void OnDestroy()
    {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }

}

/// <summary>
/// Serializable so requirement lists can be set in the inspector; currentAmount is progress toward
/// requiredAmount of item.
/// </summary>
[System.Serializable]
public class FilterRequired
{
    public int currentAmount;
    public int requiredAmount;
    public Item item;
}
