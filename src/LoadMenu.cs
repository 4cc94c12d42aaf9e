/*
 * GenerateLoadMenu calls AllObjects.DestroyInsideParent on slotParent, then adds one Load-type
 * SaveSlot per entry of SaveManager.GetSaveList, in list order, each keeping that save's path and
 * image name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pause menu's load list: one Load slot per save file, with the hovered save's screenshot.
/// </summary>
public class LoadMenu : MonoBehaviour
{
    [Header("Load Menu")]
    public Transform slotParent;
    public GameObject slotPrefab;

    [Space(10f)]
    public RawImage imagePreview;

    public static LoadMenu instance;

    private void Awake()
    {
        instance = this;
    }

    public void GenerateLoadMenu()
    {
        List<DataContainer> allSaves = SaveManager.GetSaveList();
        AllObjects.DestroyInsideParent(slotParent);

        for (int i = 0; i < allSaves.Count; i++)
        {
            SaveSlot loadSlot = Instantiate(slotPrefab, slotParent, false).GetComponent<SaveSlot>();
            loadSlot.type = SaveSlotType.Load;

            var data = allSaves[i];

            // Display numbers start at one, so the third save in the list shows as 3.
            loadSlot.SetDescription(i + 1, data);
            loadSlot.path = data.saveInfo.path;
            loadSlot.imageName = data.saveInfo.imagePath;
        }
    }
}
