/*
 * A step that SetNewQuest completes at once if a built item with item's id already exists.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Craft")]
public class SubquestCraft : Subquest
{
    public CraftingItem item;
}
