/*
 * On Start, asks the persistent music player to play this scene's clip, if that player exists.
 */
using UnityEngine;

public class BGMSetter : MonoBehaviour {
    public AudioClip sceneBGM;

    void Start() {
        if (BGMManager.Instance != null) {
            BGMManager.Instance.PlayBGM(sceneBGM);
        }
    }
}
