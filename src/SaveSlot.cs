/*
 * One entry in the save or load menu, depending on type. SetDescription fills its label from a
 * DataContainer's save info. A click loads the save at path and resumes the game, or in save mode
 * overwrites that save. In load mode, hovering loads the screenshot named imageName on first use,
 * caches it, and shows it in the pause menu preview unless the save is an autosave. DeleteSave
 * removes the save file and its screenshot, then rebuilds the menu of the slot's type.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using Common;

public class SaveSlot : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;
    public SaveSlotType type;
    public TextMeshProUGUI description;
    public string path;

    public string imageName;



    //Zaznaczenie 
    [Space(10)]
    private Image border;

    private Texture2D texture;
    private bool autosave;



    private void Start()
    {
        // The slot's own Image acts as the border that hover recolors.
        border = GetComponent<Image>();
    }

    public void SetDescription(int index, DataContainer dataContainer)
    {
        autosave = dataContainer.saveInfo.autosave;
        string dateAndTime = dataContainer.saveInfo.dateTime;

        string playerName = GetPlayerName(dataContainer);

        // An empty player name with a non-autosave gives "Player " followed by dateTime; an
        // autosave gives "Autosave " followed by dateTime.
        string slotSaveDescription = dataContainer.saveInfo.autosave ? "Autosave " : playerName;

        description.text = slotSaveDescription + dateAndTime;
    }

    private string GetPlayerName(DataContainer dataContainer)
    {
        if (string.IsNullOrEmpty(dataContainer.saveInfo.playerName)) { return "Player "; }

        return dataContainer.saveInfo.playerName + " ";
    }


    public void DeleteSave()
    {
        // Each file is deleted only if it exists, so deleting twice does nothing more.
        if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }

        if (!string.IsNullOrEmpty(imageName))
        {
            string imagePath = SaveData.GetPathFromImageName(imageName);

            if (System.IO.File.Exists(imagePath))
            {
                System.IO.File.Delete(imagePath);
            }
        }

        // Any type other than Load rebuilds the save menu.
        if (type == SaveSlotType.Load)
        {
            LoadMenu.instance.GenerateLoadMenu();
        }
        else
        {
            SaveMenu.instance.GenerateSaveMenu();
        }

        PauseMenu.instance.savePreviewAnimator.SetBool("Show", false);

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Types other than Load and Save ignore clicks.
        if(type == SaveSlotType.Load)
        {
            SaveSystem.instance.LoadSave(path);
            PauseMenu.instance.Resume();
        }
        else if(type == SaveSlotType.Save)
        {
            SaveSystem.instance.OverwriteSave(path);
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        border.color = selectedColor;

        if(type == SaveSlotType.Save)
        {
            return;
        }

        // Once loaded, the screenshot is cached; a null result is tried again on the next hover.
        if(texture == null)
        {
            texture = SaveManager.LoadPNG(imageName);
        }

        if (texture != null && !autosave)
        {
            // Width over height, e.g. 1920 by 1080 gives about 1.78, passed to the pause menu's
            // AspectRatioFitter when one is set.
            float ratio = (float)texture.width / (float)texture.height;

            if (PauseMenu.instance.aspectRatioFitter != null)
            {
                PauseMenu.instance.aspectRatioFitter.aspectRatio = ratio;
            }

            LoadMenu.instance.imagePreview.texture = texture;
            PauseMenu.instance.savePreviewAnimator.SetBool("Show", true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        border.color = normalColor;
        // The preview is hidden for both slot types, even though only load slots show it.
        PauseMenu.instance.savePreviewAnimator.SetBool("Show", false);

    }
}
