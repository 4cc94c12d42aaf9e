using UnityEngine;

/// <summary>
/// The in-game cursor: the interaction cursor while the mouse targets an interactable, the normal
/// one otherwise.
/// </summary>
public class CursorInteraction : MonoBehaviour
{
    public Texture2D normalCursor;
    public Texture2D interactionCursor;
    public Vector2 hotspot;

    private MouseInteraction mouse;
    private bool overTarget;

    private void Start()
    {
        mouse = GetComponent<MouseInteraction>();
        Cursor.SetCursor(normalCursor, hotspot, CursorMode.Auto);
    }

    private void Update()
    {
        bool hasTarget = mouse.currentTarget != null;
        // The cursor is set only when the state changes.
        if (hasTarget == overTarget)
        {
            return;
        }

        overTarget = hasTarget;
        Cursor.SetCursor(overTarget ? interactionCursor : normalCursor, hotspot, CursorMode.Auto);
    }
}
