/*
 * Plays its assigned clip through the shared static ClickSoundPlayer, which ignores the call if it
 * doesn't exist.
 */
using UnityEngine;

public class ButtonSoundPlayer : MonoBehaviour {
    public AudioClip clip;

    public void Play() {
        ClickSoundPlayer.PlaySound(clip);
    }
}
