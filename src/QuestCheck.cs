/*
 * Drives quest progression as static helpers over QuestManager.instance. The current subquest is
 * the first one in the current quest that is not done. SetSubquestDone marks it done, fires its
 * events and help messages, and moves to the first unfinished quest once every subquest is
 * finished, then calls SetNewQuest. SetNewQuest refreshes the window and map target and prepares
 * the world for the new subquest by its exact type. Some types complete at once when their
 * condition already holds, by calling SetSubquestDone again, so a run of satisfied steps resolves
 * in one call.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using BossController;

public static class QuestCheck
{
    public static void SetSubquestDone()
    {
        QuestManager manager = QuestManager.instance;

        manager.QuestNotification();
        // Must be read before isDone is set, because afterwards this call would return the
        // following step.
        Subquest subquest = GetCurrentSubquest();
        subquest.isDone = true;

        manager.SetSubquestEvents(subquest);

        // Each help entry goes to TutorialManager in array order.
        foreach(string help in subquest.showHelp)
        {
            TutorialManager.instance.ShowMessage(help);
        }

        // IsQuestDone also sets currentQuest.isDone, so GetNextQuest below skips this quest.
        // Example: when the last of three subquests completes, the quest is flagged done and the
        // first unfinished quest in list order becomes current.
        if (IsQuestDone())
        {
            QuestNotification.instance.AddMessage(QuestType.Done, manager.currentQuest);
            // Becomes null once every quest is done; SetNewQuest below then hides the window and
            // the map target.
            manager.currentQuest = GetNextQuest();

            if(manager.currentQuest != null)
            {
                QuestNotification.instance.AddMessage(QuestType.New, manager.currentQuest);
            }
        }

        // Runs whether or not the quest changed, so the next subquest of the same quest is set up
        // too.
        SetNewQuest();
    }

    public static void SetNewQuest()
    {
        Subquest subquest = GetCurrentSubquest();

        QuestManager.instance.SetCurrentQuestWindow();

        MiniMapTarget.instance.RefreshQuestTarget();

        if (subquest == null)
        {
            return;
        }

        // Types are compared exactly, so a subclass of one of these types matches no branch and
        // gets no setup.
        if (subquest.GetType() == typeof(SubquestTalk))
        {
            SetSubquestTalk(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestRepair))
        {
            SetSubquestRepair(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestWait))
        {
            SetSubqestWait(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestTake))
        {
            SetSubquestTake(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestGive))
        {
            SetSubquestGive(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestSwitch))
        {
            SetSubquestSwitch(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestCamp))
        {
            SetSubquestCamp(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestBlueprint))
        {
            SetSubquestBlueprint(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestGate))
        {
            SetSubquestGate(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestCraft))
        {
            SetSubquestCraft(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestKill))
        {
            SetSubquestKill(subquest);
        }
        else if (subquest.GetType() == typeof(SubquestPlace))
        {
            // A Place step enables the GiveQuestItem whose id equals placeID, using the same
            // lookup as Give.
            FindGiveInteraction(((SubquestPlace)subquest).placeID).canUse = true;
        }

        // Refreshed last, after any recursive completions above have settled the current subquest.
        RepairQuestManagerUI.instance.Refresh();
    }

    /// <summary>
    /// Set talk to npc ui
    /// </summary>
    /// <param name="subquest"></param>
    private static void SetSubquestTalk(Subquest subquest)
    {
        SubquestTalk sb = (SubquestTalk)subquest;

        // NPCs are matched by their interactableItem id.
        NpcInteraction npc = FindNpc(sb.npc.id);

        npc.SetDialogue(sb.dialogue_id);

        if (sb.teleportTargetNPC != null)
        {
            npc.SetPosition(sb.teleportTargetNPC);
        }

        if (!string.IsNullOrEmpty(sb.animationTrigger))
        {
            npc.SetAnimationState(sb.animationTrigger);
        }
    }

    /// <summary>
    /// Repeats only the teleport part of SetSubquestTalk and leaves the dialogue untouched.
    /// QuestManager.SetNpcPosition calls it.
    /// </summary>
    public static void MoveNPC(SubquestTalk subquestTalk)
    {
        NpcInteraction npc = FindNpc(subquestTalk.npc.id);

        if (subquestTalk.teleportTargetNPC != null)
        {
            npc.SetPosition(subquestTalk.teleportTargetNPC);
        }
    }

    /// <summary>
    /// Repeats only the animation part of SetSubquestTalk.
    /// </summary>
    public static void SetAnimationNPC(SubquestTalk subquestTalk)
    {
        NpcInteraction npc = FindNpc(subquestTalk.npc.id);

        if (!string.IsNullOrEmpty(subquestTalk.animationTrigger))
        {
            npc.SetAnimationState(subquestTalk.animationTrigger);
        }
    }

    /// <summary>
    /// Set repair machine ui
    /// </summary>
    /// <param name="subquest"></param>
    private static void SetSubquestRepair(Subquest subquest)
    {
        SubquestRepair sb = (SubquestRepair)subquest;

        FilterInteraction machine = FindOxygenFilter(sb.machine_id);

        // Only unlocks repairing here, and completion is not handled in this class.
        machine.canRepair = true;
    }

    private static void SetSubqestWait(Subquest subquest)
    {
        SubquestWait sb = (SubquestWait)subquest;

        // Stores the number of days on DayNightCycle, and completion is not handled here.
        DayNightCycle.instance.waitDays = sb.days;
    }

    private static void SetSubquestTake(Subquest subquest)
    {
        SubquestTake sb = (SubquestTake)subquest;

        // If the item is already in the quest inventory, the step completes immediately. Otherwise
        // nothing is set up here.
        if (CheckIsTaken(sb.item.id))
        {
            SetSubquestDone();

            return;
        }
    }

    /// <summary>
    /// Set give item interaction
    /// </summary>
    private static void SetSubquestGive(Subquest subquest)
    {
        SubquestGive sb = (SubquestGive)subquest;

        GiveQuestItem give = FindGiveInteraction(sb.id);

        give.canUse = true;
    }

    private static void SetSubquestSwitch(Subquest subquest)
    {
        SubquestSwitch sb = (SubquestSwitch)subquest;

        SwitchInteraction switch_interaction = FindSwitch(sb.switch_id);

        switch_interaction.canUse = true;
    }

    private static void SetSubquestCamp(Subquest subquest)
    {
        SubquestCamp sb = (SubquestCamp)subquest;

        BuildingBase camp = FindCamp(sb.base_id);

        // A camp that is already active completes the step at once.
        if (camp.isActive)
        {
            SetSubquestDone();
            return;
        }
    }

    private static void SetSubquestCraft(Subquest subquest)
    {
        SubquestCraft sb = (SubquestCraft)subquest;

        // Searches the active BuiltItem components under builtItemsParent, and the first one with
        // a matching crafting item id completes the step.
        foreach (var builtItem in BuildingMode.instance.builtItemsParent.GetComponentsInChildren<BuiltItem>())
        {
            if (builtItem.craftingItem.id == sb.item.id)
            {
                SetSubquestDone();

                return;
            }
        }
    }

    private static void SetSubquestBlueprint(Subquest subquest)
    {
        SubquestBlueprint sb = (SubquestBlueprint)subquest;

        if (CheckIsBlueprintTaken(sb.craftingItem.id))
        {
            SetSubquestDone();

            return;
        }
    }

    private static void SetSubquestGate(Subquest subquest)
    {
        SubquestGate sb = (SubquestGate)subquest;

        if(CheckIsGateOpen(sb.gateID))
        {
            SetSubquestDone();

            return;
        }
    }

    private static void SetSubquestKill(Subquest subquest)
    {
        SubquestKill subquestKill = (SubquestKill)subquest;

        // The first spawner whose BossID matches is used.
        var spawner = SaveSystemRefContainer.instance.bossSpawners
            .Where(x => x.BossID == subquestKill.bossID)
            .FirstOrDefault();

        // With no matching spawner the subquest stays pending.
        if (spawner == null)
        {
            return;
        }

        if (spawner.IsDead)
        {
            SetSubquestDone();
        }
    }

    private static Quest GetNextQuest()
    {
        // List order is quest id order, set by QuestManager.LoadQuests, so the lowest unfinished
        // id wins.
        foreach (var item in QuestManager.instance.quests)
        {
            if (!item.isDone)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Marks the current quest done as a side effect when it returns true, and an empty subquest
    /// array counts as done.
    /// </summary>
    public static bool IsQuestDone()
    {
        Quest currentQuest = QuestManager.instance.currentQuest;

        foreach (var item in currentQuest.subquests)
        {
            if (!item.isDone)
            {
                return false;
            }
        }

        currentQuest.isDone = true;

        return true;
    }

    /// <summary>
    /// Example: with subquests [done, open, open] the second is returned. All done or no current
    /// quest returns null.
    /// </summary>
    public static Subquest GetCurrentSubquest()
    {
        Quest currentQuest = QuestManager.instance.currentQuest;

        if (currentQuest == null)
        {
            return null;
        }

        foreach (var item in currentQuest.subquests)
        {
            if (!item.isDone)
            {
                return item;
            }
        }

        return null;
    }

    private static NpcInteraction FindNpc(int id)
    {
        // Each Find helper scans the scene's loaded active objects on every call and returns null
        // when nothing matches.
        return Object.FindObjectsOfType<NpcInteraction>().Where(x => x.interactableItem.id == id).FirstOrDefault();
    }

    private static FilterInteraction FindOxygenFilter(int id)
    {
        return Object.FindObjectsOfType<FilterInteraction>().Where(x => x.id == id).FirstOrDefault();
    }

    private static GiveQuestItem FindGiveInteraction(int id)
    {
        return Object.FindObjectsOfType<GiveQuestItem>().Where(x => x.id == id).FirstOrDefault();
    }

    private static SwitchInteraction FindSwitch(int id)
    {
        return Object.FindObjectsOfType<SwitchInteraction>().Where(x => x.switch_id == id).FirstOrDefault();
    }

    private static BuildingBase FindCamp(int id)
    {
        return Object.FindObjectsOfType<BuildingBase>().Where(x => x.baseID == id).FirstOrDefault();
    }

    /// <summary>
    /// Taken means the quest inventory holds an item with this id.
    /// </summary>
    private static bool CheckIsTaken(int id)
    {
        foreach (var item in QuestInventory.instance.questItems)
        {
            if (item.id == id)
            {
                return true;
            }
        }

        return false;
    }

    private static bool CheckIsBlueprintTaken(int id)
    {
        foreach (var item in BlueprintManager.instance.blueprints)
        {
            if (item.id == id)
            {
                return true;
            }
        }

        return false;
    }

    private static bool CheckIsGateOpen(int id)
    {
        // A gate that is not registered counts as not open.
        var gate = SaveSystemRefContainer.instance.gateInteractions.Where(x => x.GateID == id).FirstOrDefault();

        if(gate == null)
        {
            return false;
        }

        return gate.IsActive;
    }

    /// <summary>
    /// Done quests are returned in list order.
    /// </summary>
    public static Quest[] GetDoneQuests()
    {
        List<Quest> doneList = new List<Quest>();

        foreach (var quest in QuestManager.instance.quests)
        {
            if (quest.isDone)
            {
                doneList.Add(quest);
            }
        }

        return doneList.ToArray();
    }
}
