/*
 * Drives the loading screen for the "Main" scene. It reuses a pending load from GameLoaderManager
 * if one exists, or starts one with activation held. Loading priority is raised, and after one
 * second the progress is shown until it reaches 100%. It then enables the fade, waits 1.2 seconds
 * and activates the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class MenuLoad : MonoBehaviour
{
    public Image progressBar;
    public TextMeshProUGUI progressText;
    public GameObject fadeEffect;

    void Start()
    {
        Time.timeScale = 1f;
    }

    public void LoadGame()
    {
        StartCoroutine(LoadAsync());
    }

    IEnumerator LoadAsync()
    {
        // A load that was already started is reused, so "Main" is not requested twice.
        if (GameLoaderManager.currentSceneOperation == null)
        {
            AsyncOperation operation = SceneManager.LoadSceneAsync("Main");
            operation.allowSceneActivation = false;
            GameLoaderManager.currentSceneOperation = operation;
        }

        // High priority speeds up background loading at the cost of frame rate.
        Application.backgroundLoadingPriority = ThreadPriority.High;

        yield return new WaitForSeconds(1f);
        AsyncOperation operationScene = GameLoaderManager.currentSceneOperation;

        while (!operationScene.isDone)
        {
            // Held activation stops progress at 0.9, so 0.9 maps to 100%; isDone stays false, so
            // the break below ends the loop.
            float progressValue = Mathf.Clamp01(operationScene.progress / 0.9f);
            progressBar.fillAmount = progressValue;
            int progressAsInt = (int)(progressValue * 100);
            progressText.text = progressAsInt + "%";

            if (progressAsInt == 100) break;

            yield return new WaitForEndOfFrame();
        }

        fadeEffect.SetActive(true);

        yield return new WaitForSeconds(1.2f);
        operationScene.allowSceneActivation = true;
    }
}
