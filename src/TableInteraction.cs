/*
 * Opens the crafting table menu for this object's TableItemType when the player interacts with it,
 * and closes it again on EndInteraction.
 */
using UnityEngine;

public class TableInteraction : Interactable
{
    public TableItemType type;
    TableMenu tableMenu;

    void Start()
    {
        // Cached in Start, so Interaction depends on Start having run.
        tableMenu = TableMenu.instance;
    }

    public override void Interaction()
    {
        base.Interaction();

        tableMenu.currentType = type;
        tableMenu.active = true;

        ControllerSettings.instance.setInteractionFlags = true;

        // Invoking a delegate with no subscribers would throw, hence the null check.
        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null) {
            PlayerInventoryNavigation.instance.onSlotChangedCallback();
        }

        // Forces the game clock to run while the table menu is open.
        Time.timeScale = 1;
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
        tableMenu.active = false;

        ControllerSettings.instance.setInteractionFlags = false;
    }

}
