/*
 * Holds one complete save as a serializable object: JsonUtility turns it into the save file's
 * JSON, and LoadManager applies it section by section. Fields with initializers start as empty
 * objects or lists, and those without stay null until something fills them.
 */
using UnityEngine;

[System.Serializable]
public class DataContainer
{
	public SaveInfoData saveInfo = new SaveInfoData();
	public PlayerData playerData;
	public System.Collections.Generic.List<InventoryItemData> inventoryItems;
	public System.Collections.Generic.List<InventoryItemData> armorItems;
	public System.Collections.Generic.List<InventoryItemData> backpackItems;
	public StatsData statsData = new StatsData();
	public CurrentTimeData currentTime = new CurrentTimeData();
	public OxygenData oxygenData;
	public System.Collections.Generic.List<SwitchInteractionData> switchInteractions = new System.Collections.Generic.List<SwitchInteractionData>();
	public System.Collections.Generic.List<GiveInteractionData> giveInteractions = new System.Collections.Generic.List<GiveInteractionData>();
	public System.Collections.Generic.List<MapMarkerData> mapMarkersData = new System.Collections.Generic.List<MapMarkerData>();
	public System.Collections.Generic.List<TeleportMachineData> teleportMachineData = new System.Collections.Generic.List<TeleportMachineData>();
	public System.Collections.Generic.List<GateInteractionData> gateInteractionData = new System.Collections.Generic.List<GateInteractionData>();
	public System.Collections.Generic.List<BuildingBaseData> buildingBaseData = new System.Collections.Generic.List<BuildingBaseData>();
	/// <summary>
	/// World positions of removed objects and dug trees; on load, scene objects are matched to them
	/// by position.
	/// </summary>
	public System.Collections.Generic.List<Vector3> destroyedItems;
	public System.Collections.Generic.List<Vector3> dugTrees;
	public System.Collections.Generic.List<ChestData> chestsData = new System.Collections.Generic.List<ChestData>();
	public System.Collections.Generic.List<SpawnerData> spawnersData = new System.Collections.Generic.List<SpawnerData>();
	public System.Collections.Generic.List<BossSpawnerData> bossSpawnerData = new System.Collections.Generic.List<BossSpawnerData>();
	/// <summary>
	/// Not initialized here; LoadFilters searches this list, so it must be filled before loading.
	/// </summary>
	public System.Collections.Generic.List<FilterData> filterDatas;
	/// <summary>
	/// Integer ids of messages already shown, handed to the notification components on load.
	/// </summary>
	public System.Collections.Generic.List<int> spokenMessages = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> displayedGuiMessages = new System.Collections.Generic.List<int>();
	
	/// <summary>
	/// Quest and crafting state, applied by LoadQuestsData and LoadCraftingData.
	/// </summary>
	public QuestContainer questContainer; 
	public CraftingContainer craftingContainer;
}
