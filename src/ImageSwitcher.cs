/*
 * Shows one of four sprites, chosen by two separate switches: which image pair (1 or 2) and
 * whether the text variant is shown. Each public method flips one switch and redraws through
 * UpdateImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageSwitcher : MonoBehaviour {
    public Sprite image_1_1;
    public Sprite image_1_2;
    public Sprite image_2_1;
    public Sprite image_2_2;
    public Image targetImage;

    private int currentImageIndex = 1;
    private bool showText = false;

    public void SwitchImage() {
        currentImageIndex = (currentImageIndex == 1) ? 2 : 1;
        UpdateImage();
    }

    public void ToggleText() {
        showText = !showText;
        UpdateImage();
    }

    private void UpdateImage() {
        // For example, index 2 with showText true shows image_2_2, and index 1 with showText false
        // shows image_1_1.
        if (currentImageIndex == 1) {
            targetImage.sprite = showText ? image_1_2 : image_1_1;
        } else {
            targetImage.sprite = showText ? image_2_2 : image_2_1;
        }
    }
}
