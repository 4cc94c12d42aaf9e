/*
 * Lets the player hold the right mouse button to switch on item highlighting. After a half-second
 * hold shown by the wait circle, show is set, and ItemRadarManager outlines nearby pickups each
 * frame until the button is released.
 */
using System.Collections;
using UnityEngine;

public class ItemRadar : MonoBehaviour
{
    public bool show = false;
    private Transform player;
    private ItemRadarManager radarManager;
    
    void Start()
    {
        radarManager = ItemRadarManager.instance;
        player = PlayerController.instance.transform;
    }

    void Update()
    {
        // While the special item cannot be used, nothing happens, not even switching off.
        if(!CheckActiveOptions.CanUseSpecialItem()) {return;}

        if(Input.GetMouseButtonDown(1))
        {
            StartCoroutine(WaitCoroutine(0.5f));
        }
        // The second test also switches off when the release happened during frames that the check
        // above skipped.
        if(Input.GetMouseButtonUp(1) || (!Input.GetMouseButton(1) && show))
        {
            show = false;
            radarManager.radarParticle.SetActive(false);
            radarManager.EndHighlight();
            // Cancels a hold still in progress, so show is not set after release.
            StopAllCoroutines();
            CircleWait.instance.circleUI.gameObject.SetActive(false);
        }

        if(show)
        {
            radarManager.radarParticle.SetActive(true);
            radarManager.HighlightInteractable();
        }
    }

    void OnDestroy() {
        show = false;
        StopAllCoroutines();
    }

    IEnumerator WaitCoroutine(float time)
    {
        var circle = CircleWait.instance;
        circle.Show(player);

        float elapsedTime = 0f;
        while (elapsedTime < time)
        {
            float fillValue = Mathf.SmoothStep(0f, 1f, elapsedTime / time);
            circle.circleBar.fillAmount = fillValue;

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        circle.circleUI.gameObject.SetActive(false);        
        show = true;
    }
}
