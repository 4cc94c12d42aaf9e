using UnityEngine;

/// <summary>
/// World to canvas conversion for UI kept over world points.
/// </summary>
public static class ConvertPosition
{
    /// <summary>
    /// The anchored position, in canvas units from the canvas centre, of the screen point of a world
    /// position. The canvas is the one RatioChanger sits on.
    /// </summary>
    public static Vector2 WorldToGUI(Vector3 position)
    {
        RectTransform canvas = (RectTransform)RatioChanger.instance.transform;
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(position);

        float x = screenPoint.x / Screen.width * canvas.sizeDelta.x - canvas.sizeDelta.x * 0.5f;
        float y = screenPoint.y / Screen.height * canvas.sizeDelta.y - canvas.sizeDelta.y * 0.5f;

        return new Vector2(x, y);
    }
}
