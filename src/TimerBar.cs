using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar over a working machine that fills up over time seconds and then removes itself.
/// </summary>
public class TimerBar : MonoBehaviour
{
    public Image bar;
    public float time;

    private float elapsedTime;

    /// <summary>
    /// The pool shows the bar before time is set, so the count starts here and time is read
    /// only in Update.
    /// </summary>
    void OnEnable()
    {
        elapsedTime = 0f;
        bar.fillAmount = 0f;
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        bar.fillAmount = elapsedTime / time;

        if (elapsedTime >= time)
        {
            Destroy(gameObject);
        }
    }
}
