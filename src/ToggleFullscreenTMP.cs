/*
 * Switches between fullscreen-window and windowed mode from a button, and labels the button with
 * the mode the next click selects.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ToggleFullscreenTMP : MonoBehaviour
{
    /// <summary>
    /// Static, so the chosen mode outlives scene loads and is shared by every instance; it starts
    /// windowed.
    /// </summary>
    private static bool isFullscreen = false;

    public Button toggleButton;     // Unity UI ボタン
    public TMP_Text buttonText;     // TextMeshPro テキスト

    void Start()
    {
        // Re-applies the stored mode when a scene starts, so a reloaded scene matches the label.
        ApplyFullscreen();
        UpdateButtonText();

        // ボタンのクリックイベントを登録
        toggleButton.onClick.AddListener(Toggle);
    }

    // ボタン押下でフルスクリーン切り替え
    public void Toggle()
    {
        isFullscreen = !isFullscreen;
        ApplyFullscreen();
        UpdateButtonText();
    }

    private void ApplyFullscreen()
    {
        if (isFullscreen)
        {
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        }
        else
        {
            Screen.fullScreenMode = FullScreenMode.Windowed;
        }
    }

    private void UpdateButtonText()
    {
        // ボタンに書かれるテキストを切り替え
        if (buttonText != null)
        {
            buttonText.text = isFullscreen ? "ウィンドウ" : "フルスクリーン";
        }
    }
}
