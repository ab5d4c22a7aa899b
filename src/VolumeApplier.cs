/*
 * Applies saved volume and mute settings to five AudioMixer parameters at start, reading
 * PlayerPrefs keys named after each parameter.
 */
using UnityEngine;
using UnityEngine.Audio;

public class VolumeApplier : MonoBehaviour
{
    public AudioMixer audioMixer;

    void Start()
    {
        ApplyVolume("MasterVolume");
        ApplyVolume("BGMVolume");
        ApplyVolume("VoiceVolume");
        ApplyVolume("SEVolume");
        ApplyVolume("SystemVolume");
    }

    private void ApplyVolume(string parameterName)
    {
        if (PlayerPrefs.GetInt(parameterName + "_Mute", 0) == 1)
        {
            audioMixer.SetFloat(parameterName, -80f);
        }
        else
        {
            // Converts linear 0 to 1 into decibels: the default 0.5 gives about -6 dB, 1 gives 0
            // dB, and the 0.0001 floor gives -80 dB, the same as mute.
            float db = Mathf.Log10(Mathf.Clamp(PlayerPrefs.GetFloat(parameterName, 0.5f), 0.0001f, 1f)) * 20f;
            audioMixer.SetFloat(parameterName, db);
        }
    }
}
