/*
 * On Start, makes every assigned button non-interactable and skips empty array slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoLock : MonoBehaviour {
    [Header("ロックしたいボタンをすべて追加")]
    public Button[] lockedButtons;

    void Start() {
        for (int i = 0; i < lockedButtons.Length; i++) {
            if (lockedButtons[i] != null) {
                lockedButtons[i].interactable = false;
            }
        }
    }
}
