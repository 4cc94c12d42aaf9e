/*
 * Decides at scene start whether to play the new-game intro or resume a loaded game. A game counts
 * as new when SaveSystem.savePath is null, unless TutorialManager's HideInEditor is set while
 * running in the editor, which takes the loaded path. The intro switches off the default and UI
 * control maps, hides the player GUI, and plays a stand-up animation with movement and rotation
 * locked. It then shows two tutorial messages, restores the GUI, refreshes spawners and announces
 * the current quest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStarterManager : MonoBehaviour
{
    private Animator playerAnimator;
    private PlayerController playerController;
    private ControlMapsManager controlMapsManager;

    private void Start()
    {
        // WaitForSeconds below runs on scaled time, so forcing scale 1 keeps the intro delays at
        // their stated lengths.
        Time.timeScale = 1.0f;
        playerController = PlayerController.instance;
        playerAnimator = PlayerController.instance.GetComponent<Animator>();
        controlMapsManager = ControlMapsManager.instance;

        bool hideInEditor = TutorialManager.instance.HideInEditor && Application.isEditor;

        if (IsGameNew && !hideInEditor)
        {
            SetNewGame();
        }
        else
        {
            SetLoadedGame();
        }
    }

    private void SetNewGame()
    {
        controlMapsManager.EnableDefault = false;
        controlMapsManager.EnableUI = false;

        StartCoroutine(NewGameCoroutine());
    }

    private IEnumerator NewGameCoroutine()
    {
        FadeManager.instance.playerGUI.SetActive(false);
        FadeManager.instance.ShowFadeOut();

        yield return new WaitForSeconds(0.3f);

        playerAnimator.SetTrigger("StandUp");

        playerController.canRotate = false;
        playerController.canMove = false;

        // Counted from the trigger, so control returns about 4.4 seconds after the intro starts.
        yield return new WaitForSeconds(4.1f);

        TutorialManager.instance.ShowMessage("Start01");
        TutorialManager.instance.ShowMessage("Start02");

        playerController.canMove = true;
        playerController.canRotate = true;

        FadeManager.instance.playerGUI.SetActive(true);

        SpawnerManager.instance.RefreshSpawners();

        QuestNotification.instance.AddMessage(QuestType.New, QuestManager.instance.currentQuest);
    }

    private void SetLoadedGame()
    {
        FadeManager.instance.ShowFadeOut();
    
        playerController.canMove = true;
        playerController.canRotate = true;

        controlMapsManager.EnableDefault = true;
        controlMapsManager.EnableUI = true;
    }

    private bool IsGameNew
    {
        get
        {
            // Any non-null path, even an empty one, counts as a loaded game.
            return SaveSystem.savePath == null;
        }
    }
}
