/*
 * Shows a difficulty dropdown as locked or unlocked by reading the static GameplayManager.isLocked
 * flag, switching between the arrow and lockpad icons and the dropdown's interactable state.
 */
using UnityEngine;
using TMPro;

public class DifficultyLevelButton : MonoBehaviour
{
    public TMP_Dropdown DifficultyLevelDropdown;

    [Space(10)]
    public GameObject arrowIcon;
    public GameObject lockpadIcon;

    private void OnEnable()
    {
        RefreshButton();
    }

    private void RefreshButton()
    {
        // Checked only on enable, so a change to isLocked while this object stays active is not
        // shown until it is enabled again.
        if (GameplayManager.isLocked)
        {
            arrowIcon.SetActive(false);
            lockpadIcon.SetActive(true);

            DifficultyLevelDropdown.interactable = false;
        }
        else
        {
            arrowIcon.SetActive(true);
            lockpadIcon.SetActive(false);

            DifficultyLevelDropdown.interactable = true;
        }
    }
}
