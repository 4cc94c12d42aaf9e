/*
 * Queues tutorial windows by name and shows them one at a time. ShowMessage looks a message up,
 * drops it if its special ID is already recorded, and starts the show coroutine only when the
 * queue was empty, so later requests wait their turn. A normal window appears after its delay,
 * ends any current interaction, locks input and movement, and deactivates chasing enemies. It
 * stays until CloseMessage hides it, records its ID and shows the next one. An independent window
 * locks nothing and moves the queue on at once. With useOldTutorial set, requests go to
 * TutorialNotification instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    [Header("PopUp Sound")]
    public AudioClip sound;

    [Header("Tutorial Windows")]
    public List<TutorialMessage> messages = new List<TutorialMessage>();
    /// <summary>
    /// The head of this list is the window being waited on or shown. An item is removed only when
    /// it closes or, if it is independent, when it appears.
    /// </summary>
    List<TutorialMessage> currentMessages = new List<TutorialMessage>();

    [System.Serializable]
    public class TutorialMessage
    {
        [Header("Settings")]
        public string name;
        public GameObject window;
        public float delayTime;

        [Header("Special ID (save)")]
        public bool useSpecialID;
        public int id;

        [Header("Independent Window")]
        public bool independentWindow;
    }

    [Space(10)]
    public bool useOldTutorial;
    public bool HideInEditor;
    private ControlMapsManager controlMapsManager;
    private AudioSource audioSource;
    private bool canClose;

    public bool HasOpenMessage => currentMessages.Count > 0;

    //Singleton Pattern
    public static TutorialManager instance;
    void Awake()
    {
        instance = this; 
    }

    void Start()
    {
        controlMapsManager = ControlMapsManager.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();

        if(!useOldTutorial)
            DisableOldHelpNotiffication();
    }

    public void ShowMessage(string name)
    {
        // In the editor, HideInEditor suppresses every tutorial.
        if (Application.isEditor && HideInEditor)
            return;

        if (useOldTutorial)
        {
            TutorialNotification.instance.ShowMessage(name);
            return;
        }

        TutorialMessage mes = GetMessage(name);
        if (mes == null)
            return;

        // Messages with a special ID are shown once only; the ID is recorded when the window
        // closes, or for an independent window when it shows.
        if (mes.useSpecialID == true && HelpNotification.instance.displayedMessages.Contains(mes.id))
            return;

        currentMessages.Add(mes);
        // A count of 1 means the queue was empty, so no show coroutine is running yet. Otherwise
        // the running chain reaches this message after the ones queued before it.
        if(currentMessages.Count == 1)
            StartCoroutine(ShowWindowCoroutine());
    }

    IEnumerator ShowWindowCoroutine()
    {
        // This is reached with an empty queue after the last window closes or moves on, and it
        // ends the chain.
        if (currentMessages.Count == 0)
            yield break;

        TutorialMessage message = currentMessages[0];

        //Czekaj x sekund przed pokazaniem
        yield return new WaitForSeconds(message.delayTime);

        audioSource.PlayOneShot(sound);

        // Independent windows leave the player free, their ID is recorded and they are dequeued at
        // once; the next queued message starts right after.
        if (message.independentWindow == true)
        {
            message.window.SetActive(true);
            if (message.useSpecialID == true)
                HelpNotification.instance.displayedMessages.Add(message.id);
            currentMessages.Remove(message);
            StartCoroutine(ShowWindowCoroutine());
            yield break;
        }

        //Zakończ interakcje jeżeli jakaś trwa
        if (InteractionInfo.instance.currentInteraction != null)
            InteractionInfo.instance.currentInteraction.GetComponent<Interactable>().EndInteraction();

        //Zablokowanie poruszania gracza
        controlMapsManager.EnableUI = false;
        controlMapsManager.EnableDefault = false;
        PlayerController.instance.canMove = false;
        PlayerController.instance.canRotate = false;
        DisableEnemies();

        // CloseMessage is ignored until a blocking window is actually on screen, so it cannot
        // close a message that is still in its delay.
        canClose = true;

        //Pokaż Okienko
        message.window.SetActive(true);

        yield return null;
    }

    IEnumerator CloseCoroutine()
    {
        if (currentMessages.Count == 0)
            yield break;

        //Przywrócenie gracza do ruchu
        controlMapsManager.EnableUI = true;
        controlMapsManager.EnableDefault = true;
        PlayerController.instance.canMove = true;
        PlayerController.instance.canRotate = true;

        canClose = false;
        TutorialMessage message = currentMessages[0];

        //Ukrycie okienka
        message.window.SetActive(false);
        if (message.useSpecialID == true)
            HelpNotification.instance.displayedMessages.Add(message.id);

        currentMessages.Remove(message);

        StartCoroutine(ShowWindowCoroutine());

        yield return null;
    }

    public void CloseMessage()
    {
        if (canClose == true)
            StartCoroutine(CloseCoroutine());
    }

    public void CloseIndependentMessage(string name)
    {
        TutorialMessage mes = GetMessage(name);
        if (mes == null)
            return;

        // Only starts the window's hide animation through its hide flag; the queue is left
        // untouched.
        mes.window.GetComponent<Animator>().SetBool("hide", true);
    }

    TutorialMessage GetMessage(string name)
    {
        foreach (TutorialMessage mes in messages)
        {
            if (mes.name == name)
                return mes;
        }
        return null;
    }

    public void DisableOldHelpNotiffication()
    {
        foreach (var item in HelpNotification.instance.helpMessages)
        {
            item.window.SetActive(false);
        }
    }

    public void DisableEnemies()
    {
        // Walking from the end keeps the loop valid if unactivating an enemy removes it from
        // chasingEnemies.
        for (int i = SpawnerManager.instance.chasingEnemies.Count - 1; i >= 0; --i)
        {
            SpawnerManager.instance.chasingEnemies[i].GetComponent<IAgent>().currentSpawner.UnactiveEnemy();
        }
    }
}
