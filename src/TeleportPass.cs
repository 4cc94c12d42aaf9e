/*
 * Allows teleporting once progress reaches a given subquest. It is usable when no subquest is
 * current.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Teleport Pass", menuName = "Quest System/TeleportPass")]
public class TeleportPass : ScriptableObject
{
    public Subquest subquest;

    public bool CanUseTeleport => CanUse();

    private bool CanUse()
    {
        Subquest currentSubquest = QuestManager.instance.CurrentSubquest;

        if(currentSubquest == null)
        {
            return true;
        }

        // Example: a pass for subquest id 5 allows teleporting when the current id is 5 or more,
        // and refuses when it is 4.
        return currentSubquest.subquest_id >= subquest.subquest_id;
    }
}
