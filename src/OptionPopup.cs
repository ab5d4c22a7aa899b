/*
 * Shows and hides the option panel by setting its active state.
 */
using UnityEngine;
using UnityEngine.UI;

// オプション設定
public class OptionPopup : MonoBehaviour {
    public GameObject optionPanel;
    public void Open() {
        optionPanel.SetActive(true);
    }

    public void Close() {
        optionPanel.SetActive(false);
    }
}
