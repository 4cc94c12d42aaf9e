/*
 * Points minimap arrows toward the current quest target and an extra target each frame. The
 * arrow's rotation combines the flat bearing to the target with the camera's yaw. It is shown only
 * farther than hideDistance and hidden while Map shows an overwritten or locked player position.
 * The quest target comes only from RefreshQuestTarget.
 */
using UnityEngine;

public class MiniMapTarget : MonoBehaviour
{
    public Transform questPointerCenter;
    public GameObject questPointer;
    public Transform extraPointerCenter;
    public GameObject extraPointer;
    Subquest currentSubquest;
    Transform player;
    Vector3 questTarget;

    [HideInInspector]
    public Vector3 extraTarget;

    public float hideDistance = 21f;
    float distance;

    /// <summary>
    /// Stays false until RefreshQuestTarget finds a subquest with a target marker.
    /// </summary>
    bool canShow;

    public static MiniMapTarget instance;
    /// <summary>
    /// With these Map options, the player's transform no longer matches the map position.
    /// </summary>
    bool HideMinimapTarget => Map.instance.useLockedPlayerPosition || Map.instance.useOverwrittenPosition;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        player = PlayerController.instance.transform;
    }

    void Update()
    {
        ShowQuestTarget();
        ShowExtraTarget();
    }

    void ShowQuestTarget()
    {
        if (!canShow || currentSubquest == null || HideMinimapTarget)
        {
            if (questPointer.activeSelf)
            {
                questPointer.SetActive(false);
            }
            return;
        }

        RotateToTarget(questTarget, questPointerCenter);
        ShowPointer(questPointer);
    }

    void ShowExtraTarget()
    {
        // When the flag is off, this returns without touching the pointer, which keeps its last
        // state.
        if (!MapZoom.instance.isExtraMarkerActive) return;

        if (HideMinimapTarget)
        {
            if (extraPointer.activeSelf)
            {
                extraPointer.SetActive(false);
            }
            return;
        }

        RotateToTarget(extraTarget, extraPointerCenter);
        ShowPointer(extraPointer);
    }

    void RotateToTarget(Vector3 target, Transform pointerCenter)
    {
        Vector3 playerPosition = new Vector3(player.position.x, 0f, player.position.z);
        Vector3 targetPosition = new Vector3(target.x, 0f, target.z);

        // The height is flattened so only the horizontal bearing counts. If the player stands on
        // the target the vector is zero, but the distance is then 0 and the pointer hides.
        Quaternion lookRotation = Quaternion.LookRotation(targetPosition - playerPosition, Vector3.up);
        float cameraYRotation = Camera.main.transform.rotation.eulerAngles.y;

        // Example: a target due east (bearing 90) with camera yaw 0 gives z -90, a quarter turn
        // clockwise.
        Quaternion newRotation = Quaternion.Euler(0f, 0f, -lookRotation.eulerAngles.y + cameraYRotation);

        pointerCenter.rotation = newRotation;
        // ShowPointer reads this field, so it must run after RotateToTarget for the same target.
        distance = Vector3.Distance(playerPosition, targetPosition);
    }

    void ShowPointer(GameObject pointer)
    {
        // With the default 21, a target 21 units away or closer hides the arrow.
        if (distance > hideDistance)
        {
            pointer.SetActive(true);
        }
        else
        {
            pointer.SetActive(false);
        }
    }

    public void RefreshQuestTarget()
    {
        // Callers must invoke this when the quest changes; Update never refreshes the target
        // itself.
        currentSubquest = QuestCheck.GetCurrentSubquest();
        if (currentSubquest == null)
        {
            canShow = false;
            return;
        }

        if (currentSubquest.targetMarker != null)
        {
            questTarget = currentSubquest.targetMarker.worldPosition;
            canShow = true;
        }
        else
        {
            canShow = false;
        }
    }
}
