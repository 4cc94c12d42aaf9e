/*
 * Runs a planting spot that takes a seed from the selected hotbar slot, waits for watering, grows
 * the plant and hands out the harvest. Each Interaction call tries, in order, to plant, to water
 * and to harvest, and the shared flags isActive, needWater and canTake decide which step applies.
 * Planting starts a ten-second wait that ends by raising needWater. Watering, with a bucket or
 * through AutoAddWater, starts the Growing countdown, which rescales the model each second and
 * sets canTake at zero. Harvesting gives food, or in tree-pot mode releases the plant's first
 * child, may return up to two seeds, and resets the spot.
 */
using UnityEngine;
using System.Linq;
using System.Collections;

public class FarmInteraction : Interactable
{
    public Transform growPosition;
    public Item emptyBucket;
    public GameObject waterIcon;
    public AudioClip[] splashSounds;
    public AudioClip plantSound;
    /// <summary>
    /// When set, only items tagged TreeSeed can be planted, and a harvest releases the grown
    /// model's first child instead of giving food.
    /// </summary>
    public bool useAsTreePot;
    
    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private Notification notification;
    private AudioSource audioSource;
    private BuildingBase buildingBase;

    private Seed currentSeed;
    private Food currentFood;
    private GameObject currentPlant;
    /// <summary>
    /// Seconds left in the Growing countdown; it stays 0 during the first wait before watering.
    /// </summary>
    private int timeLeft;
    private bool isActive = false;
    private bool showFood = false;
    private bool canTake = false;
    private bool needWater = false;

    void Start()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        notification = Notification.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
        // May be null, which turns the growth boost off in CanUseFarmBoost.
        buildingBase = BaseManager.FindBase(transform.position);
    }

    public override void Interaction()
    {
        base.Interaction();

        // The message only informs; while growing, a seed is set, water is not needed and nothing
        // is ready, so none of the steps below applies.
        if (IsStillGrowing)
        {
            notification.AddNotification(LanguageManager.GetNotification("Still growing", 23),
                                         currentSeed.food.icon);
        }
        AddSeed();
        if (needWater) { AddWater(); }
        if (canTake) {Take();}

        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    private void AddSeed()
    {
        // A seed already in the pot blocks replanting until ClearFarm empties it.
        if(currentSeed != null) {return;}
        if(CheckSeeds())
        {
            Slot slot = GetCurrentSlot;

            // The seed is read before one is taken, because the slot may be left empty afterward.
            currentSeed = slot.inventoryItem.item as Seed;
            AddNotification("-1 ", currentSeed);
            ItemManager.TakeOneFromSlot(slot);
            if(plantSound != null)
            {
                audioSource.PlayOneShot(plantSound, 0.75f);
            }
            ShowParticle();
            GrowStart(currentSeed.prefab);
        }

        // Both refresh callbacks fire even when nothing was planted.
        Inventory.instance.onInventoryChangedCallback?.Invoke();
        PlayerInventoryNavigation.instance.onSlotChangedCallback?.Invoke();
    }

    private void ShowParticle()
    {
        ObjectPooler.instance.Spawn("Poof", growPosition.position + new Vector3(0f, 0.25f, 0f));
    }

    private bool CheckSeeds()
    {
        if(!HasGoodType) {return false;}

        Slot slot = GetCurrentSlot;
        
        if(slot.empty) {return false;}

        bool flag;
        // Tree pots accept only TreeSeed items, and ordinary pots accept any other item that
        // passed the Seed type check.
        if(useAsTreePot)
        {
            flag = slot.inventoryItem.item.tag == "TreeSeed";
        }
        else
        {
            flag = slot.inventoryItem.item.tag != "TreeSeed";
        }

        if(!flag)
        {
            string message = useAsTreePot ? LanguageManager.GetNotification("Tree seeds required", 46) :
                                           LanguageManager.GetNotification("Wrong seed type", 47);
            
            notification.AddNotification(message, notification.Quest);
        }

        return flag;
    }

    private void GrowStart(GameObject item)
    {
        isActive = true;
        showFood = false;
        canTake = false;

        // The seed prefab is shown until ShowFood swaps in the food model past half growth;
        // SetParent with true keeps its world position under the pot.
        currentPlant = Instantiate(item, growPosition.position, RandomRotation());
        currentPlant.transform.SetParent(transform, true);
        
        StartCoroutine(StartGrowing());        
    }

    IEnumerator StartGrowing()
    {
        // This is a fixed ten-second wait before the pot asks for water, and Load restarts it from
        // the beginning.
        yield return new WaitForSeconds(10f);
        waterIcon.SetActive(true);
        needWater = true;
    }

    private void AddWater()
    {
        Slot slotWater = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);

        if(slotWater.empty) { return; } //Если слот пустой - выходим
        
        if(slotWater.inventoryItem.item.tag != "WaterBucket") {return;} //Если вода другая - выходим

        AddNotification("-1 ", slotWater.inventoryItem.item);
        // The full bucket is swapped in place for the empty bucket item.
        slotWater.inventoryItem.item = emptyBucket;
        
        needWater = false;
        waterIcon.SetActive(false);
        StartCoroutine(Growing(currentSeed.growingTime));

        // The int overload of Range excludes the upper bound, so any index from 0 to Length - 1
        // can be picked.
        int rand = Random.Range(0, splashSounds.Length);
        audioSource.PlayOneShot(splashSounds[rand]);

        Inventory.instance.onInventoryChangedCallback?.Invoke();
        PlayerInventoryNavigation.instance.onSlotChangedCallback?.Invoke();
    }

    /// <summary>
    /// Waters without using a bucket. Returns false when the pot is not waiting for water, so the
    /// caller can tell whether anything happened.
    /// </summary>
    public bool AutoAddWater()
    {
        if(!needWater) {return false;}
        needWater = false;
        waterIcon.SetActive(false);
        StartCoroutine(Growing(currentSeed.growingTime));

        return true;
    }

    IEnumerator Growing(int time)
    {
        // A 20 percent cut applies only when the given time equals the seed's full growingTime, so
        // a countdown resumed by Load with less time left is not cut again. For growingTime 50,
        // the boosted countdown is 40 seconds.
        time = CanUseFarmBoost(time) ? (int)(0.8f * time) : time;

        timeLeft = time;
        while (timeLeft > 0)
        {
            yield return new WaitForSeconds(1f);
            timeLeft -= 1;
            // Scale is measured against the unboosted growingTime. For growingTime 50 with the
            // boost, the countdown starts at 40 and the food model appears once timeLeft drops
            // below 25.
            PlantVisualization(currentSeed.growingTime, timeLeft);
        }

        currentFood = currentSeed.food;
        canTake = true;
    }

    private void PlantVisualization(float time, float timeleft)
    {
        // Reads the timeLeft field directly. An int divided by a float gives a float, so with time
        // 50 and timeLeft 20 the scale is 1 - 0.4 = 0.6.
        float scale = 1f - (timeLeft / time);
        
        // Below half growth, the seed model stays as planted.
        if(scale > 0.5f)
        {
            ShowFood(currentSeed.food.prefab, scale);
        }
    }

    private void ShowFood(GameObject item, float scale)
    {
        // After the first swap only the scale changes, so the food model is created once per
        // growth.
        if(showFood)
        {
            currentPlant.transform.localScale = Vector3.one * scale;
            return;
        }

        Destroy(currentPlant);
        currentPlant = Instantiate(item, growPosition.position, RandomRotation());
        currentPlant.transform.SetParent(transform, true);
        currentPlant.transform.localScale = Vector3.one * scale;
        showFood = true;

    }

    private Quaternion RandomRotation()
    {
        float rotx = Random.Range(0, 360);
        Quaternion quater = Quaternion.Euler(new Vector3(0f, rotx, 0f));

        return quater;
    }

    private void GetSeeds()
    {
        Item seed = currentSeed;
        // The int overload gives 0, 1 or 2 seeds, and 0 ends here with nothing returned.
        int amount = Random.Range(0, 3);

        if(amount == 0)
        {
            return;
        }

        int remainder = 0;

        // Either all seeds fit, or remainder tells how many go to the inventory and the rest drop
        // as a bubble at the drop point. For example, with 2 seeds and remainder 1, one is added
        // and one dropped.
        if(ItemManager.CanAddItem(inventory.slotsParent, seed, amount, out remainder))
        {
            string text = "+" + amount + " " + seed.GetName();
            notification.AddNotification(text, seed.icon);
            inventory.AddItemToInventory(seed, amount, 100);
            return;
        }

        if(remainder > 0)
        {
            amount -= remainder;
            string text = "+" + remainder + " " + seed.GetName();
            notification.AddNotification(text, seed.icon);
            inventory.AddItemToInventory(seed, remainder, 100);
        }

        if(amount > 0)
        {
            Vector3 position = Inventory.instance.dropItemPosition.position;
            DropManager.instance.DropBubble(seed, amount, position);
        }
    }

    private void Take()
    {
        if(useAsTreePot)
        {
            TakeTreeLogs();
            return;
        }
        TakeFood();
    }

    private void TakeFood()
    {
        Item item = currentFood;
        int emptySlot = 0;

        // The food goes in only if one unit fits; otherwise the pot keeps its harvest and the
        // full-inventory message is shown.
        if(ItemManager.CanAddItem(inventory.slotsParent, item, 1, out emptySlot))
        {
            inventory.AddItemToInventory(item, 1, 100);
            AddNotification("+1 ", item);
            GetSeeds();
            ClearFarm();
        }
        else
        {
            notification.AddFullInventoryNotification();
        }
    }

    private void TakeTreeLogs()
    {
        if(plantSound != null)
        {
            audioSource.PlayOneShot(plantSound, 0.75f);
        }
        ObjectPooler.instance.Spawn("CircleDustEffect",
                                    transform.position + new Vector3(0f, 1.2f, 0f));

        // The first child is detached and activated so it stays in the scene after ClearFarm
        // destroys the model.
        Transform child = currentPlant.transform.GetChild(0);
        child.parent = null;
        child.gameObject.SetActive(true);

        GetSeeds();
        ClearFarm();
    }

    private void ClearFarm()
    {
        currentSeed = null;
        isActive = false;
        showFood = false;
        canTake = false;
        Destroy(currentPlant);
    }

    public FarmData Save()
    {
        FarmData data = new FarmData();
        // The sibling index identifies this pot, so loading relies on the same hierarchy order.
        data.indexID = transform.GetSiblingIndex();
        data.isActive = isActive;
        data.timeLeft = timeLeft;
        data.canTake = canTake;
        data.needWater = needWater;

        // seedID is written only when a seed is set; otherwise it keeps FarmData's default.
        if(currentSeed != null) {data.seedID = currentSeed.id;}

        return data;
    }

    public void Load(FarmData data)
    {
        // Saves marked inactive are skipped, leaving the pot empty.
        if(!data.isActive) {return;}

        isActive = data.isActive;
        timeLeft = data.timeLeft;
        canTake = data.canTake;
        needWater = data.needWater;
        
        // The seed is looked up by id among all known items, and the cast gives a Seed only when
        // that item is one.
        currentSeed = SaveSystem.instance.allItems.
                    FirstOrDefault(x => x.id == data.seedID) as Seed;
        currentFood = currentSeed.food;

        // The branches restore the saved stage: ready to harvest, waiting for water, still in the
        // first wait (timeLeft 0), or mid-growth.
        if(canTake)
        {
            ShowFood(currentFood.prefab, 1f);
            return;
        }

        if(needWater)
        {
            currentPlant = Instantiate(currentSeed.prefab, growPosition.position, RandomRotation());
            currentPlant.transform.SetParent(transform, true);

            waterIcon.SetActive(true);
            return;
        }

        if(timeLeft == 0)
        {
            GrowStart(currentSeed.prefab);
            return;
        }

        currentPlant = Instantiate(currentSeed.prefab, growPosition.position, RandomRotation());
        currentPlant.transform.SetParent(transform, true);
        // The seed model shows until the first tick, when PlantVisualization may swap in the food
        // model if more than half is done.
        StartCoroutine(Growing(timeLeft));
    }

    public void GrowNow()
    {
        // Does nothing on an empty pot or on one already ready to harvest.
        if(!isActive || canTake) {return;}

        // Stopping every coroutine ends both the watering wait and the countdown, so neither can
        // change the flags afterward.
        StopAllCoroutines();

        needWater = false;
        canTake = true;
        timeLeft = 0;
        
        waterIcon.SetActive(false);

        if(currentPlant != null)
        {
            Destroy(currentPlant);
        }

        // Reset so ShowFood creates a fresh food model at full scale instead of only rescaling the
        // destroyed one.
        showFood = false;
        currentFood = currentSeed.food;
        ShowFood(currentFood.prefab, 1f);
    }

    private void AddNotification(string text, Item item)
    {
        notification.AddNotification(text + item.GetName(), item.icon);
    }

    private bool HasGoodType
    {
        get
        {
            return ItemManager.CheckItemType(inventoryBar.selectedSlotID, typeof(Seed));
        }
    }

    private bool IsStillGrowing
    {
        get
        {
            // True only between watering and harvest readiness.
            return isActive && !needWater && currentSeed != null && !canTake;
        }
    }

    private bool CanUseFarmBoost(int time)
    {
        return buildingBase != null && buildingBase.HasFarmingBoost && time == currentSeed.growingTime;
    }

    private Slot GetCurrentSlot
    {
        get
        {
            return ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);
        }
    }
}
