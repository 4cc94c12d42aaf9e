/*
 * Keeps user settings as JSON in settings.json under Application.persistentDataPath.
 * SettingsContainer's field initializers are the defaults. GetAllSettings fills a container from
 * the live VideoSettings and AudioSettings controls, and SaveGameSettings writes it to the file.
 * GetGameSettingsFile reads the file back, or returns null when it does not exist.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using Common;

[System.Serializable]
public class SettingsContainer
{
    //Video
    public int shadowsQuality = 3;
    public int texturesQuality;
    public bool softShadows;
    public int antyAliasing = 1;
    public bool highQualityFog = true;
    public bool ambientOcclusion = true;
    public bool vSync = true;
    public float contrast = 0.0f;
    public float brightness = 0.0f;
    public SystemLanguage language = SystemLanguage.English;
    public bool hideHelpButton = false;
    public string version = SaveData.version;
    //Sound
    public float music = 0.45f;
    public float soundFX = 0.62f;
    public float ambient = 0.2f;
}

public static class SaveSettings
{
    public static void SaveGameSettings(SettingsContainer data)
    {
        // The save and load methods build the same path, so they always target the same file.
        string path = Application.persistentDataPath + "/settings.json";
        
        string json = JsonUtility.ToJson(data);

        var createText = File.CreateText(path);
        createText.Close();

        File.WriteAllText(path, json);
    }

    public static SettingsContainer GetGameSettingsFile()
    {
        string path = Application.persistentDataPath + "/settings.json";

        if (File.Exists(path))
        {
            string json = File.ReadAllText(path);
            SettingsContainer dataContainer = JsonUtility.FromJson<SettingsContainer>(json);

           
            
            return dataContainer;
        }
        else
        {
            // Callers treat null as "no saved settings" and fall back to reading the current
            // engine state.
            return null;
        }


    }


    /// <summary>
    /// Reads the current UI control values, not the file; needs VideoSettings.instance and
    /// AudioSettings.instance to exist.
    /// </summary>
    public static SettingsContainer GetAllSettings()
    {
        VideoSettings video = VideoSettings.instance;
        AudioSettings audio = AudioSettings.instance;

        SettingsContainer container = new SettingsContainer();


        // If any control reference is missing, the exception is logged and the container is still
        // returned, with the fields read before the failure plus defaults for the rest.
        try
        {
            //Video
            container.shadowsQuality = video.shadows.value;
            container.softShadows = video.softShadows.isOn;
            container.highQualityFog = video.highQualityFog.isOn;

            container.texturesQuality = video.textures.value;
            container.antyAliasing = video.antyAliasing.value;
            container.ambientOcclusion = video.ambientOccluson.isOn;
            container.vSync = video.vSync.isOn;
            container.contrast = video.contrast.value;
            container.brightness = video.brightness.value;
            // The language comes from LangCodeManager's current data, not from the dropdown.
            container.language = LangCodeManager.CurrentLangCodeData.systemLanguage;
            container.hideHelpButton = video.helpButton.isOn;

            //Audio
            container.music = audio.sliderMusic.value;
            container.soundFX = audio.sliderSfx.value;
            container.ambient = audio.ambientSlider.value;
        }
        catch(System.Exception ex)
        {
            Debug.Log("BŁĄD POBIERANIA WARTOŚCI USTAWIEŃ!" + ex.Message);
        }

        return container;
    }

   

}
