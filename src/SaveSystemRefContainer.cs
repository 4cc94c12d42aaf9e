/*
 * Keeps one list for each kind of persistent scene object, so that other code can reach all of
 * them. AddToContainer and RemoveFromContainer pick the list by the object's runtime type and keep
 * each list free of duplicates. GetDefaultData instead rebuilds every list from the objects found
 * in the scene, and the static instance set in Awake is how callers reach this container.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SaveSystemRefContainer : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this field, so with several containers the last one to wake is the one callers
    /// see.
    /// </summary>
    public static SaveSystemRefContainer instance;

    // All persistent objects
    public List<FilterInteraction> oxygenFilters = new List<FilterInteraction>();
    public List<SwitchInteraction> switchInteractions = new List<SwitchInteraction>();
    public List<GiveQuestItem> giveQuestItems = new List<GiveQuestItem>();
    public List<TeleportMachineInteraction> teleportMachineInteractions = new List<TeleportMachineInteraction>();
    public List<GateInteraction> gateInteractions = new List<GateInteraction>();
    public List<BuildingBase> buildingBases = new List<BuildingBase>();
    public List<CookingInteraction> cookingInteractions = new List<CookingInteraction>();
    public List<ChestInteraction> chestInteractions = new List<ChestInteraction>();
    public List<Spawner> spawners = new List<Spawner>();
    /// <summary>
    /// BossSpawner is named with its namespace, because this file does not import BossController.
    /// </summary>
    public List<BossController.BossSpawner> bossSpawners = new List<BossController.BossSpawner>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so disabled ones are left out. Each list is
    /// replaced outright, which drops anything added earlier through AddToContainer.
    /// </summary>
    void GetDefaultData()
    {
        oxygenFilters = FindObjectsOfType<FilterInteraction>().ToList();
        switchInteractions = FindObjectsOfType<SwitchInteraction>().ToList();
        giveQuestItems = FindObjectsOfType<GiveQuestItem>().ToList();
        teleportMachineInteractions = FindObjectsOfType<TeleportMachineInteraction>().ToList();
        gateInteractions = FindObjectsOfType<GateInteraction>().ToList();
        buildingBases = FindObjectsOfType<BuildingBase>().ToList();
        cookingInteractions = FindObjectsOfType<CookingInteraction>().ToList();
        chestInteractions = FindObjectsOfType<ChestInteraction>().ToList();
        spawners = FindObjectsOfType<Spawner>().ToList();
        bossSpawners = FindObjectsOfType<BossController.BossSpawner>().ToList();
    }

    /// <summary>
    /// The object is tested against the types in this order and goes only into the first list whose
    /// type it matches. A class deriving from two listed types would land in the earlier one alone.
    /// Null or an unlisted type changes nothing.
    /// </summary>
    public void AddToContainer(Object item)
    {
        if (item is FilterInteraction filter)
        {
            // The Contains check means registering the same object twice leaves one entry. It is a
            // linear scan, so its cost grows with the list length.
            if (!oxygenFilters.Contains(filter)) oxygenFilters.Add(filter);
        }
        else if (item is SwitchInteraction switchInteraction)
        {
            if (!switchInteractions.Contains(switchInteraction)) switchInteractions.Add(switchInteraction);
        }
        else if (item is GiveQuestItem giveQuestItem)
        {
            if (!giveQuestItems.Contains(giveQuestItem)) giveQuestItems.Add(giveQuestItem);
        }
        else if (item is TeleportMachineInteraction teleportMachine)
        {
            if (!teleportMachineInteractions.Contains(teleportMachine)) teleportMachineInteractions.Add(teleportMachine);
        }
        else if (item is BuildingBase buildingBase)
        {
            if (!buildingBases.Contains(buildingBase)) buildingBases.Add(buildingBase);
        }
        else if (item is CookingInteraction cookingInteraction)
        {
            if (!cookingInteractions.Contains(cookingInteraction)) cookingInteractions.Add(cookingInteraction);
        }
        else if (item is ChestInteraction chestInteraction)
        {
            if (!chestInteractions.Contains(chestInteraction)) chestInteractions.Add(chestInteraction);
        }
        else if (item is Spawner spawner)
        {
            if (!spawners.Contains(spawner)) spawners.Add(spawner);
        }
        else if (item is GateInteraction gate)
        {
            if (!gateInteractions.Contains(gate)) gateInteractions.Add(gate);
        }
        else if (item is BossController.BossSpawner bossSpawner)
        {
            if (!bossSpawners.Contains(bossSpawner)) bossSpawners.Add(bossSpawner);
        }
    }

    /// <summary>
    /// Mirrors AddToContainer with the same type order. Removing an object that was never added, or
    /// passing null or an unlisted type, changes nothing.
    /// </summary>
    public void RemoveFromContainer(Object item)
    {
        if (item is FilterInteraction filter)
        {
            if (oxygenFilters.Contains(filter)) oxygenFilters.Remove(filter);
        }
        else if (item is SwitchInteraction switchInteraction)
        {
            if (switchInteractions.Contains(switchInteraction)) switchInteractions.Remove(switchInteraction);
        }
        else if (item is GiveQuestItem giveQuestItem)
        {
            if (giveQuestItems.Contains(giveQuestItem)) giveQuestItems.Remove(giveQuestItem);
        }
        else if (item is TeleportMachineInteraction teleportMachine)
        {
            if (teleportMachineInteractions.Contains(teleportMachine)) teleportMachineInteractions.Remove(teleportMachine);
        }
        else if (item is BuildingBase buildingBase)
        {
            if (buildingBases.Contains(buildingBase)) buildingBases.Remove(buildingBase);
        }
        else if (item is CookingInteraction cookingInteraction)
        {
            if (cookingInteractions.Contains(cookingInteraction)) cookingInteractions.Remove(cookingInteraction);
        }
        else if (item is ChestInteraction chestInteraction)
        {
            if (chestInteractions.Contains(chestInteraction)) chestInteractions.Remove(chestInteraction);
        }
        else if (item is Spawner spawner)
        {
            if (spawners.Contains(spawner)) spawners.Remove(spawner);
        }
        else if (item is GateInteraction gate)
        {
            if (gateInteractions.Contains(gate)) gateInteractions.Remove(gate);
        }
        else if (item is BossController.BossSpawner bossSpawner)
        {
            if (bossSpawners.Contains(bossSpawner)) bossSpawners.Remove(bossSpawner);
        }
    }
}
