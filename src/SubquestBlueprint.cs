/*
 * A step that SetNewQuest completes at once if BlueprintManager already holds craftingItem's
 * blueprint.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Take Blueprint")]
public class SubquestBlueprint : Subquest
{
    [Space(10)]
    public CraftingItem craftingItem;
}
