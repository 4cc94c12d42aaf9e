/*
 * A step that SetNewQuest completes at once if the quest inventory already holds an item with
 * item's id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Take")]
public class SubquestTake : Subquest
{
    [Space(10)]
    public Item item;
}
