/*
 * Gives outside callers a public way to deactivate this component's own object.
 */
using UnityEngine;

public class UnactiveEffect : MonoBehaviour
{
    public void Unactive()
    {
        gameObject.SetActive(false);
    }
}
