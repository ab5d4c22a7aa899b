/*
 * Starts hidden. When clicked, it reactivates the listed button objects, hides itself, and plays
 * the return clip if one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowButtons : MonoBehaviour {
    public GameObject[] buttonsToShow;
    public AudioClip returnSE;

    void Start() {
        gameObject.SetActive(false);    // Start時に必ず非表示にする
    }

    public void OnClick() {
        foreach (var btn in buttonsToShow) {
            btn.SetActive(true);
        }
        // The object hides itself after showing the others, so it has to be shown again before it
        // can be clicked once more.
        gameObject.SetActive(false);

        if (returnSE != null) {
            ClickSoundPlayer.PlaySound(returnSE);
        }
    }
}
