using UnityEngine;

public static class AllObjects
{
    /// <summary>
    /// Destroys every child. They are unparented first, so the parent is empty at once and can be
    /// refilled and indexed in the same frame.
    /// </summary>
    public static void DestroyInsideParent(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }
}
