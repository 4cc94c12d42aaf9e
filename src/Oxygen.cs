using UnityEngine;

/// <summary>
/// The world's oxygen line: there is air only above the height of the current level. Each
/// repaired filter raises currentLevel, which brings the line down; the toxic fog sits on it.
/// </summary>
public class Oxygen : MonoBehaviour
{
    [System.Serializable]
    public class OxygenLevel
    {
        public float height;
    }

    [Header("Oxygen Levels")]
    public OxygenLevel[] oxygenLevels;
    [SerializeField] private int _currentLevel;

    [Header("Fog")]
    public GameObject highQualityFog;
    public GameObject lowQualityFog;
    private bool _useHighQualityFog = true;

    public delegate void OnOxygenChanged();
    public OnOxygenChanged onOxygenChangedCallback;

    public static Oxygen instance;

    /// <summary>
    /// Setting the level moves the fog and tells the camps to check their height again.
    /// </summary>
    public int currentLevel
    {
        get { return _currentLevel; }
        set
        {
            _currentLevel = value;
            RefreshFogOxygenEffect();

            if (onOxygenChangedCallback != null)
            {
                onOxygenChangedCallback.Invoke();
            }
        }
    }

    public bool useHighQualityFog
    {
        get { return _useHighQualityFog; }
        set
        {
            _useHighQualityFog = value;
            RefreshFogOxygenEffect();
        }
    }

    private float OxygenHeight => oxygenLevels[_currentLevel].height;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        RefreshFogOxygenEffect();
    }

    /// <summary>
    /// Whether the player breathes where he stands.
    /// </summary>
    public bool hasOxygen()
    {
        return hasOxygen(PlayerController.instance.transform.position);
    }

    /// <summary>
    /// The line itself has no oxygen: only a point strictly above it has.
    /// </summary>
    public bool hasOxygen(Vector3 position)
    {
        return position.y > OxygenHeight;
    }

    /// <summary>
    /// Shows the fog of the chosen quality on the oxygen line while the player is outside, and
    /// hides it inside buildings and caves.
    /// </summary>
    public void RefreshFogOxygenEffect()
    {
        bool outside = !DayNightCycle.instance.inside;

        SetFog(highQualityFog, outside && _useHighQualityFog);
        SetFog(lowQualityFog, outside && !_useHighQualityFog);
    }

    private void SetFog(GameObject fog, bool show)
    {
        Vector3 position = fog.transform.position;
        position.y = OxygenHeight;
        fog.transform.position = position;

        fog.SetActive(show);
    }
}
