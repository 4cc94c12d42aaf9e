/*
 * Turns on the object group for the biome DayNightCycle reports as current and turns off every
 * other group in biomes. This happens once at Start and again on each SelectBiome call.
 */
using Common;
using System;
using UnityEngine;

[Serializable]
public class BiomeActivator
{
    public BiomeType biomeType;

    public GameObject biomeObjects;
}

public class ObjectActivator : MonoBehaviour
{
    public BiomeActivator[] biomes;

    public static ObjectActivator instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        SelectBiome();
    }

    public void SelectBiome()
    {
        // Zapobiega aktywowaniu biomow podczas wczytywania save'a.
        if (SaveSystem.instance.IsLevelDataLoading) { return; }

        var level = DayNightCycle.instance.currentBiome;

        UnactiveOtherBiomes(level);
    }

    private void UnactiveOtherBiomes(BiomeType currentBiome)
    {
        foreach (BiomeActivator biome in biomes)
        {
            // Several entries may share a biome type; every matching one is enabled.
            if (biome.biomeType != currentBiome)
            {
                biome.biomeObjects.SetActive(false);
            }
            else
            {
                biome.biomeObjects.SetActive(true);
            }
        }
    }
}
