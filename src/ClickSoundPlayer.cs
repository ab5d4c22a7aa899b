/*
 * Acts as one persistent sound-effect source, reached through the static PlaySound. The first
 * instance survives scene loads and routes its audio to the assigned mixer group, while later
 * copies destroy themselves.
 */
using UnityEngine;
using UnityEngine.Audio;

public class ClickSoundPlayer : MonoBehaviour {
    private static ClickSoundPlayer instance;
    private AudioSource audioSource;

    [Header("Audio Mixer")]
    public AudioMixerGroup outputGroup; // ← SE グループを割り当てる

    void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        audioSource = GetComponent<AudioSource>();
        if (audioSource == null) {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        audioSource.playOnAwake = false;
        // The output group is read once in Awake, so changing outputGroup afterwards has no
        // effect.
        audioSource.outputAudioMixerGroup = outputGroup;
    }

    /// <summary>
    /// PlayOneShot lets overlapping clicks layer instead of cutting each other off. A null clip, or
    /// a call made before any instance exists, plays nothing.
    /// </summary>
    public static void PlaySound(AudioClip clip) {
        if (instance != null && clip != null) {
            instance.audioSource.PlayOneShot(clip);
        }
    }
}
