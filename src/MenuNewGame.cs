/*
 * Runs the new-game screen. Each button enables a fade and, half a second later, swaps the main
 * elements for the character window or back. Play first copies the chosen difficulty, lock and
 * name into GameplayManager's statics. After the delay it restores the elements and starts a new
 * game through MenuManager.
 */
using UnityEngine;
using TMPro;

public class MenuNewGame : MonoBehaviour
{
    [Header("Settings")]
    public TMP_InputField playerNameText;

    [Header("Effects")]
    public GameObject fadeEffect;

    [Header("GUI elements")]
    public GameObject characterWindow;
    public GameObject[] unactiveAll;


    void Start()
    {

    }

    public void ShowCharacterMenu()
    {
        fadeEffect.SetActive(true);
        // Invoke finds the method by name, so renaming UnactiveArray or ActiveArray breaks this
        // call.
        Invoke("UnactiveArray", 0.5f);
    }

    public void BackCharacterMenu()
    {
        fadeEffect.SetActive(true);
        Invoke("ActiveArray", 0.5f);
    }

    public void PlayButton()
    {
        fadeEffect.SetActive(true);
        // The values are read at click time, before the delay.
        SetNewGame();
        Invoke("PlayGame", 0.5f);
    }

    string GetPlayerName()
    {
        if (string.IsNullOrEmpty(playerNameText.text))
        {
            // An empty name field gives "ScrapGuy".
            return "ScrapGuy";
        }

        return playerNameText.text;
    }

    void ActiveArray()
    {
        foreach (GameObject item in unactiveAll)
        {
            item.SetActive(true);
        }

        characterWindow.SetActive(false);
    }

    void UnactiveArray()
    {
        foreach (GameObject item in unactiveAll)
        {
            item.SetActive(false);
        }

        characterWindow.SetActive(true);
    }

    void SetNewGame()
    {
        GameplayManager.currentDifficultyLevel = MenuDifficultyLevel.instance.currentDifficultyLevel;
        GameplayManager.isLocked = MenuDifficultyLevel.instance.difficultyLocked;
        GameplayManager.playerName = GetPlayerName();
    }

    void PlayGame()
    {
        ActiveArray();
        MenuManager.instance.LoadNewGame();
    }
}
