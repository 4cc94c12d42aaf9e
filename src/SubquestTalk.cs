/*
 * A step that sets an NPC's dialogue, and can also teleport the NPC to a marker or fire an
 * animation trigger.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Talk")]
public class SubquestTalk : Subquest
{
    [Space(10)]
    public InteractableItem npc;
    public int dialogue_id;

    [Space(10)]
    public Item endTalkItem;
    public Item endTalkTakeItem;

    [Space(10)]
    public Marker teleportTargetNPC;

    /// <summary>
    /// When empty, the NPC's animation is left unchanged.
    /// </summary>
    public string animationTrigger;

    public bool blinkAfterTalk;
}
