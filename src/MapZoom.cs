using UnityEngine;

/// <summary>
/// The world map's zoom and the player's own extra marker, which the minimap points at.
/// </summary>
public class MapZoom : MonoBehaviour
{
    [Header("Zoom")]
    public Transform mapContent;
    public float zoomStep = 0.25f;
    public float minZoom = 1f;
    public float maxZoom = 3f;

    [Header("Extra Marker")]
    public GameObject extraMarker;

    private float currentZoom = 1f;
    private Vector3 startPosition;

    public bool isExtraMarkerActive
    {
        get { return extraMarker.activeSelf; }
        set
        {
            extraMarker.SetActive(value);

            // The minimap leaves its pointer as it was once the marker is off, so it is hidden here.
            if (!value)
            {
                MiniMapTarget.instance.extraPointer.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The marker's position on the map, in the same local space as the other map markers.
    /// </summary>
    public Vector2 currentExtraMarkerPosition
    {
        get { return extraMarker.transform.localPosition; }
        set { extraMarker.transform.localPosition = value; }
    }

    public static MapZoom instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        startPosition = mapContent.localPosition;
    }

    private void Update()
    {
        // Worked out every frame, because the map scale follows the current biome.
        if (isExtraMarkerActive)
        {
            MiniMapTarget.instance.extraTarget = Map.instance.CalculateWorldPosition(extraMarker.transform);
        }

        if (mapContent.gameObject.activeInHierarchy)
        {
            Zoom(Input.mouseScrollDelta.y);
        }
    }

    /// <summary>
    /// Each scroll step changes the scale by zoomStep, keeping the map point under the mouse in
    /// place; back at minZoom the map returns to its start position.
    /// </summary>
    private void Zoom(float scroll)
    {
        if (scroll == 0f)
        {
            return;
        }

        float zoom = Mathf.Clamp(currentZoom + scroll * zoomStep, minZoom, maxZoom);
        Vector3 mouse = Input.mousePosition;

        mapContent.position = mouse + (mapContent.position - mouse) * (zoom / currentZoom);
        mapContent.localScale = Vector3.one * zoom;
        currentZoom = zoom;

        if (currentZoom == minZoom)
        {
            mapContent.localPosition = startPosition;
        }
    }

    /// <summary>
    /// A click on the map puts the extra marker under the mouse.
    /// </summary>
    public void PlaceExtraMarker()
    {
        extraMarker.transform.position = Input.mousePosition;
        isExtraMarkerActive = true;
    }
}
