/*
 * Adds outlineMaterial as an extra material to every renderer under the object when the component
 * is enabled, and removes it when disabled. The renderers are collected once in Awake, so
 * renderers added later are not outlined.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mesh outline: while enabled, the outline material is drawn over every renderer of the object.
/// </summary>
public class Outline : MonoBehaviour
{
    public Material outlineMaterial;

    private Renderer[] renderers;

    private void Awake()
    {
        renderers = GetComponentsInChildren<Renderer>();
    }

    private void OnEnable()
    {
        foreach (Renderer renderer in renderers)
        {
            List<Material> materials = new List<Material>(renderer.materials);
            materials.Add(outlineMaterial);
            // The new array must be assigned back because renderer.materials hands out a copy, so
            // editing the list alone would not change the renderer.
            renderer.materials = materials.ToArray();
        }
    }

    private void OnDisable()
    {
        foreach (Renderer renderer in renderers)
        {
            List<Material> materials = new List<Material>(renderer.materials);
            materials.Remove(outlineMaterial);
            renderer.materials = materials.ToArray();
        }
    }
}
