using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The audio panel: its three sliders set the mixer's volumes and are saved with the settings file.
/// </summary>
public class AudioSettings : MonoBehaviour
{
    public AudioMixer audioMixer;

    [Space(10)]
    public Slider sliderMusic;
    public Slider sliderSfx;
    public Slider ambientSlider;

    public static AudioSettings instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // A slider given the value it already has raises no change, so the mixer is set once here.
        audioMixer.SetFloat("Music", ToDecibels(sliderMusic.value));
        audioMixer.SetFloat("SFX", ToDecibels(sliderSfx.value));
        audioMixer.SetFloat("Ambient", ToDecibels(ambientSlider.value));
    }

    public void SetMusic(float value)
    {
        audioMixer.SetFloat("Music", ToDecibels(value));
        Save();
    }

    public void SetSfx(float value)
    {
        audioMixer.SetFloat("SFX", ToDecibels(value));
        Save();
    }

    public void SetAmbient(float value)
    {
        audioMixer.SetFloat("Ambient", ToDecibels(value));
        Save();
    }

    private void Save()
    {
        // VideoSettings.Load sets the sliders from the file: nothing is saved until all are set.
        if (VideoSettings.instance.isLoading)
            return;

        SaveSettings.SaveGameSettings(SaveSettings.GetAllSettings());
    }

    /// <summary>
    /// Slider 0..1 to mixer decibels: 1 is 0 dB, 0.1 is -20 dB, 0 is -80 dB (silent).
    /// </summary>
    private static float ToDecibels(float value)
    {
        return Mathf.Log10(Mathf.Max(value, 0.0001f)) * 20f;
    }
}
