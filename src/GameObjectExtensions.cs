/*
 * Lets code test whether a GameObject has a component, without keeping it.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static bool HasComponent<T>(this GameObject gameObject)
    {
        return gameObject.GetComponent<T>() != null;
    }
}
