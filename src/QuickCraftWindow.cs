/*
 * Fills a quick-craft popup for one recipe: assigning TableItem rebuilds it with the result's icon
 * and one slot per ingredient, showing "owned / needed" in red when short and green otherwise.
 * Craft passes the same recipe to TableMenu.QuickCraft.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuickCraftWindow : MonoBehaviour
{
    [SerializeField] Transform requiredParent;
    [SerializeField] RawImage  icon;

    private TableItem _tableItem;
    public  TableItem TableItem {
        get {
            return _tableItem;
        } set {
            _tableItem = value;
            GenerateWindow();
        }
    }

    void GenerateWindow() {
        icon.texture = TableItem.readyItem.icon;

        // With 4 slots and 2 ingredients, slots 0 and 1 are filled and 2 and 3 hidden; ingredients
        // beyond the slot count are not shown.
        int itemCount = requiredParent.childCount;
        for (int i = 0; i < itemCount; i++) {
            if (i < TableItem.required.Length) {
                RequiredSlot reqSlot = requiredParent.GetChild(i).GetComponent<RequiredSlot>();

                int inventoryAmount = CheckInventory.CheckItemAmount(TableItem.required[i].item);
                int requiredAmount  = TableItem.required[i].amount;

                reqSlot.icon.texture = TableItem.required[i].item.icon;
                reqSlot.amount.text  = inventoryAmount + " / " + requiredAmount;
                reqSlot.item         = TableItem.required[i].item;
                reqSlot.amount.color = SetColor(inventoryAmount, requiredAmount);
                requiredParent.GetChild(i).gameObject.SetActive(true);
            } else {
                requiredParent.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void Craft() {
        TableMenu.instance.QuickCraft(TableItem);
    }

    /// <summary>
    /// Owning exactly the required amount counts as enough and shows green.
    /// </summary>
    Color SetColor(int inventoryAmount, int requiredAmount) {
        if (inventoryAmount < requiredAmount) {
            return Color.red;
        } else {
            return Color.green;
        }
    }
}
