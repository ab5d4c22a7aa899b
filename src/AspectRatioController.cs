/*
 * Every frame, sets the window height to the current width times targetAspect.y / targetAspect.x,
 * in windowed mode, whenever the two differ. With the default 9:12, a 900-pixel width gives a
 * height of 1200.
 */
using UnityEngine;

public class AspectRatioController : MonoBehaviour {

    [SerializeField] private Vector2 targetAspect = new Vector2(9f, 12f); // 9:12

    void Update() {
        int w = Screen.width;
        int h = Mathf.RoundToInt(w * (targetAspect.y / targetAspect.x));
        if (h != Screen.height) {
            Screen.SetResolution(w, h, false);
        }
    }
}
