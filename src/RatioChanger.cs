/*
 * Picks a CanvasScaler match mode from the screen aspect ratio: at 1.45 or below it weighs width
 * and height equally, and wider screens match height only. Awake reads the main camera's aspect;
 * Refresh applies a given ratio instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatioChanger : MonoBehaviour
{
    CanvasScaler canvasScaler;
    float ratio = 1.5f;

    public static RatioChanger instance;
    void Awake()
    {
        instance = this;
        canvasScaler = GetComponent<CanvasScaler>();
        SetCanvasRatio();
    }

    public void Refresh(float ratioValue)
    {
        canvasScaler = GetComponent<CanvasScaler>();
        SetCanvasRatio(ratioValue);
    }

    void SetCanvasRatio()
    {
        ratio = GetRatio();

        // For example, 4:3 gives 1.33 and a match of 0.5, while 16:9 gives 1.78 and a match of 1.
        if (ratio <= 1.45f)
            canvasScaler.matchWidthOrHeight = 0.5f;
        else
            canvasScaler.matchWidthOrHeight = 1f;
    }

    void SetCanvasRatio(float ratioValue)
    {
        if (ratioValue <= 1.45f)
            canvasScaler.matchWidthOrHeight = 0.5f;
        else
            canvasScaler.matchWidthOrHeight = 1f;
    }

    float GetRatio()
    {
        float ratioValue = Camera.main.aspect;
        return ratioValue;
    }
}
