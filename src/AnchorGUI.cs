/*
 * Keeps a UI label pinned over a world point: SetGUI stores the point, sets the text and enables
 * the object, and Update re-projects that point to anchored UI coordinates every frame.
 */
using UnityEngine;
using TMPro;

public class AnchorGUI : MonoBehaviour
{
    public TextMeshProUGUI text;

    Vector3 position;
    RectTransform rect;

    void Start()
    {
        rect = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        rect.anchoredPosition = ConvertPosition.WorldToGUI(position);
    }

    public void SetGUI(Vector3 pos, int damage)
    {
        text.text = $"{damage}";
        position = pos;
        gameObject.SetActive(true);
    }

    public void SetGUI(Vector3 pos, string displayText)
    {
        text.text = displayText;
        position = pos;
        gameObject.SetActive(true);
    }
}
