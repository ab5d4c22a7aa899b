/*
 * When clicked, hides every listed button object and, if one is assigned, shows the click catcher
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideButtons : MonoBehaviour {
    public GameObject[] buttonsToHide; // 非表示にしたいボタンオブジェクト
    public GameObject clickCatcher;    // 黒背景（任意）

    public void OnHideButtonClicked() {
        foreach (var go in buttonsToHide) {
            go.SetActive(false);
        }
        if (clickCatcher != null) {
            clickCatcher.SetActive(true);
        }
    }
}
