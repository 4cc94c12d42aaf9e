/*
 * Fills bar with scaled elapsed time over timeToHide; after 30 of 60 seconds the fill is 0.5. At
 * full it closes the named independent tutorial message and disables itself so Update stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeHideTutorialWindow : MonoBehaviour
{
    [SerializeField]
    private string windowName;

    [SerializeField]
    private float timeToHide = 60.0f;

    [SerializeField]
    private Image bar;

    private float elampsedTime = 0;
    private float time { get { return elampsedTime / timeToHide; } }

    

    void Update()
    {
        elampsedTime += Time.deltaTime;
        if (time >= 1)
        {
            TutorialManager.instance.CloseIndependentMessage(windowName);
            enabled = false;
        }
        bar.fillAmount = time;
    }
}
