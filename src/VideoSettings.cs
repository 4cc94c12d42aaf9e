/*
 * Binds the settings menu controls to Unity quality settings, the main camera's post-processing
 * profile, the directional light and the audio sliders. At Start it fills the resolution list. It
 * then either applies a saved settings file (Load, then SetSettings) or, with no usable file,
 * copies the current engine state into the controls (ReadSettings). Setters other than those for
 * resolution, ratio and fullscreen apply one control and then call Save, which writes every
 * setting through SaveSettings. The isLoading flag blocks those writes while Load assigns control
 * values, since assignments can fire change listeners. Language changes notify listeners through
 * onLanguageChangedCallback.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using System;
using Common;

public class VideoSettings : MonoBehaviour
{
    public static VideoSettings instance;

    public TMP_Dropdown resolution;
    public Toggle fullScreen;

    public TMP_Dropdown shadows;
    public Toggle softShadows;
    public Toggle highQualityFog;
    public Toggle helpButton;
    public TMP_Dropdown textures;
    public Toggle ambientOccluson;
    public TMP_Dropdown antyAliasing;
    public TMP_Dropdown language;
    public Toggle vSync;

    public Slider contrast;
    public Slider brightness;

    [Space(10)]
    public Light directionalLight;

    /// <summary>
    /// Invoked after LanguageManager.lang changes: on ReadLanguage, on SetLanguage and on
    /// SetLanguageButton.
    /// </summary>
    public delegate void OnLanguageChanged();
    public OnLanguageChanged onLanguageChangedCallback;

    /// <summary>
    /// True only while Load assigns controls; Save returns without writing while it is set.
    /// </summary>
    public bool isLoading;




    private void Awake()
    {
        instance = this;
        // Filled in Awake so the language dropdown already has its options when Load or
        // ReadLanguage picks an index in Start.
        GenerateLanguageDropdown();
    }

    private void Start()
    {
        GetResolutions();

        // A successful Load is followed by SetSettings, which pushes the loaded control values
        // into the engine; otherwise ReadSettings copies engine values into the controls.
        if (Load())
        {
            SetSettings();
            return;
        }

        ReadSettings();
    }

    private bool Load()
    {
        SettingsContainer container = SaveSettings.GetGameSettingsFile();

        if(container == null)
        {
            return false;
        }

        isLoading = true;

        try
        {
            //Video
            shadows.value = container.shadowsQuality;
            softShadows.isOn = container.softShadows;
            highQualityFog.isOn = container.highQualityFog;
            helpButton.isOn = container.hideHelpButton;

            textures.value = container.texturesQuality;
            antyAliasing.value = container.antyAliasing;
            ambientOccluson.isOn = container.ambientOcclusion;
            vSync.isOn = container.vSync;
            contrast.value = container.contrast;
            brightness.value = container.brightness;
            // The stored SystemLanguage is turned into its dropdown index through LangCodeManager.
            language.value = LangCodeManager.GetBySystemLanguage(container.language).value;

            // Fullscreen is not in the saved container, so it is taken from the current Screen
            // state.
            ReadFullScreen();

            //Audio
            var audio = AudioSettings.instance;
            audio.sliderMusic.value = container.music;
            audio.sliderSfx.value = container.soundFX;
            audio.ambientSlider.value = container.ambient;
        }
        catch(Exception ex)
        {
            Debug.Log("BŁĄD WCZYTYWANIA USTAWIEŃ!" + ex.Message);
            isLoading = false;
            return false;
        }

        isLoading = false;
        return true;
    }

    private void Save()
    {
        if (isLoading)
        {
            return;
        }

        // Writes a fresh snapshot of every control, not just the one that changed.
        SaveSettings.SaveGameSettings(SaveSettings.GetAllSettings());
    }



    /// <summary>
    /// Copies engine state into the controls. The four Set calls at the end apply the controls'
    /// current values for settings that have no engine value to read.
    /// </summary>
    private void ReadSettings()
    {
        ReadShadows();
        ReadSoftShadows();
        ReadAntyaliasing();
        ReadAmbientOcclusion();
        ReadVsync();
        ReadTexturesQuality();
        ReadLanguage();
        ReadFullScreen();

        SetFogQuality();
        SetHelpButton();
        SetContrast();
        SetBrightness();
    }

    /// <summary>
    /// Every call here ends in Save while isLoading is false, so applying loaded settings rewrites
    /// the file several times.
    /// </summary>
    public void SetSettings()
    {
        //Video
        SetShadows();
        SetSoftShadows();
        SetAntyaliasing();
        SetAmbientOcclusion();
        SetVsync();
        SetTexturesQuality();
        SetContrast();
        SetBrightness();
        SetFogQuality();
        SetLanguage();
    }


    private void GetResolutions()
    {
        // Each dropdown index equals an index into Screen.resolutions; SetResolution relies on
        // this when it maps the choice back.
        Resolution[] allResolutions = Screen.resolutions;
        List<string> resolutions = new List<string>();
        int defaultResolutionIndex = 0;

        for(int i = 0; i < allResolutions.Length; i++)
        {
            string res = allResolutions[i].width + " x " + allResolutions[i].height;
            resolutions.Add(res);

            // If several entries match the current width and height, e.g. at different refresh
            // rates, the last one is selected.
            if (Screen.currentResolution.width == allResolutions[i].width && Screen.currentResolution.height == allResolutions[i].height)
            {
                defaultResolutionIndex = i;
            }
        }


        resolution.ClearOptions();
        resolution.AddOptions(resolutions);
        // Sets the index without firing the dropdown's change listeners.
        resolution.SetValueWithoutNotify(defaultResolutionIndex);
    }

    public void SetRatio()
    {
        Resolution resolution = Screen.currentResolution;
        // Width over height, e.g. 2560 by 1080 gives about 2.37, passed to RatioChanger when it
        // exists.
        float ratio= (float)resolution.width / (float)resolution.height;

        if(RatioChanger.instance!=null)
            RatioChanger.instance.Refresh(ratio);
    }

    public void SetResolution()
    {
        int resIndex = resolution.value;
        Resolution[] allResolutions = Screen.resolutions;

        // An index beyond the current list is ignored, leaving the resolution unchanged.
        if (resIndex < allResolutions.Length)
        {
            Resolution resolution = allResolutions[resIndex];
            // Keeps the current fullscreen mode while changing the size.
            Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);

            float ratio = (float)resolution.width / (float)resolution.height;

            if (RatioChanger.instance != null)
                RatioChanger.instance.Refresh(ratio);
        }            
    }

    private void ReadFullScreen()
    {
        fullScreen.isOn = Screen.fullScreen;
    }

    public void SetFullScreen()
    {
        Screen.fullScreen = fullScreen.isOn;
    }


    private void GenerateLanguageDropdown()
    {
        language.ClearOptions();
        language.AddOptions(LangCodeManager.GetLanguagesNames);
    }

    private void ReadLanguage()
    {
        // On the STEAM platform value the language comes from LangCodeManager.GetBySteamLanguage;
        // otherwise from the operating system's language.
        LangCodeData langSystem = GameInfoManager.Platform == GamePlatform.STEAM ? LangCodeManager.GetBySteamLanguage() : LangCodeManager.GetBySystemLanguage( Application.systemLanguage);

        LanguageManager.lang = langSystem.langCode;

        int langIndex = langSystem.value;

        language.SetValueWithoutNotify(langIndex);

        if (onLanguageChangedCallback != null)
        {
            onLanguageChangedCallback.Invoke();
        }
    }

    public void SetLanguage()
    {
        // The dropdown index is mapped back to a language code through GetByValue.
        LanguageManager.lang = LangCodeManager.GetByValue(language.value).langCode;

        if (onLanguageChangedCallback != null)
        {
            onLanguageChangedCallback.Invoke();
        }

        Save();
    }

    /// <summary>
    /// Used by direct language buttons: it moves the dropdown without firing its listeners, then
    /// notifies and saves like SetLanguage.
    /// </summary>
    public void SetLanguageButton(SystemLanguage systemLanguage)
    {
        LangCodeData langCode = LangCodeManager.GetBySystemLanguage(systemLanguage);

        LanguageManager.lang = langCode.langCode;

        language.SetValueWithoutNotify(langCode.value);

        if (onLanguageChangedCallback != null)
        {
            onLanguageChangedCallback.Invoke();
        }

        Save();
    }



    private void ReadShadows()
    {
        ShadowResolution currentResolution = QualitySettings.shadowResolution;

        // The disabled check comes first, so the dropdown reads 0 whatever resolution is stored.
        if(QualitySettings.shadows == ShadowQuality.Disable)
        {
            shadows.value = 0;

            return;
        }

        if(currentResolution == ShadowResolution.Low)
        {
            shadows.value = 1;
        }
        else if (currentResolution == ShadowResolution.Medium)
        {
            shadows.value = 2;
        }
        else if (currentResolution == ShadowResolution.High)
        {
            shadows.value = 3;
        }
        else if (currentResolution == ShadowResolution.VeryHigh)
        {
            shadows.value = 4;
        }
    }

    public void SetShadows()
    {
        // These defaults, all shadows at High, stay in effect for any index above 4.
        ShadowQuality shadowQuality = ShadowQuality.All;
        ShadowResolution shadowResolution = ShadowResolution.High;

        if (shadows.value == 0)
        {
            shadowQuality = ShadowQuality.Disable;
            // Resolution is still set to Low when disabled; ReadShadows later maps this back to 0
            // because it checks the disable flag first.
            shadowResolution = ShadowResolution.Low;
        }
        else if (shadows.value == 1)
        {
            shadowQuality = ShadowQuality.All;
            shadowResolution = ShadowResolution.Low;
        }
        else if (shadows.value == 2)
        {
            shadowQuality = ShadowQuality.All;
            shadowResolution = ShadowResolution.Medium;
        }
        else if (shadows.value == 3)
        {
            shadowQuality = ShadowQuality.All;
            shadowResolution = ShadowResolution.High;
        }
        else if (shadows.value == 4)
        {
            shadowQuality = ShadowQuality.All;
            shadowResolution = ShadowResolution.VeryHigh;
        }


        QualitySettings.shadows = shadowQuality;
        QualitySettings.shadowResolution = shadowResolution;

        Save();
    }

    private void ReadSoftShadows()
    {
        // Any shadow mode other than Hard, including None, shows the toggle as on.
        if(directionalLight.shadows == LightShadows.Hard)
        {
            softShadows.isOn = false;

            return;
        }

        softShadows.isOn = true;        
    }

    public void SetSoftShadows()
    {
        if (softShadows.isOn)
        {
            directionalLight.shadows = LightShadows.Soft;
        }
        else
        {
            directionalLight.shadows = LightShadows.Hard;
        }

        Save();

    }

    public void SetFogQuality()
    {
        // The fog preference is saved even when no Oxygen instance exists in the scene.
        if(Oxygen.instance != null)
        {
            Oxygen.instance.useHighQualityFog = highQualityFog.isOn;
        }

        Save();
    }


    private void ReadAntyaliasing()
    {
        // MSAA sample counts 0, 2, 4 and 8 map to indices 0 to 3; any other count leaves the
        // dropdown as it was.
        int value = QualitySettings.antiAliasing;

        if(value == 0)
        {
            antyAliasing.value = 0;
            return;
        }
        else if(value == 2)
        {
            antyAliasing.value = 1;
            return;
        }
        else if(value == 4)
        {
            antyAliasing.value = 2;
            return;
        }
        else if(value == 8)
        {
            antyAliasing.value = 3;
            return;
        }

    }

    public void SetAntyaliasing()
    {
        // An index outside 0 to 3 keeps 0, which turns anti-aliasing off.
        int antyValue = 0;

        if(antyAliasing.value == 0)
        {
            antyValue = 0;
        }
        else if (antyAliasing.value == 1)
        {
            antyValue = 2;
        }
        else if (antyAliasing.value == 2)
        {
            antyValue = 4;
        }
        else if (antyAliasing.value == 3)
        {
            antyValue = 8;
        }


        QualitySettings.antiAliasing = antyValue;

        Save();
    }


    private void ReadAmbientOcclusion()
    {
        // Uses the profile of the PostProcessVolume on the main camera, like every post-processing
        // setter below.
        PostProcessProfile profile = Camera.main.gameObject.GetComponent<PostProcessVolume>().profile;

        // The effect is looked up by type, as SetAmbientOcclusion does.
        profile.TryGetSettings(out AmbientOcclusion ambientOcclusion);
        bool value = ambientOcclusion.enabled.value;

        ambientOccluson.isOn = value;
    }

    public void SetAmbientOcclusion()
    {
        PostProcessProfile profile = Camera.main.gameObject.GetComponent<PostProcessVolume>().profile;
        bool value = ambientOccluson.isOn;

        profile.TryGetSettings(out AmbientOcclusion ambientOcclusion);
        // Changes the effect's enabled override value; the effect stays in the profile.
        ambientOcclusion.enabled.value = value;


        Save();
    }



    public void SetContrast()
    {
        PostProcessProfile profile = Camera.main.gameObject.GetComponent<PostProcessVolume>().profile;

        profile.TryGetSettings(out ColorGrading grading);

        // The slider value is tripled, e.g. a slider at 10 gives a contrast of 30.
        grading.contrast.value = contrast.value * 3;

        Save();
    }

    public void SetBrightness()
    {
        // Returns without saving when no brightness slider is assigned.
        if(brightness == null) { return; }

        PostProcessProfile profile = Camera.main.gameObject.GetComponent<PostProcessVolume>().profile;

        profile.TryGetSettings(out ColorGrading grading);

        // The slider is scaled by 0.1, e.g. 5 gives a post-exposure of 0.5 EV.
        grading.postExposure.value = brightness.value * 0.1f ;

        Save();
    }

    public void SetHelpButton()
    {
        // The toggle means hide, so it is inverted before it goes to HelpBoxManager.
        if (HelpBoxManager.instance != null)
            HelpBoxManager.instance.IsActive = !helpButton.isOn;

        Save();
    }



    private void ReadVsync()
    {
        int value = QualitySettings.vSyncCount;

        // Only counts 0 and 1 are mapped; a count of 2 or more leaves the toggle as it was.
        if(value == 0)
        {
            vSync.isOn = false;
            return;
        }
        else if (value == 1)
        {
            vSync.isOn = true;
            return;
        }
    }


    public void SetVsync()
    {
        if (vSync.isOn == true)
        {
            // One vertical blank per frame when on; zero turns vsync off.
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }

        Save();
    }



    private void ReadTexturesQuality()
    {
        // masterTextureLimit is used directly as the dropdown index; each step drops one mip
        // level, halving texture width and height.
        int quality = QualitySettings.masterTextureLimit;

        textures.value = quality;
    }

    /// <summary>
    /// 0 - maksymalna
    /// 1 - duza
    /// 2 -  srednia
    /// 3 - mala
    /// </summary>
    public void SetTexturesQuality()
    {
        // The index is written straight back, e.g. index 2 drops two mip levels so textures load
        // at a quarter of full width.
        QualitySettings.masterTextureLimit = textures.value;

        Save();
    }
}
