using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Dead scene's screen: shows what the player died of, and its button takes him back to the menu.
/// </summary>
public class DeathScreen : MonoBehaviour
{
    public TextMeshProUGUI deathText;
    /// <summary>One text for each DeathType, in its order.</summary>
    public string[] deathTexts;

    void Start()
    {
        deathText.text = deathTexts[(int)PlayerStats.deathType];
    }

    public void LoadMenu()
    {
        SceneManager.LoadSceneAsync("Menu");
    }
}
