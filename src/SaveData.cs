/*
 * Saves and restores the whole game state as JSON files under the persistent data path, and lists
 * and resolves those files and their screenshot images. Save and QuickAutoSave fill one
 * DataContainer by calling each SaveManager getter, which reads live scene singletons and
 * components into the plain serializable classes declared here; Save then writes it with
 * JsonUtility. Load reads a file back and hands each section to LoadManager while
 * SaveSystem.instance.IsLevelDataLoading is held true. Save files sit in a Saves folder and
 * screenshots in an Images folder, and a save records only the image file name, which
 * GetPathFromImageName and LoadPNG resolve against that folder.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

/// <summary>
/// All members are static, so none of them need an instance of this component in the scene.
/// </summary>
public class SaveData : MonoBehaviour
{
    /// <summary>
    /// Read on each access, so a SaveInfoData created now stamps the game version current at that
    /// moment.
    /// </summary>
    public static string version => GameInfoManager.GameVersion;
     /// <summary>
     /// Reads and parses the file at path into a DataContainer. Any exception, such as a missing
     /// file or malformed JSON, is logged and gives null, so callers check for null instead of
     /// catching.
     /// </summary>
     static DataContainer LoadData(string path)
    {
        DataContainer dataContainer;
        try
        {
            dataContainer = JsonUtility.FromJson<DataContainer>(File.ReadAllText(path));

        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            dataContainer = null;
        }
        return dataContainer;
    }

    /// <summary>
    /// Builds the whole save and writes it to path. Any exception while gathering or writing is
    /// logged and gives false, so the caller can tell a failed save.
    /// </summary>
    public static bool Save(string path, bool overwrite, bool autosave)
    {
        DataContainer container = new DataContainer();
        
        try
        {
            // Runs first for a reason: for a manual save it also takes the screenshot, and with
            // overwrite it reads the image name from the existing file at path, which must happen
            // before the file is truncated further down.
            container.saveInfo = SaveManager.GetSaveInfoData(path, overwrite, autosave);
            container.playerData = SaveManager.GetPlayerData();
            container.statsData = SaveManager.GetStatsData();
            container.inventoryItems = SaveManager.GetInventory();
            container.armorItems = SaveManager.GetArmorInventory();
            container.backpackItems = SaveManager.GetBackpackInventory();
            container.currentTime = SaveManager.GetCurrentTimeData();
            container.oxygenData = SaveManager.GetOxygenData();
            container.destroyedItems = SaveManager.GetDestroyedItems();
            container.dugTrees = SaveManager.GetDugTrees();
            container.filterDatas = SaveManager.GetFilterDatas();
            container.questContainer = SaveManager.GetQuestsData();
            container.switchInteractions = SaveManager.GetSwitchInteractionData();
            container.giveInteractions = SaveManager.GetGiveInteractionData();
            container.mapMarkersData = SaveManager.GetMapMarkersData();
            container.teleportMachineData = SaveManager.GetTeleportMachinesData();
            container.gateInteractionData = SaveManager.GetGateInteractionData();
            container.buildingBaseData = SaveManager.GetBuildingBaseData();
            container.craftingContainer = SaveManager.GetCraftingData();
            container.chestsData = SaveManager.GetChestsData();
            container.spawnersData = SaveManager.GetSpawnersData();
            container.bossSpawnerData = SaveManager.GetBossSpawnerData();
            container.spokenMessages = SaveManager.GetPlayerSpokenMessages();
            container.displayedGuiMessages = SaveManager.GetDisplayedGuiMessages();

            // JsonUtility writes only fields it can serialize, so a section added to the container
            // must be of such a type to reach the file.
            string encriptedJson = JsonUtility.ToJson(container);
            // CreateText creates or truncates the file and the writer is closed at once, releasing
            // the handle before WriteAllText opens the file again.
            File.CreateText(path).Close();
            File.WriteAllText(path, encriptedJson);
            return true;

        } catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            return false;
        }

    }



    /// <summary>
    /// Gathers the same sections as Save, always flagged as an autosave so no screenshot is taken,
    /// and returns the container instead of writing it. If a getter throws, the exception is logged
    /// and the container comes back with the sections before that getter assigned and the later
    /// ones never assigned.
    /// </summary>
    public static DataContainer QuickAutoSave(string path, bool overwrite)
    {
        DataContainer container = new DataContainer();
        
        try
        {
            container.saveInfo = SaveManager.GetSaveInfoData(path, overwrite, true);
            container.playerData = SaveManager.GetPlayerData();
            container.statsData = SaveManager.GetStatsData();
            container.inventoryItems = SaveManager.GetInventory();
            container.armorItems = SaveManager.GetArmorInventory();
            container.backpackItems = SaveManager.GetBackpackInventory();
            container.currentTime = SaveManager.GetCurrentTimeData();
            container.oxygenData = SaveManager.GetOxygenData();
            container.destroyedItems = SaveManager.GetDestroyedItems();
            container.dugTrees = SaveManager.GetDugTrees();
            container.filterDatas = SaveManager.GetFilterDatas();
            container.questContainer = SaveManager.GetQuestsData();
            container.switchInteractions = SaveManager.GetSwitchInteractionData();
            container.giveInteractions = SaveManager.GetGiveInteractionData();
            container.mapMarkersData = SaveManager.GetMapMarkersData();
            container.teleportMachineData = SaveManager.GetTeleportMachinesData();
            container.gateInteractionData = SaveManager.GetGateInteractionData();
            container.buildingBaseData = SaveManager.GetBuildingBaseData();
            container.craftingContainer = SaveManager.GetCraftingData();
            container.chestsData = SaveManager.GetChestsData();
            container.spawnersData = SaveManager.GetSpawnersData();
            container.bossSpawnerData = SaveManager.GetBossSpawnerData();
            container.spokenMessages = SaveManager.GetPlayerSpokenMessages();
            container.displayedGuiMessages = SaveManager.GetDisplayedGuiMessages();

        } catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

        return container;
    }

    public static void Load(string path)
    {

        SaveSystem.instance.IsLevelDataLoading = true; // blocks items spawning until data is loaded

        DataContainer container = new DataContainer();
        container = LoadData(path);

        // A failed read leaves game state untouched and clears the loading flag before returning,
        // so item spawning isn't left blocked.
        if (container == null) {

            Debug.LogError("ERROR: DATA CONTAINER IS NULL");
            SaveSystem.instance.IsLevelDataLoading = false; // unblocks items spawning
            return;
        }
        // If a loader throws, the catch logs it and every loader after it is skipped, while those
        // before it have already applied their data.
        try
        {

            // Sections are applied in this written order: map, teleports, gates, bases and
            // crafting first, then the player and the rest, with the save's gameplay settings
            // last.
            LoadManager.LoadMapMarkers(container.mapMarkersData);
            LoadManager.LoadTeleportMahines(container.teleportMachineData);
            LoadManager.LoadGateInterationData(container.gateInteractionData);
            LoadManager.LoadBuildingBaseData(container.buildingBaseData);
            LoadManager.LoadCraftingData(container.craftingContainer);

            LoadManager.SetPlayerData(container.playerData);
            LoadManager.LoadInventory(container.inventoryItems);
            LoadManager.LoadArmorInventory(container.armorItems);
            LoadManager.LoadBackpackInventory(container.backpackItems);
            LoadManager.LoadTime(container.currentTime);
            LoadManager.LoadOxygenData(container.oxygenData);
            // Destroyed items and dug trees are gathered by separate getters but restored by one
            // loader call.
            LoadManager.LoadDestroyedItems(container.destroyedItems, container.dugTrees);
            LoadManager.LoadFilters(container.filterDatas);
            LoadManager.LoadQuestsData(container.questContainer);
            LoadManager.LoadSwitchInteractionsData(container.switchInteractions);
            LoadManager.LoadGiveInteractionsData(container.giveInteractions);
            LoadManager.LoadChestsData(container.chestsData);
            LoadManager.LoadSpawners(container.spawnersData);
            LoadManager.LoadBossSpawners(container.bossSpawnerData);
            LoadManager.LoadPlayerSpokenMessages(container.spokenMessages);
            LoadManager.LoadDisplayedGuiMessages(container.displayedGuiMessages);
            LoadManager.LoadStatsData(container.statsData);
            LoadManager.SetGameplaySettings(container.saveInfo);

        } catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

        // Reached after success and after a logged exception alike, so once the file has been read
        // the flag is cleared either way.
        SaveSystem.instance.IsLevelDataLoading = false; // unblocks items spawning
    }


    /// <summary>
    /// Returns null when the file can't be read, so TakeScreenshot then makes a fresh image name.
    /// </summary>
    public static string GetSaveImagePath(string path)
    {
        DataContainer container = new DataContainer();
        container = LoadData(path);
        

        // Gives null when LoadData failed; for saves written through TakeScreenshot the stored
        // value is a bare file name inside the Images folder.
        return container?.saveInfo.imagePath;
    }

    /// <summary>
    /// Returns imageName unchanged if a file exists at it as given, otherwise joins it under
    /// persistentDataPath/Images. For example, Save_img2.png not found as given becomes
    /// persistentDataPath/Images/Save_img2.png. The joined result isn't checked for existence.
    /// </summary>
    public static string GetPathFromImageName(string imageName)
    {
        string path = imageName;

        if (!File.Exists(path))
            path = Path.Combine(Path.Combine(Application.persistentDataPath, "Images"), path);

        return path;
    }
    
}


/// <summary>
/// Header of a save, used to sort saves by time and pick out autosaves. path isn't filled when
/// saving; GetSaveList and GetLastSavePath set it from the file's actual location after reading.
/// </summary>
[System.Serializable]
public class SaveInfoData
{
    /// <summary>
    /// A field initializer, so each new instance carries the version current when it is created.
    /// </summary>
    public string version = SaveData.version;
    public DifficultyLevel difficultyLevel = DifficultyLevel.Normal;
    /// <summary>
    /// Default kept only until GetSaveInfoData copies the player's name in.
    /// </summary>
    public string playerName = "Scrapguy";

    public string path;
    /// <summary>
    /// A bare file name for screenshots made by TakeScreenshot, null for autosaves.
    /// </summary>
    public string imagePath;
    /// <summary>
    /// Written with DateTime.Now.ToString(), which follows the current culture, and read back with
    /// DateTime.Parse when saves are sorted.
    /// </summary>
    public string dateTime;
    public bool isLocked;
    public bool autosave;


}


/// <summary>
/// Player pose, vitals, skill points and map and movement UI state, copied from several singletons
/// by SaveManager.GetPlayerData.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 cameraPosition;
    /// <summary>
    /// Only the camera's yaw in degrees, the y of its Euler angles; pitch and roll are not stored.
    /// </summary>
    public float cameraAngle;

    public int health;
    public int hunger;
    public int oxygen;


    public int technologyPoints;
    public int alchemyPoints;
    public int blacksmithingPoints;
    public int managementPoints;

    public int currentSlot;

    public bool hasExtraMarker = false;
    public bool constantRun;
    public Vector2 extraMarkerPosition = Vector2.zero;
    

}

/// <summary>
/// Counters built entirely by AchievementsStats.GetStatsData.
/// </summary>
[System.Serializable]
public class StatsData
{
    public int cutTrees;
    public int dugTrees;
    public int collectedMushrooms;
    public int collectedScrap;
    public int collectedElectroscrap;
    public int collectedHerbs;
    public int destroyedRobots;
    public int dugTreasures;
}

/// <summary>
/// One stack in an inventory, chest, cooking pot or can maker, stored by item id and the slot it
/// occupies.
/// </summary>
[System.Serializable]
public class InventoryItemData
{
    public int itemID;
    public int amount;
    public int damaged;
    public int slotID;
}

/// <summary>
/// Mixes clock state with position flags from the cave exit manager and the map, all gathered in
/// GetCurrentTimeData.
/// </summary>
[System.Serializable]
public class CurrentTimeData
{
    public float time;
    public int day;

    public bool inside;
    public bool isDark;

    public Vector3 lastOutsidePos;
    public Vector3 lastBeforeCavePos;
    public bool useOverwrittenPosition;
    public bool hasLockedPosition;

}
[System.Serializable]
public class OxygenData
{
    public int currentLevel;
    public BiomeType currentBiome;

}

/// <summary>
/// One required item of a filter, with how many have been supplied against how many are needed.
/// </summary>
[System.Serializable]
public class FilterRequiredData
{
    public int currentAmount;
    public int requiredAmount;
    public int itemID;
}
[System.Serializable]
public class FilterData
{
    public int id;
    public bool canRapair;
    public bool canShowItems;
    public bool isActive;
    public List<FilterRequiredData> requiredItems;
}

[System.Serializable]
public class QuestContainer
{
    /// <summary>
    /// Id of the current quest, or the quest count plus one when there is none; see GetQuestsData.
    /// </summary>
    public int curretnQuestID;
    public List<QuestData> questsData;
    public List<int> questItems;
}

[System.Serializable]
public class QuestData
{
    public int questID;
    public bool isDone;

    public List<SubquestData> subquestsData;
}

[System.Serializable]
public class SubquestData
{
    /// <summary>
    /// Position of the subquest in its quest's array, as written by GetQuests.
    /// </summary>
    public int subquestID;
    public bool isDone;
}
[System.Serializable]
public class SwitchInteractionData
{
    public int id;
    public bool canUse;
    public bool isActive;
}

[System.Serializable]
public class GiveInteractionData
{
    public int id;
    public bool canUse;
    public bool isActive;
}

[System.Serializable]
public class MapMarkerData
{
    /// <summary>
    /// Sibling index of the marker's transform, not an id stored on the marker.
    /// </summary>
    public int id;
    public bool isActive;
}
[System.Serializable]
public class TeleportMachineData
{
    public int id;
    public bool isActive;
}

[System.Serializable]
public class GateInteractionData
{
    public int id;
    public bool isActive;

    /// <summary>
    /// Filled by GateInteraction.Save, so its length and meaning come from that method.
    /// </summary>
    public bool[] isGateRequiredDone;
}

/// <summary>
/// Every list but blueprints starts empty so GetCraftingData can Add to it directly; blueprints is
/// assigned a new list there.
/// </summary>
[System.Serializable]
public class CraftingContainer
{
    public List<int> blueprints;
    public List<int> activeBases = new List<int>();
    public List<BuiltItemData> builtItemsData = new List<BuiltItemData>(); 
    public List<BatteryData> batteriesData = new List<BatteryData>();
    public List<CookingPotData> CookingPotsData = new List<CookingPotData>();
    public List<FarmData> farmsData = new List<FarmData>();
    public List<FurnaceData> furnacesData = new List<FurnaceData>();
    public List<TankData> tanksData = new List<TankData>();
    public List<RafineryData> rafineriesData = new List<RafineryData>();
    public List<CanMakerData> canMakersData = new List<CanMakerData>();
    
}

[System.Serializable]
public class BuildingBaseData
{
    public int id;
    public float timeInsideBase;
    public bool showNotification;
}

[System.Serializable]
public class BuiltItemData
{
    /// <summary>
    /// Enough to place a built item again: its world pose and the id of the crafting item it came
    /// from.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation;
    public int craftingItemID;
}

[System.Serializable]
public class BatteryData
{
    public int indexID;
    public int amount;
}

[System.Serializable]
public class CookingPotData
{
    public Vector3 pos;
    public List<InventoryItemData> items;
    public bool canTake;
}
[System.Serializable]
public class TankData
{
    public int indexID;
    public int level;
}
[System.Serializable]
public class CanMakerData
{
    public int indexID;
    public List<InventoryItemData> itemsData;
    public bool canTake;
}

[System.Serializable]
public class RafineryData
{
    public int indexID;
    public bool isWorking;
    public bool canTake;
}

[System.Serializable]
public class FarmData
{
    public int indexID;
    public bool isActive;
    public int seedID;
    public int timeLeft;
    public bool canTake;
    public bool needWater;

}

[System.Serializable]
public class FurnaceData
{
    public int indexID;
    public bool isWorking;
    public bool canTake;

    public int oreID;
}

[System.Serializable]
public class ChestData
{
    public Vector3 pos;
    public string tagChest;
    public List<InventoryItemData> items;

}

/// <summary>
/// State of one spawner and the enemy it holds, produced by Spawner.Save.
/// </summary>
[System.Serializable]
public class SpawnerData
{
    public Vector3 position;
    public bool readyToSpawn;
    public bool isEmpty;
    public bool isActive;
    public string enemyName;
    public Vector3 enemyPos;
    public int enemyHealth;
    public string enemyTag;
}

[System.Serializable]
public class BossSpawnerData
{
    public int bossID;
    public bool isDead;
}

/// <summary>
/// Static gatherers that turn live scene state into the data classes above, plus file helpers for
/// the Saves and Images folders. Most getters read a singleton's instance or the lists held by
/// SaveSystemRefContainer, so a getter throws a NullReferenceException when the object it reads is
/// null, which Save logs and reports as false.
/// </summary>
public static class SaveManager
{
    public static SaveInfoData GetSaveInfoData(string savePath, bool overwrite, bool autosave)
    {
        // For an autosave imagePath stays null and no screenshot is taken; otherwise
        // TakeScreenshot captures one and returns its file name. path is left unset here.
        SaveInfoData saveInfo = new SaveInfoData()
        {
            dateTime = System.DateTime.Now.ToString(),
            imagePath = autosave ?  null : TakeScreenshot(savePath, overwrite),
            autosave = autosave,
            playerName = GameplayManager.playerName,
            isLocked = GameplayManager.isLocked,
            difficultyLevel  = GameplayManager.currentDifficultyLevel,
        };

        return saveInfo;
    }
    public static PlayerData GetPlayerData()
    {
        // Reads PlayerStats, PlayerSkills, ThirdPersonCamera, PlayerInventoryNavigation, MapZoom
        // and AutoRunButton instances; all of them must exist for this to return.
        PlayerStats stats = PlayerStats.instance;
        PlayerSkills skills = PlayerSkills.instance;


        return new PlayerData()
        {
            position = stats.transform.position,
            rotation = stats.transform.rotation,
            cameraPosition = ThirdPersonCamera.instance.transform.position,
            cameraAngle = ThirdPersonCamera.instance.transform.rotation.eulerAngles.y,
            health = stats.currentHealth,
            hunger = stats.currentHunger,
            oxygen = stats.currentOxygen,
            technologyPoints = skills.technology,
            alchemyPoints = skills.alchemy,
            blacksmithingPoints = skills.blacksmithing,
            managementPoints = skills.management,
            currentSlot = PlayerInventoryNavigation.instance.selectedSlotID,
            hasExtraMarker = MapZoom.instance.isExtraMarkerActive,
            extraMarkerPosition = MapZoom.instance.currentExtraMarkerPosition,
            constantRun = AutoRunButton.instance.autoRun,
        };
    }

    /// <summary>
    /// Delegates wholly to AchievementsStats, which builds the counters itself.
    /// </summary>
    public static StatsData GetStatsData()
    {
        AchievementsStats achStats = AchievementsStats.instance;

        return achStats.GetStatsData();
    }

    public static List<InventoryItemData> GetInventory()
    {
        Inventory inventory = Inventory.instance;
        // Each stack is stored by its item's id rather than the Item object; an empty inventory
        // gives an empty list.
        List<InventoryItemData> items = new List<InventoryItemData>();

        foreach (InventoryItem inventoryItem in inventory.items)
        {
            InventoryItemData item = new InventoryItemData();

            item.itemID = inventoryItem.item.id;
            item.amount = inventoryItem.amount;
            item.damaged = inventoryItem.damaged;
            item.slotID = inventoryItem.slotID;

            items.Add(item);

        }

        return items;

    }

    public static List<InventoryItemData> GetArmorInventory()
    {
        // Same conversion as GetInventory, applied to the armor inventory.
        Inventory armorInventory = PlayerArmor.instance.armorInventory;
        List<InventoryItemData> items = new List<InventoryItemData>();

        foreach (InventoryItem inventoryItem in armorInventory.items)
        {
            InventoryItemData item = new InventoryItemData();

            item.itemID = inventoryItem.item.id;
            item.amount = inventoryItem.amount;
            item.damaged = inventoryItem.damaged;
            item.slotID = inventoryItem.slotID;

            items.Add(item);

        }

        return items;
    }

    public static List<InventoryItemData> GetBackpackInventory()
    {
        // Same conversion as GetInventory, applied to the backpack inventory.
        Inventory backpackInventory = PlayerBackpackExtensions.instance.backpackInventory;
        List<InventoryItemData> items = new List<InventoryItemData>();

        foreach (InventoryItem inventoryItem in backpackInventory.items)
        {
            InventoryItemData item = new InventoryItemData();

            item.itemID = inventoryItem.item.id;
            item.amount = inventoryItem.amount;
            item.damaged = inventoryItem.damaged;
            item.slotID = inventoryItem.slotID;

            items.Add(item);

        }

        return items;
    }

    public static CurrentTimeData GetCurrentTimeData()
    {
        DayNightCycle time = DayNightCycle.instance;

        CurrentTimeData data = new CurrentTimeData()
        {
            day = time.day,
            time = time.currentTime,
            inside = time.inside,
            isDark = time.isDark,
            lastOutsidePos = time.lastOutsidePos,
            lastBeforeCavePos = CaveInstantExitManager.instance.lastBeforeCavePosition,
            useOverwrittenPosition = Map.instance.useOverwrittenPosition,
            hasLockedPosition = Map.instance.useLockedPlayerPosition,

        };


        return data;
    }

    public static OxygenData GetOxygenData()
    {
        // The level comes from Oxygen, but the biome comes from DayNightCycle.
        Oxygen oxygen = Oxygen.instance;

        return new OxygenData()
        {
            currentLevel = oxygen.currentLevel,
            currentBiome = DayNightCycle.instance.currentBiome,
        };
    }
    public static List<Vector3> GetDestroyedItems()
    {
        return SaveSystem.instance.destroyedItems;
    }
    public static List<Vector3> GetDugTrees()
    {
        return SaveSystem.instance.dugTrees;
    }
    public static List<FilterData> GetFilterDatas()
    {
        List<FilterData> datas = new List<FilterData>();

        // FindObjectsOfType returns only active loaded objects, so a filter disabled at save time
        // is not saved, and the list follows whatever order Unity returns.
        foreach (FilterInteraction alchemyFilter in GameObject.FindObjectsOfType<FilterInteraction>())
        {
            datas.Add(alchemyFilter.Save());
        }

        return datas;
    }

    /// <summary>
    /// Stores the ids of the quest items in QuestInventory's order.
    /// </summary>
    static List<int> GetQuestItems()
    {
        List<int> questItems = new List<int>();

        foreach (Item i in QuestInventory.instance.questItems)
        {
            questItems.Add(i.id);
        }

        return questItems;
    }
    /// <summary>
    /// Stores the ids of known blueprints in BlueprintManager's order.
    /// </summary>
    static List<int> GetBlueprints()
    {
        List<int> blueprints = new List<int>();
        foreach (CraftingItem b in BlueprintManager.instance.blueprints)
        {
            blueprints.Add(b.id);
        }

        return blueprints;
    }
    static List<QuestData> GetQuests()
    {
        List<QuestData> questsData = new List<QuestData>();

        foreach (Quest q in QuestManager.instance.quests)
        {
            QuestData data = new QuestData();
            data.questID = q.id;
            data.isDone = q.isDone;
            data.subquestsData = new List<SubquestData>();
            // subquestID is the loop index, so saved flags match subquests by position; reordering
            // a quest's subquests array shifts which subquest a saved flag lands on.
            for (int i = 0; i < q.subquests.Length; i++)
            {
                SubquestData sData = new SubquestData();
                sData.subquestID = i;
                sData.isDone = q.subquests[i].isDone;
                data.subquestsData.Add(sData);
            }
            questsData.Add(data);
        }

        return questsData;
    }

    public static QuestContainer GetQuestsData()
    {
        QuestContainer qc = new QuestContainer();
        Quest q = QuestManager.instance.currentQuest;
        // With no current quest the id is one past the quest count: five quests give 6.
        int qid = (q != null) ? q.id : QuestManager.instance.quests.Count + 1;
        qc.curretnQuestID = qid;
        qc.questsData = GetQuests();
        qc.questItems = GetQuestItems();

        return qc;
    }
    public static List<SwitchInteractionData> GetSwitchInteractionData()
    {
        List<SwitchInteractionData> datas = new List<SwitchInteractionData>();

        // Each switch builds its own record through GetData; the list follows
        // SaveSystemRefContainer's order.
        foreach (SwitchInteraction sw in SaveSystemRefContainer.instance.switchInteractions)
        {
            datas.Add(sw.GetData());
        }
        return datas;
    }

    public static List<GiveInteractionData> GetGiveInteractionData()
    {
        List<GiveInteractionData> datas = new List<GiveInteractionData>();

        foreach (GiveQuestItem giveItems in SaveSystemRefContainer.instance.giveQuestItems)
        {
            datas.Add(giveItems.GetData());
        }
        return datas;
    }
    public static List<MapMarkerData> GetMapMarkersData()
    {
        List<MapMarkerData> datas = new List<MapMarkerData>();

        // Passing true includes inactive marker objects, so hidden markers are saved too. The id
        // is each marker's index among its siblings, so reordering the markers' children changes
        // which saved flag goes to which marker.
        foreach (MapMarker marker in Map.instance.markersParent.GetComponentsInChildren<MapMarker>(true))
        {
            MapMarkerData data = new MapMarkerData();
            data.id = marker.transform.GetSiblingIndex();

            if (marker.IsActive)
            {
                data.isActive = true;
            }
            else{
                data.isActive = false;
            }
            datas.Add(data);
        }

        return datas;
    }

    public static List<TeleportMachineData> GetTeleportMachinesData()
    {
        List<TeleportMachineData> datas = new List<TeleportMachineData>();

        foreach (TeleportMachineInteraction tm in SaveSystemRefContainer.instance.teleportMachineInteractions)
        {
            TeleportMachineData data = new TeleportMachineData();
            data.id = tm.id;

            if (tm.isActive)
            {
                data.isActive = true;
            }
            else{
                data.isActive = false;
            }
            datas.Add(data);
        }

        return datas;
    }

    public static List<GateInteractionData> GetGateInteractionData()
    {
        List<GateInteractionData> datas = new List<GateInteractionData>();
        
        foreach (GateInteraction gate in SaveSystemRefContainer.instance.gateInteractions)
        {
            datas.Add(gate.Save());
        }

        return datas;
    }

    public static List<BuildingBaseData> GetBuildingBaseData()
    {
        List<BuildingBaseData> datas = new List<BuildingBaseData>();

        foreach (BuildingBase b in SaveSystemRefContainer.instance.buildingBases)
        {
            // Per-base state; which bases are active is recorded separately in GetCraftingData.
            BuildingBaseData data = new BuildingBaseData()
            {
                id = b.baseID,
                timeInsideBase = b.TimeInsideBase,
                showNotification = b.ShowAttackNotification,
            };
            datas.Add(data);
        }


        return datas;
    }

    public static CraftingContainer GetCraftingData()
    {
        CraftingContainer container = new CraftingContainer();
        
        container.blueprints = GetBlueprints();
        // GetComponentsInChildren without its bool argument skips inactive objects, so built items
        // on inactive objects under builtItemsParent are not saved. The same holds for the machine
        // loops below.
        foreach (BuiltItem builtItem in BuildingMode.instance.builtItemsParent.GetComponentsInChildren<BuiltItem>())
        {
            BuiltItemData builtData = new BuiltItemData()
            {
                position = builtItem.transform.position,
                rotation = builtItem.transform.rotation,
                craftingItemID = builtItem.craftingItem.id,
            };

            container.builtItemsData.Add(builtData);
        }
        // Only ids of bases whose isActive is set go into activeBases.
        foreach (BuildingBase b in SaveSystemRefContainer.instance.buildingBases)
        {
            if (b.isActive)
            {
                container.activeBases.Add(b.baseID);
            }
        }
        foreach (FarmInteraction farm in BuildingMode.instance.builtItemsParent.GetComponentsInChildren<FarmInteraction>())
        {
            FarmData farmData =  farm.Save();
            container.farmsData.Add(farmData);
        }
        foreach (Battery battery in BuildingMode.instance.builtItemsParent.GetComponentsInChildren<Battery>())
        {
            container.batteriesData.Add(battery.Save());
        }
        // Cooking pots come from SaveSystemRefContainer, unlike the other machines here, which are
        // found under the built items parent.
        foreach (CookingInteraction pot in SaveSystemRefContainer.instance.cookingInteractions)
        {
            container.CookingPotsData.Add(pot.Save());
        }
        foreach (FurnaceInteraction furnace in BuildingMode.instance.builtItemsParent.GetComponentsInChildren<FurnaceInteraction>())
        {
            container.furnacesData.Add(furnace.Save());
        }
        foreach (TankInteraction tank in BuildingMode.instance.builtItemsParent.GetComponentsInChildren<TankInteraction>())
        {
            container.tanksData.Add(tank.Save());
        }
        foreach (RafineryInteraction rafinery in BuildingMode.instance.builtItemsParent.GetComponentsInChildren<RafineryInteraction>())
        {
            container.rafineriesData.Add(rafinery.Save());
        }
        foreach (CanMakerInteraction cMaker in BuildingMode.instance.builtItemsParent.GetComponentsInChildren<CanMakerInteraction>())
        {
            container.canMakersData.Add(cMaker.Save());
        }


        return container;
    }

    public static List<ChestData> GetChestsData()
    {
        List<ChestData> datas = new List<ChestData>();
        
        // Each chest builds its own record, including its items, through Save.
        foreach (ChestInteraction chest in SaveSystemRefContainer.instance.chestInteractions)
        {
            datas.Add(chest.Save());
        }

        return datas;
    }

    public static List<SpawnerData> GetSpawnersData()
    {
        List<SpawnerData> datas = new List<SpawnerData>();

        foreach (Spawner s in SaveSystemRefContainer.instance.spawners)
        {
            datas.Add(s.Save());
        }

        return datas;
    }
    public static List<BossSpawnerData> GetBossSpawnerData()
    {
        List<BossSpawnerData> datas = new List<BossSpawnerData>();

        // Only the boss id and dead flag are kept for each boss spawner.
        foreach (BossController.BossSpawner b in SaveSystemRefContainer.instance.bossSpawners)
        {
            BossSpawnerData data = new BossSpawnerData();
            data.bossID = b.BossID;
            data.isDead = b.IsDead;
            datas.Add(data);
        }

        return datas;
    }

    public static List<int> GetPlayerSpokenMessages()
    {
        // Returns the list held by PlayerNotification; Save serializes its contents as they are at
        // that moment.
        return PlayerNotification.instance.displayedNotifications;
    }
    public static List<int> GetDisplayedGuiMessages()
    {
        return HelpNotification.instance.displayedMessages;
    }

    /// <summary>
    /// Finds a free full path for a new save in the Saves folder, creating the folder if needed. It
    /// tries name.json, then name1.json, name2.json and so on: with Game.json and Game1.json
    /// present, Game gives Saves/Game2.json.
    /// </summary>
    public static string GeneratePath(string name)
    {
        string dicPath = Path.Combine(Application.persistentDataPath, "Saves");
       
        if (!Directory.Exists(dicPath))
        {
            Directory.CreateDirectory(dicPath);
        }
        
        int duplicateCounter = 0;
        bool filenameIsInvalid = true;
        string fileName = name + ".json";
        string fullPath = Path.Combine(dicPath, fileName);

        while (filenameIsInvalid)
        {
            // The loop ends at the first candidate with no file; the counter only grows, so each
            // pass tests a new name.
            filenameIsInvalid = File.Exists(fullPath);
            if (filenameIsInvalid)
            {
                duplicateCounter++;
                fileName = name + duplicateCounter + ".json";
                fullPath = Path.Combine(dicPath, fileName);
             
            }
        }
        
        return fullPath;
    } 


    /// <summary>
    /// Reads every .json file in the Saves folder into containers for a save list, newest first,
    /// with one autosave moved to the top.
    /// </summary>
    public static List<DataContainer> GetSaveList()
    {
        List<DataContainer> containers = new List<DataContainer>();

        string dicPath = Path.Combine(Application.persistentDataPath, "Saves");
        if (!Directory.Exists(dicPath))
        {
            Directory.CreateDirectory(dicPath);
        }

        string[] files = Directory.GetFiles(dicPath, "*.json");


        foreach (string f in files)
        {
            // The read is outside the try, so a file that can't be read throws out of this method
            // instead of being skipped.
            string json = File.ReadAllText(f);
            try
            {
                DataContainer container = JsonUtility.FromJson<DataContainer>(json);

                if (container != null)
                {
                    containers.Add(container);
                    // Overwrites the stored path with the file's actual location, so a renamed or
                    // moved file still loads from where it was found.
                    containers[containers.Count - 1].saveInfo.path = f;
                }
                else
                {
                    Debug.Log("Mam nulla!");
                }

            } catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }

        }
        try
        {
            // Newest first by the saved dateTime; if any entry fails to parse, the exception is
            // logged and the list keeps the order the files were listed in.
            containers = containers.OrderByDescending(x => System.DateTime.Parse(x.saveInfo.dateTime)).ToList();
            
        } catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

        // Moves the first autosave in sorted order, the newest autosave when sorting worked, to
        // index 0. The break right after changing the list stops the foreach, since continuing to
        // enumerate a List after it changes throws.
        foreach (DataContainer data in containers)
        {
            if (data != null && data.saveInfo.autosave)
            {

                DataContainer pom = data;
                containers.Remove(data);
                containers.Insert(0, pom);
                break;
            }
        }

        return containers;
    }

    

    /// <summary>
    /// Path of the newest readable save of any kind, autosaves included, or null when the folder
    /// holds none.
    /// </summary>
    public static string GetLastSavePath()
    {
        List<DataContainer> containers = new List<DataContainer>();

        string dicPath = Path.Combine(Application.persistentDataPath, "Saves");
        if (!Directory.Exists(dicPath))
        {
            Directory.CreateDirectory(dicPath);
        }

        string[] files = Directory.GetFiles(dicPath, "*.json");


        foreach (string f in files)
        {
            string json = File.ReadAllText(f);
            // As in GetSaveList, a file that gives no container or no saveInfo is logged and skipped.
            try
            {
                DataContainer container = JsonUtility.FromJson<DataContainer>(json);
                container.saveInfo.path = f;
                containers.Add(container);
            } catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }

        }
        try
        {
            containers = containers.OrderByDescending(x => System.DateTime.Parse(x.saveInfo.dateTime)).ToList();

        } catch(System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

        // If a date failed to parse, the list is unsorted here, so index 0 is simply the first
        // file read.
        if (containers.Count == 0)
        {
            return null;
        }


        return containers[0].saveInfo.path;

    }

    /// <summary>
    /// Sets savePath to the first .json file in the Saves folder whose saveInfo marks it an
    /// autosave and returns true; returns false and leaves savePath unchanged when there is none.
    /// Files are taken in Directory.GetFiles order, not by date, and there is no try here, so a
    /// file that fails to read or parse throws to the caller.
    /// </summary>
    public static bool CheckAutosave(ref string savePath)
    {
        List<DataContainer> containers = new List<DataContainer>();

        string dicPath = Path.Combine(Application.persistentDataPath, "Saves");
        if (!Directory.Exists(dicPath))
        {
            Directory.CreateDirectory(dicPath);
        }

        string[] files = Directory.GetFiles(dicPath, "*.json");
        DataContainer container;
        foreach (string f in files)
        {
            string json = File.ReadAllText(f);
            container = JsonUtility.FromJson<DataContainer>(json);
            if (container != null)
            {
                if (container.saveInfo.autosave)
                {
                    savePath = f;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same free-name search as GeneratePath, in the Images folder with .png, but returns only the
    /// file name, such as Save_img3.png; that name is what the save stores, and
    /// GetPathFromImageName and LoadPNG join it back onto the folder.
    /// </summary>
    static string GenerateScreenPath(string name)
    {
        string dicPath = Path.Combine(Application.persistentDataPath, "Images");

        if (!Directory.Exists(dicPath))
        {
            Directory.CreateDirectory(dicPath);
        }

        int duplicateCounter = 0;
        bool filenameIsInvalid = true;
        string fileName = name + ".png";
        string fullPath = Path.Combine(dicPath, fileName);

        while (filenameIsInvalid)
        {
            filenameIsInvalid = File.Exists(fullPath);
            if (filenameIsInvalid)
            {
                duplicateCounter++;
                fileName = name + duplicateCounter + ".png";
                fullPath = Path.Combine(dicPath, fileName);

            }
        }

        return fileName;
    }

    /// <summary>
    /// With overwrite, reuses the image name recorded in the save at savePath so the new screenshot
    /// takes the old one's name; otherwise, or when no name could be read, a fresh Save_img name is
    /// made.
    /// </summary>
    static string TakeScreenshot(string savePath, bool overwrite)
    {
        string fileName = null;

        if (overwrite)
        {
            // This reads the existing save at savePath; a missing or unreadable one gives null.
            fileName = SaveData.GetSaveImagePath(savePath);
        }

        if (string.IsNullOrEmpty(fileName) || !overwrite)
        {
            fileName = GenerateScreenPath("Save_img");
        }

        // Capture is handed to SaveSystem with the bare file name, and the same name is returned
        // for imagePath.
        SaveSystem.instance.TakeScreenshot(fileName);

        return fileName;
    }

    
    /// <summary>
    /// Resolves fileName the same way GetPathFromImageName does and returns null when no file
    /// exists at either place.
    /// </summary>
    public static Texture2D LoadPNG(string fileName)
    {
        
        string path = fileName;
        
        if (!File.Exists(path))
            path = Path.Combine(Path.Combine(Application.persistentDataPath, "Images"), path);

        Texture2D tex = null;
        if (File.Exists(path))
        {
            var fileData = File.ReadAllBytes(path);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
        }
        return tex;
    }


}
