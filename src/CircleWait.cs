using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hold-to-use progress ring kept over a world target. The callers fill circleBar and hide
/// circleUI themselves.
/// </summary>
public class CircleWait : MonoBehaviour
{
    public RectTransform circleUI;
    public Image circleBar;
    public Vector3 offset = new Vector3(0f, 2f, 0f);

    private Transform target;

    public static CircleWait instance;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        // Follows the target while the ring is shown.
        if (circleUI.gameObject.activeSelf)
        {
            SetPosition();
        }
    }

    public void Show(Transform target)
    {
        this.target = target;
        circleBar.fillAmount = 0f;
        SetPosition();
        circleUI.gameObject.SetActive(true);
    }

    private void SetPosition()
    {
        circleUI.anchoredPosition = ConvertPosition.WorldToGUI(target.position + offset);
    }
}
