/*
 * Lets the player close a tutorial message by holding the Skip action of Rewired player 0, or the
 * left mouse button, for closeTime seconds while barImage fills to show progress. A Skip press
 * seen in Update or a pointer press on this window starts SkipCoroutine. The closing flag stops a
 * second coroutine from starting while one runs. Hovering swaps the border colour and plays a
 * select sound through the PlayerController's AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rewired;

public class CloseTutorialWindow : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Color normalColor = new Color(0.75f,0.75f,0.75f,1);
    public Color selectedColor = new Color(0.9f,0.9f,0.9f,1);
    public Image borderImage;

    public float closeTime = 0.6f;
    public Image barImage;

    public AudioClip closeWindowAudio;
    public AudioClip selectButtonAudio;

    private AudioSource audioSource;
    private Player player { get { return ReInput.players.GetPlayer(0);  } }

    private bool closing = false;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (player.GetButtonDown("Skip"))
        {
            if(!closing)
                StartCoroutine (SkipCoroutine());
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!closing)
            StartCoroutine(SkipCoroutine());
    }

    IEnumerator SkipCoroutine()
    {
        closing = true;

        barImage.fillAmount = 0;
        float time = 0;
        // Either input keeps the hold going, whichever one started it. Releasing both before
        // closeTime falls through to the reset below.
        while (player.GetButton("Skip") || Input.GetMouseButton(0))
        {
            // Unscaled time lets the bar fill even when the time scale is 0. Example with
            // closeTime 0.6: after 0.3 s held, the fill is 0.3 / 0.6 = 0.5.
            time += Time.unscaledDeltaTime;

            if (time <= closeTime)
            {
                float toSet = time / closeTime;
                barImage.fillAmount = toSet;
            }
            else
            {
                barImage.fillAmount = 1;
                // closing is cleared before CloseWindow so that a later press can start a new
                // hold.
                closing = false;
                CloseWindow();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        barImage.fillAmount = 0;
        closing = false;
    }

    private void CloseWindow()
    {
        PlaySound(closeWindowAudio);
        TutorialManager.instance.CloseMessage();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        borderImage.color = selectedColor;
        PlaySound(selectButtonAudio);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        borderImage.color = normalColor;
    }

    private void PlaySound(AudioClip audio)
    {
        if (audioSource == null || audio == null)
            return;

        audioSource.PlayOneShot(audio);
    }
}
