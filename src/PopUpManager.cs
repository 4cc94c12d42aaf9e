using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Damage and message pop-ups over world points, taken in turn from a ring of AnchorGUI objects
/// under this canvas object.
/// </summary>
public class PopUpManager : MonoBehaviour
{
    public GameObject popUpPrefab;
    public int poolSize = 10;

    private List<AnchorGUI> popUps = new List<AnchorGUI>();
    private int index;

    public static PopUpManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        for (int i = 0; i < poolSize; i++)
        {
            GameObject popUp = Instantiate(popUpPrefab, transform, false);
            popUp.SetActive(false);
            popUps.Add(popUp.GetComponent<AnchorGUI>());
        }
    }

    public void AddNotification(Vector3 position, int value)
    {
        GetPopUp().SetGUI(position, value);
    }

    public void AddNotification(Vector3 position, string text)
    {
        GetPopUp().SetGUI(position, text);
    }

    /// <summary>
    /// With poolSize N the (N+1)th pop-up reuses the first one. It is switched off first, so its
    /// effect starts again when SetGUI switches it on.
    /// </summary>
    private AnchorGUI GetPopUp()
    {
        AnchorGUI popUp = popUps[index];
        index = (index + 1) % popUps.Count;

        popUp.gameObject.SetActive(false);
        return popUp;
    }
}
