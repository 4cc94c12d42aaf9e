/*
 * Applies a deserialized save to the running scene, with one static method for each section of the
 * container. Player, time and inventory data go straight onto singleton instances. World objects
 * are found in the scene by a stable id, by child index or by world position, and each receives
 * its saved record through its own Load method. Scene objects with no saved record mostly keep
 * their state, and saved records with no matching object are skipped. Built items are rebuilt
 * before the machines inside them are restored, because those machines are reached by child index
 * under the rebuilt parent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LoadManager
{
	public static void SetGameplaySettings(SaveInfoData data)
	{
		GameplayManager.currentDifficultyLevel = data.difficultyLevel;
		GameplayManager.playerName = data.playerName;
		GameplayManager.isLocked = data.isLocked;
	}
	public static void SetPlayerData(PlayerData data)
	{
		PlayerStats stats = PlayerStats.instance;
		PlayerSkills skills = PlayerSkills.instance;
		CharacterController controller = skills.GetComponent<CharacterController>();

		stats.currentHealth = data.health;
		stats.currentHunger = data.hunger;
		stats.currentOxygen = data.oxygen;

		skills.LoadSkills(data.technologyPoints, data.alchemyPoints, data.blacksmithingPoints, data.managementPoints);

		// The CharacterController is disabled around the move because while it is enabled it can
		// override a direct transform change and leave the player at the old position.
		controller.enabled = false;
		stats.transform.position = data.position;
		stats.transform.rotation = data.rotation;
		controller.enabled = true;

		ThirdPersonCamera.instance.GetComponent<Camera>().transform.position = data.cameraPosition;
		ThirdPersonCamera.instance.SetRotation(data.cameraAngle);

		PlayerInventoryNavigation.instance.selectedSlotID = data.currentSlot;

		MapZoom.instance.isExtraMarkerActive = data.hasExtraMarker;
		MapZoom.instance.currentExtraMarkerPosition = data.extraMarkerPosition;
		AutoRunButton.instance.LoadButton(data.constantRun);
	}
	public static void LoadInventory(System.Collections.Generic.List<InventoryItemData> inventory)
	{
		// A saved itemID with no matching Item in Resources is skipped.
		var itemsInResources = Resources.LoadAll("", typeof(Item)).Cast<Item>().ToArray();

		// The list is cleared first, so the loaded inventory replaces the current one instead of
		// merging with it.
		Inventory.instance.items.Clear();

		foreach (InventoryItemData item in inventory)
		{
			// Each saved entry scans the resource array twice, once with Any and once with First;
			// if two resources share an id, the first one found wins.
			if (!itemsInResources.Any(x => x.id == item.itemID)) continue;
			InventoryItem inventoryItem = new InventoryItem(itemsInResources.First(x => x.id == item.itemID), item.amount, item.slotID, item.damaged);
			Inventory.instance.items.Add(inventoryItem);
		}

		// Both callbacks fire once, after the whole list is rebuilt, so listeners see only the
		// final state.
		if (Inventory.instance.onInventoryChangedCallback != null)
			Inventory.instance.onInventoryChangedCallback.Invoke();

		if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
			PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
	}
	public static void LoadArmorInventory(System.Collections.Generic.List<InventoryItemData> inventory)
	{
		// Only items under the Armor folder of Resources are candidates, so an armor id stored
		// anywhere else is skipped.
		var itemsInResources = Resources.LoadAll("Armor", typeof(Item)).Cast<Item>().ToArray();

        PlayerArmor.instance.armorInventory.items.Clear();

        foreach (InventoryItemData item in inventory)
        {
			if (!itemsInResources.Any(x => x.id == item.itemID)) continue;
			InventoryItem inventoryItem = new InventoryItem(itemsInResources.First(x => x.id == item.itemID), item.amount, item.slotID, item.damaged);
            PlayerArmor.instance.armorInventory.items.Add(inventoryItem);
        }

		// SetArmor runs after the list is rebuilt, so it works from the loaded items.
		PlayerArmor.instance.SetArmor();
	}
	public static void LoadBackpackInventory(System.Collections.Generic.List<InventoryItemData> inventory)
	{
		// As with armor, candidates come only from the BackpackItems folder, and SetBackpack runs
		// after the rebuild.
		var itemsInResources = Resources.LoadAll("BackpackItems", typeof(Item)).Cast<Item>().ToArray();

        PlayerBackpackExtensions.instance.backpackInventory.items.Clear();

        foreach (InventoryItemData item in inventory)
        {
			if (!itemsInResources.Any(x => x.id == item.itemID)) continue;
			InventoryItem inventoryItem = new InventoryItem(itemsInResources.First(x => x.id == item.itemID), item.amount, item.slotID, item.damaged);
            PlayerBackpackExtensions.instance.backpackInventory.items.Add(inventoryItem);
        }

		PlayerBackpackExtensions.instance.SetBackpack();
	}

	public static void LoadTime(CurrentTimeData data)
	{
		DayNightCycle dayNightInstance = DayNightCycle.instance;
		dayNightInstance.LoadTime(data.time);
		dayNightInstance.day = data.day;
		dayNightInstance.inside = data.inside;
		dayNightInstance.isDark = data.isDark;
		dayNightInstance.lastOutsidePos = data.lastOutsidePos;
		CaveInstantExitManager.instance.lastBeforeCavePosition = data.lastBeforeCavePos;

		Map.instance.useOverwrittenPosition = data.useOverwrittenPosition;
		Map.instance.useLockedPlayerPosition = data.hasLockedPosition;

		DayCounter.instance.SetNumber(dayNightInstance.day);
		// This is one less than the current day: on day 4, SurvivedDays becomes 3.
		AchievementsStats.instance.SurvivedDays = dayNightInstance.day - 1;
	}
	public static void LoadOxygenData(OxygenData data)
	{
		Oxygen.instance.currentLevel = data.currentLevel;
		DayNightCycle.instance.currentBiome = data.currentBiome;
	}
	public static void LoadDestroyedItems(System.Collections.Generic.List<Vector3> items, System.Collections.Generic.List<Vector3> dugTrees)
	{
		// The lists are assigned, not copied, so later additions made through SaveSystem go into
		// the same list objects the container holds.
		SaveSystem.instance.destroyedItems = items;
		SaveSystem.instance.dugTrees = dugTrees;
		foreach (var item in items)
			LoadItem(item);
	}
	/// <summary>
	/// Finds the saveable object at pos. The 0.5-unit sphere narrows the search to nearby
	/// colliders, Compare.Vector then requires the transform to sit at the saved position, and only
	/// the first active match with an ISave component is loaded.
	/// </summary>
	static void LoadItem(Vector3 pos)
	{
		Collider[] hitColliders = Physics.OverlapSphere(pos, 0.5f);
		foreach (var col in hitColliders)
		{
			if (Compare.Vector(col.transform.position, pos) && col.GetComponent<ISave>() != null && col.gameObject.activeSelf)
			{
				col.GetComponent<ISave>().Load();
				return;
			}
		}
	}

	public static void LoadFilters(System.Collections.Generic.List<FilterData> data)
    {
		// Every filter in the scene gets Load, including those with no saved entry, which receive
		// null from FirstOrDefault.
		var filters = Object.FindObjectsOfType<FilterInteraction>();

        foreach (var filter in filters)
        {
			FilterData filterData = data.FirstOrDefault(x => x.id == filter.id);
			filter.Load(filterData);
        }

    }

	static void LoadQuestItems(List<int> questItems)
    {
		var itemsInResources = Resources.LoadAll("Quests", typeof(Item)).Cast<Item>().ToArray();

		// Items are appended without clearing, so loading twice without a reset duplicates quest
		// items. Unknown ids are skipped.
		foreach (var id in questItems)
		{
			if (!itemsInResources.Any(x => x.id == id)) continue;
			Item item = itemsInResources.First(x => x.id == id);
			QuestInventory.instance.questItems.Add(item);
		}
    }

	static void LoadBlueprints(List<int> blueprints)
    {
        var craftingItems = Resources.LoadAll("CraftingItems", typeof(CraftingItem)).Cast<CraftingItem>().ToArray();

		// Blueprints are appended without clearing; an unknown id is skipped.
		foreach (var id in blueprints)
		{
			if (!craftingItems.Any(x => x.id == id)) continue;
			CraftingItem item = craftingItems.First(x => x.id == id);
			BlueprintManager.instance.blueprints.Add(item);
		}
    }
    static void LoadQuests(List<QuestData> data)
    {
        foreach (var quest in QuestManager.instance.quests)
        {
            // Quests with no saved entry keep their current state.
            QuestData questData = data.FirstOrDefault(x => x.questID == quest.id);

            if (questData != null)
            {
                quest.isDone = questData.isDone;

                for (int i = 0; i < quest.subquests.Length; i++)
                {
                    // Stops at the shorter of the two lists: a quest with 4 subquests and 3 saved
                    // entries restores only the first 3.
                    if (i >= questData.subquestsData.Count)
                        break;

                    bool isDone = questData.subquestsData[i].isDone;
                    quest.subquests[i].isDone = isDone;
                    // Events and NPC positions are applied only for finished subquests, in
                    // subquest order.
                    if (isDone)
                    {
                        QuestManager.instance.SetSubquestEvents(quest.subquests[i]);
						QuestManager.instance.SetNpcPosition(quest.subquests[i]);
                    }

                }
            }
        }
    }
    public static void LoadQuestsData(QuestContainer questContainer)
    {
        List<Quest> quests = QuestManager.instance.quests;

        // An id above the quest count gives no current quest. With 5 quests, id 6 yields null,
        // while id 5 is looked up by id and can still be null if no quest has that id.
        if (questContainer.curretnQuestID > quests.Count)
            QuestManager.instance.currentQuest = null;
        else
            QuestManager.instance.currentQuest = quests.FirstOrDefault(x => x.id == questContainer.curretnQuestID);

        // Quest states and quest items are restored before SetNewQuest runs, so it sees the loaded
        // state.
        LoadQuests(questContainer.questsData);
        LoadQuestItems(questContainer.questItems);
        QuestCheck.SetNewQuest();
    }
	public static void LoadSwitchInteractionsData(List<SwitchInteractionData> data)
    {
        SwitchInteraction[] switches = Object.FindObjectsOfType<SwitchInteraction>();

        for (int i = 0; i < switches.Length; i++)
        {
            var switchInteraction = switches[i];
            // Switches are matched by switch_id, and a switch with no saved entry keeps its scene
            // state.
            SwitchInteractionData switchData = data.FirstOrDefault(x => x.id == switchInteraction.switch_id);

            if (switchData != null)
                switchInteraction.Load(switchData);
        }
    }

    public static void LoadGiveInteractionsData(List<GiveInteractionData> data)
    {
        GiveQuestItem[] giveQuestItems = Object.FindObjectsOfType<GiveQuestItem>();
        for (int i = 0; i < giveQuestItems.Length; i++)
        {
            GiveQuestItem giveInteraction = giveQuestItems[i];
            GiveInteractionData giveData = data.FirstOrDefault(x => x.id == giveInteraction.id);

            if (giveData != null)
                giveInteraction.Load(giveData);
        }

    }
    public static void LoadMapMarkers(List<MapMarkerData> data)
    {
        // Inactive markers are included through the true argument. Each marker is matched by its
        // sibling index under markersParent, so the marker order in that parent must be the same
        // when saving and loading.
        MapMarker[] markers = Map.instance.markersParent.GetComponentsInChildren<MapMarker>(true);

        for (int i = 0; i < markers.Length; i++)
        {
            var marker = markers[i];
            MapMarkerData markerData = data.FirstOrDefault(x => x.id == marker.transform.GetSiblingIndex());

            if (markerData != null)
                marker.IsActive = markerData.isActive;
        }
    }
    public static void LoadTeleportMahines(List<TeleportMachineData> data)
    {
        TeleportMachineInteraction[] telportMachines = Object.FindObjectsOfType<TeleportMachineInteraction>();

        for (int i = 0; i < telportMachines.Length; i++)
        {
            var telportMachine = telportMachines[i];
            TeleportMachineData telportData = data.FirstOrDefault(x => x.id == telportMachine.id);

            if (telportData != null)
                telportMachine.Load(telportData);
        }
    }
    public static void LoadGateInterationData(List<GateInteractionData> data)
    {
        // Gates come from the SaveSystemRefContainer list instead of a scene search, and each is
        // matched by GateID.
        foreach (var gateInteraction in SaveSystemRefContainer.instance.gateInteractions)
        {
            GateInteractionData gateData = data.Where(x => x.id == gateInteraction.GateID).FirstOrDefault();

            if (gateData != null)
            {
                gateInteraction.Load(gateData);
            }
        }
    }
    public static void LoadBuildingBaseData(List<BuildingBaseData> data)
    {
        BuildingBase[] buildingBases = Object.FindObjectsOfType<BuildingBase>();

        // Loops over the saved records, not the scene bases; a record with no base of that baseID
        // is skipped.
        foreach (var buildingBaseData in data)
        {
            BuildingBase buildingBase = buildingBases.FirstOrDefault(x => x.baseID == buildingBaseData.id);
            if (buildingBase != null)
            {
                buildingBase.Load(buildingBaseData);
            }
        }
    }
    public static void LoadCraftingData(CraftingContainer data)
	{
		LoadBlueprints(data.blueprints);

		Transform builtItemsParent = BuildingMode.instance.builtItemsParent;
		// Existing built items are removed before the saved ones are instantiated under the same
		// parent.
		AllObjects.DestroyInsideParent(builtItemsParent);

		foreach (var builtItemData in data.builtItemsData)
		{
			CraftingItem item = CraftingMenu.instance.craftingItems.FirstOrDefault(x => x.id == builtItemData.craftingItemID);
			if (item != null)
			{
				// Built items are parented in saved order, and the indexID lookups below read the
				// children of builtItemsParent by that order.
				GameObject builtItem = Object.Instantiate(item.prefab, builtItemData.position, builtItemData.rotation, builtItemsParent);
				// The spawned prefab must carry a BuiltItem component, which is told the crafting
				// item it came from.
				builtItem.GetComponent<BuiltItem>().craftingItem = item;
			}
			else
			{
				// An unknown crafting id keeps its child index with an empty object, so the indexID
				// lookups below still match; the object is gone at the end of the frame.
				GameObject gap = new GameObject();
				gap.transform.SetParent(builtItemsParent);
				Object.Destroy(gap);
			}
		}

		BuildingBase[] buildingBases = Object.FindObjectsOfType<BuildingBase>();
		foreach (int baseID in data.activeBases)
		{
			BuildingBase baseItem = buildingBases.FirstOrDefault(x => x.baseID == baseID);
			// A saved base id with no BuildingBase in the scene is skipped.
			if (baseItem != null)
				baseItem.isActive = true;
		}

		foreach (FarmData farmData in data.farmsData)
		{
			// GetChild with indexID picks the built item; if that child has no FarmInteraction,
			// the record is skipped.
			FarmInteraction farmInteraction = builtItemsParent.GetChild(farmData.indexID).GetComponent<FarmInteraction>();
			if (farmInteraction != null)
				farmInteraction.Load(farmData);
		}

		foreach (BatteryData batteryData in data.batteriesData)
		{
			Battery battery = builtItemsParent.GetChild(batteryData.indexID).GetComponent<Battery>();
			if (battery != null)
				battery.amount = batteryData.amount;
		}

		// Cooking pots are found by world position instead of child index.
		foreach (CookingPotData potData in data.CookingPotsData)
		{
			LoadCookingPot(potData);
		}

		foreach (FurnaceData furnaceData in data.furnacesData)
		{
			FurnaceInteraction furanceInteraction = builtItemsParent.GetChild(furnaceData.indexID).GetComponent<FurnaceInteraction>();
			if (furanceInteraction != null)
				furanceInteraction.Load(furnaceData);
		}

		foreach (TankData tankData in data.tanksData)
		{
			TankInteraction tankInteraction = builtItemsParent.GetChild(tankData.indexID).GetComponent<TankInteraction>();
			if (tankInteraction != null)
				tankInteraction.Load(tankData);
		}
		foreach (RafineryData rafineryData in data.rafineriesData)
		{
			RafineryInteraction rafineryInteraction = builtItemsParent.GetChild(rafineryData.indexID).GetComponent<RafineryInteraction>();
			if (rafineryInteraction != null)
				rafineryInteraction.Load(rafineryData);
		}
		foreach (CanMakerData canMakerData in data.canMakersData)
		{
			CanMakerInteraction canMakerInteraction = builtItemsParent.GetChild(canMakerData.indexID).GetComponent<CanMakerInteraction>();
			if (canMakerInteraction != null)
				canMakerInteraction.Load(canMakerData);
		}
	}
	public static void LoadChestsData(System.Collections.Generic.List<ChestData> data)
	{
		foreach (var item in data)
		{
			LoadChest(item.pos, item.tagChest, item.items);
		}
	}
	/// <summary>
	/// Uses the same position match as LoadItem but without the activeSelf check; the first
	/// ChestInteraction at the spot receives the items and the tag.
	/// </summary>
	private static void LoadChest(Vector3 pos, string tag, System.Collections.Generic.List<InventoryItemData> items)
    {
        Collider[] hitColliders = Physics.OverlapSphere(pos, 0.5f);
        foreach (var col in hitColliders)
        {
            if (Compare.Vector(col.transform.position, pos) && col.GetComponent<ChestInteraction>() != null)
            {
                col.GetComponent<ChestInteraction>().Load(items, tag);
                return;
            }
        }
    }

	private static void LoadCookingPot(CookingPotData data)
	{
        Collider[] hitColliders = Physics.OverlapSphere(data.pos, 0.5f);
        foreach (var col in hitColliders)
        {
            if (Compare.Vector(col.transform.position, data.pos) && col.GetComponent<CookingInteraction>() != null)
            {
                col.GetComponent<CookingInteraction>().Load(data);
                return;
            }
        }
    }
	public static void LoadBossSpawners(List<BossSpawnerData> data)
	{
		foreach (var bossSpawner in SaveSystemRefContainer.instance.bossSpawners)
		{
			// Boss spawners are matched by BossID, and only their dead flag is restored.
			BossSpawnerData spawnerData = data.Where(x => x.bossID == bossSpawner.BossID).FirstOrDefault();
			if (spawnerData != null)
			{
				bossSpawner.IsDead = spawnerData.isDead;
			}
		}
	}
	public static void LoadSpawners(List<SpawnerData> data)
    {
		foreach (var spawner in SaveSystemRefContainer.instance.spawners)
		{
			// Spawners are matched by world position: GetSpawner returns the first saved record
			// whose position compares equal, or null if none does.
			SpawnerData spawnerData = GetSpawner(data, spawner.transform.position);
			if (spawnerData != null)
            {
				spawner.Load(spawnerData);
            }
		}
    }

	private static SpawnerData GetSpawner(List<SpawnerData> data, Vector3 pos)
    {
		foreach (var item in data)
		{
			if (Compare.Vector(item.position, pos))
			{
				return item;
			}
		}
		return null;
    }


	public static void LoadPlayerSpokenMessages(List<int> data)
	{
		// Assigned by reference, so the notification component and the container share one list.
		PlayerNotification.instance.displayedNotifications = data;
	}
    public static void LoadDisplayedGuiMessages(List<int> data)
	{
		HelpNotification.instance.displayedMessages = data;
		// Called after the list is assigned, so hiding uses the loaded message ids.
		HelpNotification.instance.HideDisplayedMessages();
	}

    public static void LoadStatsData(StatsData data)
    {
        AchievementsStats.instance.LoadStatsData(data);
    }
}
