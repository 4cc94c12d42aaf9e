/*
 * In Awake, activates the manager object that matches GameInfoManager.Platform and leaves the
 * others as they are. In Start it begins loading the "Menu" scene asynchronously. Awake runs
 * before Start, so the platform manager is active before the menu load is requested. A platform
 * value with no case activates nothing.
 */
using Common;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;

public class PlatformInitializer : MonoBehaviour
{
    [Header("Steam Manager")]
    [SerializeField] private GameObject steamManager;

    [Header("GOG Manager")]
    [SerializeField] private GameObject gogManager;



    [Header("Epic Manager")]
    [SerializeField] private GameObject epicManager;



    private void Awake()
    {
        InitPlatform();
    }

    private void Start()
    {
        var async = SceneManager.LoadSceneAsync("Menu");
        // With allowSceneActivation true, the menu scene activates as soon as it finishes loading.
        async.allowSceneActivation = true;
    }

    private void InitPlatform()
    {
        switch (GameInfoManager.Platform)
        {
            case GamePlatform.STEAM:
                {
                    steamManager.SetActive(true);

                    Debug.Log("STEAM PLATFORM");

                }
                break;

            case GamePlatform.GOG:
                {
                    gogManager.SetActive(true);

                    Debug.Log("GOG PLATFORM");

                }
                break;

            case GamePlatform.EPIC:
                {
                    epicManager.SetActive(true);

                    Debug.Log("EPIC PLATFORM");
                }
                break;


            default:
                break;
        }
    }
}
