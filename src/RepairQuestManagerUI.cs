/*
 * Shows the items required by the oxygen filter tied to the current repair subquest. Refresh is
 * called from QuestCheck.SetNewQuest. It hides the panel unless the current subquest is exactly
 * SubquestRepair, a filter with its machine_id is registered, and that filter allows showing
 * items. Otherwise it rebuilds one slot per required item.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RepairQuestManagerUI : MonoBehaviour
{
    [SerializeField] private GameObject UI;

    [SerializeField] private Transform slotParent;
    [SerializeField] private GameObject slotPrefab;

    public static RepairQuestManagerUI instance;

    private void Awake()
    {
        // A second instance destroys its own GameObject and keeps the first as the singleton.
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    public void Refresh()
    {
        // No current step counts as not a repair step.
        if(!IsCurrentQuestRepair)
        {
            UI.SetActive(false);

            return;
        }

        // CurrentFilter reads CurrentSubquest.machine_id, so the repair-type check above has to
        // come first.
        if(CurrentFilter == null)
        {
            UI.SetActive(false);

            return;
        }

        if(!CurrentFilter.canShowItems)
        {
            UI.SetActive(false);

            return;
        }

        // Old slots are cleared before generating, otherwise each refresh would add duplicates.
        AllObjects.DestroyInsideParent(slotParent);
        GenerateUI();
        UI.SetActive(true);
    }

    private void GenerateUI()
    {
        foreach (var item in CurrentFilter.requiredItems)
        {
            CreateSlot(item);
        }
    }

    private void CreateSlot(FilterRequired filterRequired)
    {
        var slot = Instantiate(slotPrefab, slotParent);
        var slot_script = slot.GetComponent<RepairQuestSlotUI>();

        slot_script.FilterRequired = filterRequired;
    }

    // Filter Stuff
    private bool IsCurrentQuestRepair => QuestManager.instance.CurrentSubquest?.GetType() == typeof(SubquestRepair);
    private SubquestRepair CurrentSubquest => QuestManager.instance.CurrentSubquest as SubquestRepair;
    private FilterInteraction CurrentFilter => SaveSystemRefContainer.instance.oxygenFilters.FirstOrDefault(x => x.id == CurrentSubquest.machine_id);
}
