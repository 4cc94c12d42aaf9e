/*
 * Outside the editor, lowers background loading priority and, after a two-second wait, starts
 * loading the "Main" scene asynchronously with activation held back. The pending operation is kept
 * in a public static field, where other code can finish activating it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLoaderManager : MonoBehaviour
{
    public static AsyncOperation currentSceneOperation;

    void Start()
    {
        // Static fields outlive scene changes, so clearing this lets each fresh start begin a new
        // load instead of seeing an old operation.
        currentSceneOperation = null;
        //return if we are in Unity Editor
        if (Application.isEditor)
        {
            return;
        }
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        LoadMainScene();
    }

    IEnumerator LoadSceneCoroutine()
    {
        yield return new WaitForSeconds(2f);
        //load Main scene async if it's not loaded yet
        if (currentSceneOperation == null)
        {
            currentSceneOperation = SceneManager.LoadSceneAsync("Main");
            currentSceneOperation.allowSceneActivation = false;
        }
    }

    private void LoadMainScene()
    {
        StartCoroutine(LoadSceneCoroutine());
    }
}
