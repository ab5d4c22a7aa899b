/*
 * Shrinks a UI element to 90% of its Awake-time scale on pointer down and restores it on pointer
 * up, each over 0.1 seconds with DOTween.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonPressEffect : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    private RectTransform rectTransform;
    private Vector3 originalScale;

    void Awake() {
        rectTransform = GetComponent<RectTransform>();
        originalScale = rectTransform.localScale;
    }

    public void OnPointerDown(PointerEventData eventData) {
        // Killing the running tween first stops a quick press and release from leaving two scale
        // tweens fighting. Both targets use the stored originalScale, so the size never drifts.
        rectTransform.DOKill();
        rectTransform
            .DOScale(originalScale * 0.9f, 0.1f)
            .SetEase(Ease.OutQuad)
            .SetLink(gameObject); // ← オブジェクトが破棄されたらTween消える
    }

    public void OnPointerUp(PointerEventData eventData) {
        rectTransform.DOKill();
        rectTransform
            .DOScale(originalScale, 0.1f)
            .SetEase(Ease.OutQuad)
            .SetLink(gameObject); // ← 同じく
    }
}
