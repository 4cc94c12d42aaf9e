using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pause menu's save list: one Save slot per save file, to overwrite, and a new-save entry.
/// </summary>
public class SaveMenu : MonoBehaviour
{
    [Header("Save Menu")]
    public Transform slotParent;
    public GameObject slotPrefab;

    public static SaveMenu instance;

    private void Awake()
    {
        instance = this;
    }

    public void GenerateSaveMenu()
    {
        List<DataContainer> allSaves = SaveManager.GetSaveList();
        // Old slots are destroyed before new ones are made, so repeat calls do not stack.
        AllObjects.DestroyInsideParent(slotParent);

        for (int i = 0; i < allSaves.Count; i++)
        {
            SaveSlot saveSlot = Instantiate(slotPrefab, slotParent, false).GetComponent<SaveSlot>();
            saveSlot.type = SaveSlotType.Save;

            var data = allSaves[i];

            saveSlot.SetDescription(i + 1, data);
            saveSlot.path = data.saveInfo.path;
            saveSlot.imageName = data.saveInfo.imagePath;
        }
    }

    /// <summary>
    /// The new-save entry: writes a new save file.
    /// </summary>
    public void NewSave()
    {
        SaveSystem.instance.NewSave();
    }
}
