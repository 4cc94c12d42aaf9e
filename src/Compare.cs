using UnityEngine;

public static class Compare
{
    /// <summary>
    /// Exact equality of every component, with no tolerance.
    /// </summary>
    public static bool Vector(Vector3 a, Vector3 b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }
}
