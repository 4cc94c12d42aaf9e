using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one ingredient of the selected recipe.
/// </summary>
public class RequiredSlot : MonoBehaviour
{
    public RawImage icon;
    public TextMeshProUGUI amount;
    [HideInInspector]
    public Item item;
}
