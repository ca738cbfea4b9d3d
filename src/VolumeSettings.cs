/*
 * Seeds both volume keys with 0.5 on first run and copies the stored values into the sliders and
 * the mixer. Slider changes then store and apply new values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class VolumeSettings : MonoBehaviour
{
    public Slider sliderFx;
    public Slider sliderMusic;
    public AudioMixer mixer;

    // Unikátní klíče pro PlayerPrefs
    private string fxKey = "FxVol";
    private string musicKey = "MusicVol";

    void Start()
    {
        // Kontrola, jestli už je klíč uložen
        if (!PlayerPrefs.HasKey(fxKey))
        {
            PlayerPrefs.SetFloat(fxKey, 0.5f); // default
        }

        if (!PlayerPrefs.HasKey(musicKey))
        {
            PlayerPrefs.SetFloat(musicKey, 0.5f); // default
        }

        PlayerPrefs.Save();

        float fx = PlayerPrefs.GetFloat(fxKey);
        float music = PlayerPrefs.GetFloat(musicKey);

        // UI nastavení slideru
        sliderFx.value = fx;
        sliderMusic.value = music;

        // Nastavení mixeru
        SetFxVolume(fx);
        SetMusicVolume(music);

        // Přiřazení listeneru
        sliderFx.onValueChanged.AddListener(SetFxVolume);
        sliderMusic.onValueChanged.AddListener(SetMusicVolume);
    }

    public void SetFxVolume(float value)
    {
        PlayerPrefs.SetFloat(fxKey, value);
        // The linear slider value becomes decibels: 0.5 gives 20 × log10(0.5), about -6 dB, and 1
        // gives 0 dB.
        mixer.SetFloat("FxVolume", Mathf.Log10(value) * 20);
    }

    public void SetMusicVolume(float value)
    {
        PlayerPrefs.SetFloat(musicKey, value);
        mixer.SetFloat("MusicVolume", Mathf.Log10(value) * 20);
    }
}
