/*
 * Slides a set of option buttons out from behind a parent button into a vertical column and back
 * again, using DOTween. Start computes each option's closed and open positions once and snaps
 * every option to its closed position. It also links the parent button to toggle the list and each
 * option to copy its label to the parent and close. isOpen is the only state that ToggleDropdown,
 * OpenDropdown and CloseDropdown share.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class DropdownButtonGroupTMP : MonoBehaviour {
    [Header("親ボタン")]
    public Button parentButton;
    [Header("親ボタンのラベル")]
    public TextMeshProUGUI parentLabel;

    [Header("ドロップダウンのパネル")]
    public RectTransform optionsPanel;

    [Header("選択肢ボタン")]
    public Button[] optionButtons;

    [Header("アニメーション設定")]
    public float slideDuration = 0.25f;
    public float spacing = 5f;

    private bool isOpen = false;
    private Vector2[] closedPositions;
    private Vector2[] openPositions;

    void Start() {
        closedPositions = new Vector2[optionButtons.Length];
        openPositions = new Vector2[optionButtons.Length];

        float parentY = parentButton.GetComponent<RectTransform>().anchoredPosition.y;

        for (int i = 0; i < optionButtons.Length; i++) {
            RectTransform rt = optionButtons[i].GetComponent<RectTransform>();
            float height = rt.sizeDelta.y;

            // Closed options keep their own x but take the parent's y, so they sit stacked behind
            // the parent.
            closedPositions[i] = new Vector2(rt.anchoredPosition.x, parentY);
            // Reversing the index puts the last option nearest the parent. For example, with 3
            // options of height 30, spacing 5 and parent y 0, option 0 opens to 105 and option 2
            // to 35.
            int reverseIndex = (optionButtons.Length - 1) - i;
            float targetY = parentY + (height + spacing) * (reverseIndex + 1);
            openPositions[i] = new Vector2(rt.anchoredPosition.x, targetY);
            rt.anchoredPosition = closedPositions[i];
        }

        parentButton.onClick.AddListener(() => ToggleDropdown());

        foreach (Button btn in optionButtons) {
            // The label text is read once here, so later changes to an option's text never reach
            // the parent label.
            string btnText = btn.GetComponentInChildren<TextMeshProUGUI>().text;
            btn.onClick.AddListener(() => {
                parentLabel.text = btnText;
                CloseDropdown();
            });
        }
    }

    void ToggleDropdown() {
        if (isOpen) {
            CloseDropdown();
        } else {
            OpenDropdown();
        }
    }

    void OpenDropdown() {
        isOpen = true;
        for (int i = 0; i < optionButtons.Length; i++) {
            RectTransform rt = optionButtons[i].GetComponent<RectTransform>();
            rt.DOAnchorPos(openPositions[i], slideDuration);
        }
    }

    void CloseDropdown() {
        isOpen = false;
        for (int i = 0; i < optionButtons.Length; i++) {
            RectTransform rt = optionButtons[i].GetComponent<RectTransform>();
            rt.DOAnchorPos(closedPositions[i], slideDuration);
        }
    }
}
