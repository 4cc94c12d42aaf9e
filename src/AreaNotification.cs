using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the name of a newly discovered area for a while.
/// </summary>
public class AreaNotification : MonoBehaviour
{
    [Header("Area Window")]
    public GameObject window;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI areaName;
    public float showTime = 4f;

    public static AreaNotification instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        window.SetActive(false);
    }

    /// <summary>
    /// A newer area replaces the one on screen and restarts the time.
    /// </summary>
    public void AddNotification(MapMarker marker)
    {
        StopAllCoroutines();
        StartCoroutine(ShowCoroutine(marker.name));
    }

    IEnumerator ShowCoroutine(string name)
    {
        titleText.text = LanguageManager.GetNotification("New area discovered", 56);
        areaName.text = name;
        window.SetActive(true);

        yield return new WaitForSeconds(showTime);

        window.SetActive(false);
    }
}
