/*
 * Picks the Czech or English clip for this AudioSource on each enable. There is no event
 * subscription, so a language change applies only at the next enable.
 */
using UnityEngine;

public class TranslateAudio : MonoBehaviour
{
    public AudioClip audioCZ;
    public AudioClip audioEN;

    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        ApplyAudio();

        // When playOnAwake is set, playback restarts with the chosen clip.
        if (source.playOnAwake)
            source.Play();
    }

    void ApplyAudio()
    {
        if (LanguageManager.GetLanguage() == 0) // CZ
            source.clip = audioCZ;
        else
            source.clip = audioEN;
    }
}
