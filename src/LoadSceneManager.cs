/*
 * On scene start, waits 1.2 seconds and then loads the "Main" scene asynchronously, holding back
 * activation. Each frame it shows the progress as a bar and a percentage. At 100% it enables the
 * fade, waits another 1.2 seconds and lets the scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class LoadSceneManager : MonoBehaviour
{
    public Image progressBar;
    public TextMeshProUGUI progressText;
    public GameObject fadeEffect;

    void Start()
    {
        // WaitForSeconds uses scaled time, so a timeScale left at 0 would stall the waits below.
        Time.timeScale = 1f;
        LoadGame();
    }

    public void LoadGame()
    {
        StartCoroutine(LoadAsync());
    }

    IEnumerator LoadAsync()
    {
        yield return new WaitForSeconds(1.2f);
        AsyncOperation operation = SceneManager.LoadSceneAsync("Main");
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {
            // With activation held, Unity stops progress at 0.9, so dividing by 0.9 maps it onto
            // 0–1; for example, 0.45 shows as 50%.
            float progressValue = Mathf.Clamp01(operation.progress / 0.9f);
            progressBar.fillAmount = progressValue;
            int progressAsInt = (int)(progressValue * 100);
            progressText.text = progressAsInt + "%";

            // isDone stays false while activation is held, so the loop ends here instead.
            if (progressAsInt == 100) break;

            yield return new WaitForEndOfFrame();
        }

        fadeEffect.SetActive(true);

        yield return new WaitForSeconds(1.2f);
        operation.allowSceneActivation = true;
    }
}
