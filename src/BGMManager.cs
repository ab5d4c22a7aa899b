/*
 * Keeps one looping music source alive across scene loads and exposes it through the static
 * Instance. Any later copy destroys itself in Awake. PlayBGM restarts playback only when the clip
 * differs or has stopped.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour {
    public static BGMManager Instance;
    private AudioSource audioSource;

    void Awake() {
        // The first instance wins, so Instance always points at the object that survived the
        // earliest load.
        if (Instance != null) {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        audioSource = GetComponent<AudioSource>();
        if (audioSource == null) {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.loop = true;
        audioSource.playOnAwake = false;
    }

    public void PlayBGM(AudioClip clip) {
        if (clip == null) return;

        // 既に同じBGMが再生中なら何もしない
        if (audioSource.clip == clip && audioSource.isPlaying) {
            return;
        }

        audioSource.clip = clip;
        audioSource.Play();
    }

    public void StopBGM() {
        audioSource.Stop();
    }
}
