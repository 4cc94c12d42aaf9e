/*
 * Shows one of four description objects, the one matching MenuDifficultyLevel's current level, and
 * refreshes on start and on every level change.
 */
using UnityEngine;

public class MenuDifficultyDescription : MonoBehaviour
{
    public GameObject peaceful;
    public GameObject easy;
    public GameObject normal;
    public GameObject hard;

    private void Start()
    {
        MenuDifficultyLevel.instance.onMenuDifficultyLevelChangedCallback += RefreshDescription;

        RefreshDescription();
    }

    private void RefreshDescription()
    {
        // All four are hidden first so that the previous description does not stay visible; an
        // unknown level shows the normal one.
        peaceful.SetActive(false);
        easy.SetActive(false);
        normal.SetActive(false);
        hard.SetActive(false);

        switch (MenuDifficultyLevel.instance.currentDifficultyLevel)
        {
            case DifficultyLevel.Peaceful: peaceful.SetActive(true); break;
            case DifficultyLevel.Easy: easy.SetActive(true); break;
            case DifficultyLevel.Normal: normal.SetActive(true); break;
            case DifficultyLevel.Hard: hard.SetActive(true); break;

            default: normal.SetActive(true); break;
        }
    }
}
