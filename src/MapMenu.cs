/*
 * Holds the map screen's title text. Assigning mapText updates the label, and assigning null shows
 * the localized world map title from LanguageManager.GetNotification with its fallback text and
 * id.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MapMenu : MonoBehaviour
{
    public AudioClip teleportSound;

    public TextMeshProUGUI topMapText;
    private string _mapText;
    public string mapText 
    { 
        get { return _mapText; } 
        set 
        {
            // Null stands for "no specific area", so the stored value is never null after a set.
            if (value == null)
            {
                _mapText = LanguageManager.GetNotification("World Map", 28);
            }
            else
            {
                _mapText = value;
            }

            // topMapText must be assigned, since every set writes to it.
            topMapText.text = _mapText;
        } 
    }

    // INSTANCE
    public static MapMenu instance;
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        
    }
}
