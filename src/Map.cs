/*
 * Maps world positions onto map-space positions around worldCenter, scaled by a fixed factor per
 * biome. Refresh places the player marker and the current subquest's target marker.
 * CalculateWorldPosition inverts the same mapping for a map transform. The component also keeps a
 * duplicate-free list of discovered markers, which MapMarker adds to when it becomes active. The
 * static instance is set in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Map : MonoBehaviour
{
    [Header("References")]
    public Texture2D undiscoveredSign;

    [Header("MapScale")]
    public Transform map1;
    public Transform map2;
    public Transform world1;
    public Transform world2;
    public Transform worldCenter;

    [Space(10f)]
    public GameObject playerMarker;
    public GameObject targetMarker;
    [Header("All areas")]
    public List<MapMarker> allMarkers = new List<MapMarker>();
    [Header("Discovered areas")]
    public List<MapMarker> discoveredMarkers = new List<MapMarker>();
    [Space(10f)]
    public Transform markersParent;

    [Space(10f)]
    public GameObject miniMap;

    [Header("Overwriten Player Map Position")]
    public bool useOverwrittenPosition;
    public Vector3 overwrittenPositionVector;

    [Space(10f)]
    public bool useLockedPlayerPosition;
    public Vector3 lockedPlayerPosition;

    public static Map instance;

    // COMPUTED FIELDS
    public float MapScale => GetMapScale();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The inspector list is replaced with the MapMarker objects found at start.
        allMarkers = FindObjectsOfType<MapMarker>().ToList();
    }

    public void Refresh()
    {
        RefreshPlayerMarker();
        RefreshTargetMarker();
    }

    void RefreshPlayerMarker()
    {
        DayNightCycle dayNightCycle = DayNightCycle.instance;

        Vector3 height = PlayerController.instance.transform.position;
        if (useOverwrittenPosition)
        {
            height += overwrittenPositionVector;
        }
        else if (useLockedPlayerPosition)
        {
            height = lockedPlayerPosition;
        }

        // While inside, the last outside position is used, and both the offset and the lock are
        // ignored.
        Vector3 position = dayNightCycle.inside ? dayNightCycle.lastOutsidePos : height;
        playerMarker.transform.localPosition = ConvertToPixels(position);
    }

    void RefreshTargetMarker()
    {
        // The marker is hidden first, so it stays hidden when there is no subquest or no target
        // marker.
        targetMarker.SetActive(false);
        Subquest subquest = QuestCheck.GetCurrentSubquest();
        if (subquest == null) return;
        if (subquest.targetMarker == null) return;
        targetMarker.transform.localPosition = ConvertToPixels(subquest.targetMarker.worldPosition);
        targetMarker.SetActive(true);
    }

    Vector2 ConvertToPixels(Vector3 position)
    {
        // World x becomes map x and world z becomes map y. Example: worldCenter x 100, position x
        // 150 and scale 1.95 give 97.5.
        float targetX = (position.x - worldCenter.position.x) * MapScale;
        float targetZ = (position.z - worldCenter.position.z) * MapScale;

        return new Vector2(targetX, targetZ);
    }

    public Vector3 CalculateWorldPosition(Transform sign)
    {
        Vector3 position = sign.localPosition;

        // This inverts ConvertToPixels: 97.5 / 1.95 + 100 gives back 150. The height is always set
        // to 0.
        float worldX = position.x * (1f / MapScale) + worldCenter.position.x;
        float worldZ = position.y * (1f / MapScale) + worldCenter.position.z;

        return new Vector3(worldX, 0f, worldZ);
    }

    float CalculateMapScale()
    {
        Vector2 world1Position = new Vector2(world1.position.x, world1.position.z);
        Vector2 world2Position = new Vector2(world2.position.x, world2.position.z);
        float distanceInWorld = Vector2.Distance(world1Position, world2Position);
        float distanceInMap = Vector2.Distance(map1.localPosition, map2.localPosition);

        return distanceInWorld / distanceInMap;
    }

    float GetMapScale()
    {
        // Without a DayNightCycle, and for any unlisted biome, the scale falls back to 1.95.
        if (DayNightCycle.instance == null) return 1.95f;

        switch (DayNightCycle.instance.currentBiome)
        {
            case BiomeType.Forest:
                return 1.95f;
            case BiomeType.Desert:
                return 2f;
            case BiomeType.RedDesert:
                return 2.02f;
            case BiomeType.Swamp:
                return 1.95f;
            default:
                return 1.95f;
        }
    }

    public void AddArea(MapMarker area)
    {
        // MapMarker calls this every time it becomes active, so repeat calls are ignored here.
        if (discoveredMarkers.Contains(area)) return;

        discoveredMarkers.Add(area);
    }
}
