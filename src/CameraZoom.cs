/*
 * Each press of Z steps the sibling ThirdPersonCamera's offset through 10, 11, 12, 13 and 14, then
 * wraps back to 10.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    private ThirdPersonCamera tps;

    private void Start()
    {
        tps = GetComponent<ThirdPersonCamera>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            SetZoom();
            // The camera's offset is overwritten, so any zoom the camera set by itself is replaced
            // with this counter's value.
            tps.offset = currentZoom;
        }
    }

    private int currentZoom = 10;
    private void SetZoom()
    {
        // From 14, adding 1 gives 15, which wraps to 10.
        currentZoom += 1;
        if (currentZoom > 14)
        { 
            currentZoom = 10;
        }
        currentZoom = Mathf.Clamp(currentZoom, 10, 14);
    }
}
