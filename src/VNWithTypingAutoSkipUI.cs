/*
 * Plays a text scenario from a CSV asset, one row at a time, with a typewriter effect; each row
 * gives a speaker, a line and an optional video clip number. Start loads the rows, fades in and
 * shows the first line. Clicks in Update, or the auto and fast timers at the end of TypeText, call
 * NextLine, which advances currentIndex and calls ShowLine. Reaching the last row tagged with
 * demoClipIndex halts for an end-of-demo notice. Passing that notice or the last row fades out to
 * the title scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using TMPro;

public class VNWithTypingAutoSkipUI : MonoBehaviour
{
    [Header("テキスト表示")]
    public TMP_Text nameText;
    public TMP_Text bodyText;
    /// <summary>
    /// Used in place of charSpeed and autoDelay while fast mode is on: seconds per character and
    /// seconds before advancing.
    /// </summary>
    public float fastCharSpeed = 0.005f;
    public float fastAutoDelay = 0.1f;


    [Header("VideoSwitcher")]
    public VideoSwitcher videoSwitcher;

    [Header("オート機能")]
    public Button autoButton;
    public Image autoButtonImage;
    public Sprite autoOffSprite;
    public Sprite autoOnSprite;

    [Header("早送り機能")]
    public Button fastForwardButton;
    public Image fastForwardButtonImage;
    public Sprite ffOffSprite;      // ▶ に相当する画像
    public Sprite ffOnSprite;       // ▶▶ に相当する画像

    [Header("テキスト速度")]
    public float charSpeed = 0.05f;
    public float autoDelay = 1.5f;


    [Header("シナリオ設定")]
    public TextAsset scenarioCSV;

    [Header("暗転設定")]
    public Image fadeImage;
    public float fadeDuration = 1.5f;
    public string titleSceneName = "タイトル";

    [Header("体験版設定")]
    public int demoClipIndex = 2;  // 体験版終了とみなすVideoSwitchのclipIndex

    /// <summary>
    /// Parsed rows in CSV order; currentIndex may reach Count, which ShowLine treats as the end of
    /// the scenario.
    /// </summary>
    private List<Line> lines = new List<Line>();
    private int currentIndex = 0;
    /// <summary>
    /// False during the opening fade, so Update ignores clicks until the first line appears.
    /// </summary>
    private bool isClickable = true;
    private bool isTyping = false;
    private bool autoMode = false;
    private bool fastMode = false;
    /// <summary>
    /// The running TypeText, kept so a click, a toggle or the next ShowLine can stop it before the
    /// line changes.
    /// </summary>
    private Coroutine typingCoroutine;

    private bool demoFinished = false;   // 体験版の最後の台詞に到達したか
    private bool demoMessageShown = false; // 体験版終了メッセージを表示済みか
    /// <summary>
    /// Stays -1 when no row uses demoClipIndex, so currentIndex never matches it and the demo stop
    /// never triggers.
    /// </summary>
    private int lastDemoIndex = -1;      // 体験版終了行のインデックス

    private void Awake()
    {
        // Forces the overlay fully opaque before the first frame, so the scene starts black until
        // FadeInStart clears it.
        if (fadeImage != null)
        {
            fadeImage.gameObject.SetActive(Application.isPlaying);
            Color c = fadeImage.color;
            c.a = 1f;
            fadeImage.color = c;
        }
    }

    private void Start()
    {
        // Rows load before the fade so ShowLine can run from its callback; the first line waits
        // for the fade, so typing starts on a visible screen.
        LoadCSV();

        if (fadeImage != null)
            StartCoroutine(FadeInStart(() => ShowLine()));
        else
            ShowLine();

        if (autoButton != null)
            autoButton.onClick.AddListener(ToggleAutoMode);
        if (fastForwardButton != null)
            fastForwardButton.onClick.AddListener(ToggleFastMode);
        UpdateAutoButtonVisual();
        UpdateFastButtonVisual();
    }

    private void Update()
    {
        if (!isClickable) return;

        // Clicks are ignored in auto mode but still work in fast mode.
        if (Input.GetMouseButtonDown(0) && !autoMode)
        {
            // A click during typing only completes the line; a second click is needed to advance.
            if (isTyping)
            {
                if (typingCoroutine != null)
                    StopCoroutine(typingCoroutine);
                bodyText.text = lines[currentIndex].text;
                isTyping = false;
            }
            else
            {
                // On the demo stop line, the click after the line is complete replaces it with the
                // notice; the next click reaches NextLine, which fades to the title.
                if (demoFinished && !demoMessageShown)
                {
                    // 体験版メッセージを表示
                    nameText.text = "";
                    bodyText.text = "体験版はここまでです";
                    demoMessageShown = true;
                }
                else
                {
                    NextLine();
                }
            }
        }
    }

    private void LoadCSV()
    {
        if (scenarioCSV == null)
        {
            Debug.LogError("シナリオCSV が割り当てられていません");
            return;
        }

        string[] rows = scenarioCSV.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);
        lines.Clear();
        lastDemoIndex = -1;

        // Row 0 is a header and is skipped. Cells split on every comma, so a line's text cannot
        // contain a comma; rows with fewer than two cells, such as a trailing empty line, are
        // dropped.
        for (int i = 1; i < rows.Length; i++)
        {
            string[] cells = rows[i].Split(',');
            if (cells.Length >= 2)
            {
                Line l = new Line();
                l.characterName = cells[0];
                l.text = cells[1];

                // A missing or non-numeric third cell leaves hasClipIndex false, so ShowLine keeps
                // the current video.
                if (cells.Length >= 3 && int.TryParse(cells[2], out int clip))
                {
                    l.clipIndex = clip;
                    l.hasClipIndex = true;

                    // ★ demoClipIndex の行を追跡して更新
                    if (clip == demoClipIndex)
                    {
                        // Overwritten on each match, so the last tagged row wins: tags on parsed
                        // rows 3 and 7 give lastDemoIndex 7.
                        lastDemoIndex = lines.Count;
                    }
                }
                else
                {
                    l.hasClipIndex = false;
                }
                lines.Add(l);
            }
        }

        Debug.Log($"読み込んだ行数: {lines.Count}, demoClipIndex の最後: {lastDemoIndex}");
    }

    private void ShowLine()
    {
        // Running past the last row ends the scenario with the fade to the title scene.
        if (currentIndex >= lines.Count)
        {
            StartCoroutine(FadeOutAndGoTitle());
            return;
        }

        Line l = lines[currentIndex];

        nameText.text = l.characterName;
        if (typingCoroutine != null) StopCoroutine(typingCoroutine);
        typingCoroutine = StartCoroutine(TypeText(l.text));

        if (l.hasClipIndex)
            SetVideo(l.clipIndex);

        // ★ 体験版の最後に到達したかチェック
        if (currentIndex == lastDemoIndex)
        {
            demoFinished = true;
        }
    }

    private void NextLine()
    {
        if (demoFinished && demoMessageShown)
        {
            // 体験版終了メッセージを見た後 → タイトルへ
            StartCoroutine(FadeOutAndGoTitle());
            return;
        }

        currentIndex++;
        ShowLine();
    }

    private IEnumerator TypeText(string fullText)
    {
        isTyping = true;
        bodyText.text = "";
        // The speed is read once, so toggling fast mode mid-line does not change this line's pace;
        // ToggleFastMode completes the line instead.
        float currentCharSpeed = fastMode ? fastCharSpeed : charSpeed;
        foreach (char c in fullText)
        {
            bodyText.text += c;
            yield return new WaitForSeconds(currentCharSpeed);
        }
        isTyping = false;

        // 体験版の最後ならここで止まる
        if (!demoFinished)
        {
            // autoMode and fastMode are read only after the last character, so a mode turned on
            // mid-line still advances at that line's end. On the demo stop line neither advances,
            // and since Update ignores clicks in auto mode, auto must be turned off to continue.
            if (autoMode)
            {
                yield return new WaitForSeconds(autoDelay);
                NextLine();
            }
            else if (fastMode)
            {
                yield return new WaitForSeconds(fastAutoDelay);
                NextLine();
            }
        }
    }

    private void ToggleAutoMode()
    {
        // Turning auto on turns fast off, and ToggleFastMode does the reverse, so at most one
        // timed advance is active.
        autoMode = !autoMode;

        if (autoMode && fastMode)
        {
            fastMode = false;
            UpdateFastButtonVisual();
        }

        UpdateAutoButtonVisual();
    }

    private void ToggleFastMode()
    {
        fastMode = !fastMode;

        if (fastMode && autoMode)
        {
            autoMode = false;
            UpdateAutoButtonVisual();
        }

        UpdateFastButtonVisual();

        // Turning fast mode on mid-line shows the full line and advances at once, except on the
        // demo stop line, where the notice still waits for a click.
        if (fastMode && isTyping)
        {
            if (typingCoroutine != null)
                StopCoroutine(typingCoroutine);

            bodyText.text = lines[currentIndex].text;
            isTyping = false;
            if (!demoFinished)
                NextLine();
        }
    }

    private void UpdateAutoButtonVisual()
    {
        if (autoButtonImage != null)
            autoButtonImage.sprite = autoMode ? autoOnSprite : autoOffSprite;
    }

    private void UpdateFastButtonVisual()
    {
        if (fastForwardButtonImage != null)
            fastForwardButtonImage.sprite = fastMode ? ffOnSprite : ffOffSprite;
    }

    private void SetVideo(int clipIndex)
    {
        if (videoSwitcher == null)
        {
            Debug.LogWarning("VideoSwitcher が割り当てられていません");
            return;
        }

        // Numbers outside 1 to 6 are ignored, and the current video keeps playing.
        switch (clipIndex)
        {
            case 1: videoSwitcher.SwitchToVideo1(); break;
            case 2: videoSwitcher.SwitchToVideo2(); break;
            case 3: videoSwitcher.SwitchToVideo3(); break;
            case 4: videoSwitcher.SwitchToVideo4(); break;
            case 5: videoSwitcher.SwitchToVideo5(); break;
            case 6: videoSwitcher.SwitchToVideo6(); break;
        }
    }

    private IEnumerator FadeInStart(System.Action onComplete)
    {
        if (fadeImage == null)
        {
            onComplete?.Invoke();
            yield break;
        }

        // Clicks stay blocked for the whole fade. Alpha falls linearly: with fadeDuration 1.5,
        // alpha is 0.5 after 0.75 seconds; a zero duration skips the loop and clears at once.
        isClickable = false;
        Color c = fadeImage.color;
        c.a = 1f;
        fadeImage.color = c;
        fadeImage.gameObject.SetActive(true);

        float elapsed = 0f;
        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            c.a = Mathf.Clamp01(1f - (elapsed / fadeDuration));
            fadeImage.color = c;
            yield return null;
        }
        c.a = 0f;
        fadeImage.color = c;
        fadeImage.gameObject.SetActive(false);

        isClickable = true;
        onComplete?.Invoke();
    }

    private IEnumerator FadeOutAndGoTitle()
    {
        if (fadeImage != null)
            fadeImage.gameObject.SetActive(true);

        // Without an overlay the fade only waits fadeDuration before loading the title scene.
        Color c = fadeImage != null ? fadeImage.color : Color.black;
        c.a = 0f;

        float elapsed = 0f;
        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            c.a = Mathf.Clamp01(elapsed / fadeDuration);
            if (fadeImage != null) fadeImage.color = c;
            yield return null;
        }

        SceneManager.LoadScene(titleSceneName);
    }

    [System.Serializable]
    public class Line
    {
        public string characterName;
        public string text;
        public int clipIndex;
        /// <summary>
        /// Tells an absent clip cell apart from clip 0.
        /// </summary>
        public bool hasClipIndex;
    }
}
