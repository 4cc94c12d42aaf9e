/*
 * Represents one save entry in the load list. MenuManager.GenerateLoadMenu fills in its path, its
 * image name and its description text. Hovering highlights the border and, for non-autosaves,
 * shows the save's screenshot in the menu preview. Clicking loads the save through MenuManager.
 * Deleting removes the save and image files and rebuilds the whole list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class LoadSlotMenu : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public TextMeshProUGUI description;
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;
    public string path;
    public string imageName;

    [Space(10f)]
    Image border;

    Texture2D texture;
    bool autosave;

    void Start()
    {
        // border is null until Start runs, so pointer handlers rely on it.
        border = GetComponent<Image>();
    }

    public void SetDescription(int index, DataContainer dataContainer)
    {
        autosave = dataContainer.saveInfo.autosave;

        string dateTime = dataContainer.saveInfo.dateTime;
        string playerName = GetPlayerName(dataContainer);
        // The slot's number, then "Autosave " in place of the player name for autosaves, then the date.
        string autosaveText = dataContainer.saveInfo.autosave ? "Autosave " : playerName;

        // Example: index 3, not an autosave, empty player name and date D produce "3. Player D".
        description.text = $"{index}. {autosaveText}{dateTime}";
    }

    string GetPlayerName(DataContainer dataContainer)
    {
        if (string.IsNullOrEmpty(dataContainer.saveInfo.playerName))
        {
            return "Player ";
        }

        // The trailing space keeps the name from running into the date.
        return dataContainer.saveInfo.playerName + " ";
    }

    public void DeleteSave()
    {
        // Each file is deleted only if its name is set and it exists on disk, so missing files are
        // skipped.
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

        // Rebuilding the list destroys this slot too, and the preview this hover opened is then
        // hidden.
        MenuManager.instance.GenerateLoadMenu();
        MenuManager.instance.savePreviewAnimator.SetBool("Show", false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MenuManager.instance.LoadGame(path);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        border.color = selectedColor;
        // The screenshot is loaded once and cached; a null result is retried on the next hover.
        if (texture == null)
        {
            texture = SaveManager.LoadPNG(imageName);
        }

        // Autosaves never show a preview. Example: a 1920×1080 image gives an aspect ratio of
        // about 1.78.
        if (texture != null && !autosave)
        {
            float aspectRatio = (float)texture.width / (float)texture.height;

            if (MenuManager.instance.aspectRatioFitter != null)
            {
                MenuManager.instance.aspectRatioFitter.aspectRatio = aspectRatio;
            }

            MenuManager.instance.imagePreview.texture = texture;
            MenuManager.instance.savePreviewAnimator.SetBool("Show", true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        border.color = normalColor;
        MenuManager.instance.savePreviewAnimator.SetBool("Show", false);
    }
}
