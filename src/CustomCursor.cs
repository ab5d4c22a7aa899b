/*
 * Replaces the system cursor with a sprite drawn on its own overlay canvas and spawns click
 * effects at the cursor tip. Awake keeps one persistent instance, hides the OS cursor, and builds
 * the canvas and image. Update then moves the image to the mouse each frame. On a left click it
 * starts a scatter burst and an expanding ring together. Each effect is a temporary Image parented
 * to the same canvas and destroyed by its own coroutine when its duration ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CustomCursor : MonoBehaviour {
    [Header("カーソル画像")]
    [SerializeField] private Sprite cursorSprite;

    [SerializeField] private Vector2 cursorSize = new Vector2(32f, 32f);

    [Header("散布エフェクト")]
    [SerializeField] private Sprite scatterEffectSprite;
    [SerializeField] private Vector2 scatterEffectSize = new Vector2(24f, 24f);
    /// <summary>
    /// Number of scatter particles spawned per click, all in the same frame.
    /// </summary>
    [SerializeField] private int scatterCount = 10;
    [SerializeField] private float scatterDuration = 0.8f;
    [SerializeField] private float scatterSpeed = 100f;
    /// <summary>
    /// Scale multiplier each particle grows to by the end of scatterDuration.
    /// </summary>
    [SerializeField] private float maxScale = 1.5f;
    [SerializeField] private float maxRotationSpeed = 180f;

    [Header("リングエフェクト")]
    [SerializeField] private Sprite ringEffectSprite;
    [SerializeField] private Vector2 ringEffectStartSize = new Vector2(10f, 10f);
    [SerializeField] private Vector2 ringEffectEndSize = new Vector2(100f, 100f);
    [SerializeField] private float ringEffectDuration = 0.5f;
    [SerializeField] private Color ringEffectColor = Color.white;

    [Header("カーソル先端位置 (左上基準ピクセル)")]
    [SerializeField] private Vector2 cursorTipOffset = new Vector2(4f, -4f);

    private static CustomCursor instance; // 再生成防止用
    private RectTransform cursorRectTransform;
    private Canvas cursorCanvas;

    void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        Cursor.visible = false;

        CreateCursorCanvasAndImage();
    }

    private void CreateCursorCanvasAndImage() {
        // The canvas is a separate root object, so it needs its own DontDestroyOnLoad. Sorting
        // order 9999 draws it above overlay canvases with lower order.
        var canvasObj = new GameObject("CursorCanvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
        cursorCanvas = canvasObj.GetComponent<Canvas>();
        cursorCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        cursorCanvas.sortingOrder = 9999;
        DontDestroyOnLoad(canvasObj);

        var cursorImageObj = new GameObject("CursorImage", typeof(Image));
        cursorImageObj.transform.SetParent(cursorCanvas.transform, false);

        var image = cursorImageObj.GetComponent<Image>();
        image.sprite = cursorSprite;
        // Without this, the cursor image itself would catch the pointer and block clicks on the UI
        // beneath it.
        image.raycastTarget = false;

        cursorRectTransform = image.rectTransform;
        cursorRectTransform.sizeDelta = cursorSize;
        // A top-left pivot puts the image's corner, not its centre, on the mouse point.
        cursorRectTransform.pivot = new Vector2(0f, 1f); // 左上基準
    }

    void Update() {
        if (cursorCanvas == null || cursorRectTransform == null) return;

        Vector2 localPos;
        // For an overlay canvas, worldCamera is null, and the screen point maps straight into
        // canvas-local space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            cursorCanvas.transform as RectTransform,
            Input.mousePosition,
            cursorCanvas.worldCamera,
            out localPos);

        // The new image keeps default centred anchors, and the canvas pivot is centred too, so the
        // local point works directly as the anchored position.
        cursorRectTransform.anchoredPosition = localPos;

        if (Input.GetMouseButtonDown(0)) {
            Vector2 tipPos = localPos + cursorTipOffset;

            StartCoroutine(PlayScatterEffect(tipPos));
            StartCoroutine(PlayRingEffect(tipPos));
        }
    }

    /// <summary>
    /// Creates every particle in one frame, each with a random direction and spin, and gives each
    /// one its own AnimateScatter coroutine. The final yield only ends this coroutine.
    /// </summary>
    private IEnumerator PlayScatterEffect(Vector2 position) {
        for (int i = 0; i < scatterCount; i++) {
            GameObject scatterObj = new GameObject($"ScatterEffect_{i}", typeof(Image));
            scatterObj.transform.SetParent(cursorCanvas.transform, false);

            var scatterImage = scatterObj.GetComponent<Image>();
            scatterImage.sprite = scatterEffectSprite;
            scatterImage.raycastTarget = false;

            RectTransform scatterRect = scatterImage.rectTransform;
            scatterRect.sizeDelta = scatterEffectSize;
            scatterRect.pivot = new Vector2(0.5f, 0.5f);
            scatterRect.anchoredPosition = position;

            float angle = Random.Range(0f, 360f);
            // Turns the angle into a unit vector. For example, 90 degrees gives (0, 1), straight
            // up on the canvas.
            Vector2 direction = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
            // The random sign lets particles spin either way, up to maxRotationSpeed degrees per
            // second.
            float rotationSpeed = Random.Range(-maxRotationSpeed, maxRotationSpeed);

            StartCoroutine(AnimateScatter(scatterObj, scatterRect, direction, rotationSpeed));
        }
        yield return null;
    }

    private IEnumerator AnimateScatter(GameObject scatterObj, RectTransform scatterRect, Vector2 direction, float rotationSpeed) {
        float elapsed = 0f;
        Vector2 startScale = Vector2.one;
        Vector2 endScale = Vector2.one * maxScale;
        Image scatterImage = scatterObj.GetComponent<Image>();
        Color c = scatterImage.color;
        c.a = 1f;
        scatterImage.color = c;

        // On the last frame t can go slightly past 1, but both Lerp calls clamp it, so scale stops
        // at maxScale and alpha at 0. With the defaults, at 0.4 seconds t is 0.5, scale is 1.25,
        // and alpha is 0.5.
        while (elapsed < scatterDuration) {
            elapsed += Time.deltaTime;
            float t = elapsed / scatterDuration;

            // Moves at scatterSpeed units per second, so the defaults carry a particle about 80
            // units over its 0.8-second life.
            scatterRect.anchoredPosition += direction * scatterSpeed * Time.deltaTime;
            scatterRect.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
            scatterRect.localScale = Vector2.Lerp(startScale, endScale, t);

            Color col = scatterImage.color;
            col.a = Mathf.Lerp(1f, 0f, t);
            scatterImage.color = col;

            yield return null;
        }

        Destroy(scatterObj);
    }

    /// <summary>
    /// Grows a ring image from the start size to the end size while fading its alpha to zero. The
    /// ring is destroyed once ringEffectDuration has passed.
    /// </summary>
    private IEnumerator PlayRingEffect(Vector2 position) {
        GameObject ringObj = new GameObject("RingEffect", typeof(Image));
        ringObj.transform.SetParent(cursorCanvas.transform, false);

        var ringImage = ringObj.GetComponent<Image>();
        ringImage.sprite = ringEffectSprite;
        ringImage.color = ringEffectColor;
        ringImage.raycastTarget = false;

        RectTransform ringRect = ringImage.rectTransform;
        ringRect.sizeDelta = ringEffectStartSize;
        ringRect.pivot = new Vector2(0.5f, 0.5f);
        ringRect.anchoredPosition = position;

        float elapsed = 0f;
        // Only alpha changes, so the ring keeps ringEffectColor's hue as it fades.
        Color startColor = ringEffectColor;
        Color endColor = ringEffectColor;
        endColor.a = 0f;

        while (elapsed < ringEffectDuration) {
            elapsed += Time.deltaTime;
            float t = elapsed / ringEffectDuration;

            ringRect.sizeDelta = Vector2.Lerp(ringEffectStartSize, ringEffectEndSize, t);
            ringImage.color = Color.Lerp(startColor, endColor, t);

            yield return null;
        }

        Destroy(ringObj);
    }
}
