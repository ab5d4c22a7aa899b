// シーンの組み立て: Unity のシーンファイルの代わりに、読み込まれたシーンのオブジェクトをコードで作る。
// 絵・音・動画は名前だけの空のプレースホルダー。
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes {
    public const string Title = "タイトル";
    public const string Samples = "TMPサンプル";
    /// <summary>
    /// Each name serves as the mixer parameter, the PlayerPrefs key and the slider's object name.
    /// BuildTitle hands the settings out by index, so the order must stay master, BGM, voice, SE,
    /// system.
    /// </summary>
    public static readonly string[] Volumes = { "MasterVolume", "BGMVolume", "VoiceVolume", "SEVolume", "SystemVolume" };
    public static readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };
    /// <summary>
    /// There is one placeholder per name: asking twice for "click" gives the same AudioClip, so
    /// every button shares one sound object.
    /// </summary>
    static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
    /// <summary>
    /// Validators are keyed by the text object's name; Type looks up the field's validator here.
    /// </summary>
    static readonly Dictionary<string, TMP_InputValidator> validators = new Dictionary<string, TMP_InputValidator>();
    /// <summary>
    /// Root objects made during the current Build, held inactive until Build has finished setting
    /// their fields.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    static TextAsset scenario;

    /// <summary>
    /// Removing the handler before adding it keeps Build registered once if Boot runs again.
    /// Player.Boot then runs the game assembly's start-up methods, queues the title scene and runs
    /// a frame, which calls Build.
    /// </summary>
    public static void Boot(string scenarioText) {
        scenario = new TextAsset(scenarioText) { name = "scenario" };
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        Player.Boot(typeof(VNWithTypingAutoSkipUI).Assembly, Title);
    }

    /// <summary>
    /// Searches every object, active or not, in creation order, and gives null when no name
    /// matches.
    /// </summary>
    public static GameObject Find(string name) => Player.Objects.FirstOrDefault(o => o.name == name);

    static T Asset<T>(string name) where T : Object, new() {
        if (!assets.TryGetValue(name, out var asset)) assets[name] = asset = new T { name = name };
        return (T)asset;
    }

    /// <summary>TMP の入力欄の代わり: 一文字ずつ入力欄のバリデーターを通し、その結果を残す</summary>
    public static void Type(string field, string input) {
        var label = Find(field).GetComponent<TMP_Text>();
        foreach (char ch in input) {
            string text = label.text;
            int pos = text.Length;
            validators[field].Validate(ref text, ref pos, ch);
            label.text = text;
        }
    }

    static void Build(Scene scene) {
        // Only the title, the samples scene and names containing プレイ get objects; any other scene
        // loads empty. The roots are then activated in creation order, which runs Awake on each
        // tree, and Start follows in the same frame's Start pass.
        if (scene.name == Title) BuildTitle();
        else if (scene.name == Samples) BuildSamples();
        else if (scene.name.Contains("プレイ")) BuildPlay();
        foreach (var root in roots) root.SetActive(true);
        roots.Clear();
    }

    static void BuildTitle() {
        var screen = Make("Screen");
        screen.AddComponent<スタート時画面>();
        screen.AddComponent<AspectRatioController>();
        Make("BGM").AddComponent<BGMManager>();
        Make("ClickSound").AddComponent<ClickSoundPlayer>().outputGroup = Asset<AudioMixerGroup>("SE");
        var cursor = Make("Cursor").AddComponent<CustomCursor>();
        // The cursor's sprite fields are private, so Set writes them by reflection.
        Set(cursor, "cursorSprite", Asset<Sprite>("cursor"));
        Set(cursor, "scatterEffectSprite", Asset<Sprite>("scatter"));
        Set(cursor, "ringEffectSprite", Asset<Sprite>("ring"));
        Make("BGMSetter").AddComponent<BGMSetter>().sceneBGM = Asset<AudioClip>("title_bgm");
        var background = Make("Background");
        var video = background.AddComponent<VideoPlayer>();
        video.clip = Asset<VideoClip>("title_movie");
        video.isLooping = true;
        background.AddComponent<VideoStartOffset>().videoPlayer = video;

        var move = Make("TitleMove").AddComponent<タイトル移動>();
        MakeButton("Lプレイ1", null, move.GoToLive2DScene);
        MakeButton("イプレイ1", null, move.GoToIllustrationScene);
        MakeButton("Sプレイ1", null, move.GoToSPlayScene1);
        // The second button of each kind goes to DemoLock.
        Make("DemoLock").AddComponent<DemoLock>().lockedButtons = new[] {
            MakeButton("Lプレイ2", null, move.GoToLive2DScene2),
            MakeButton("イプレイ2", null, move.GoToIllustrationScene2),
            MakeButton("Sプレイ2", null, move.GoToSPlayScene2),
        };

        // オプション画面: OptionPopup.Open まで非アクティブ
        var panel = Make("OptionPanel");
        // Taken out of roots so that Build leaves it inactive. Objects created under it, such as
        // the volume rows and the dropdown, get their Awake only when it is activated.
        roots.Remove(panel);
        var popup = Make("OptionPopup").AddComponent<OptionPopup>();
        popup.optionPanel = panel;
        MakeButton("Option", null, popup.Open);
        MakeButton("Close", panel, popup.Close);
        var quit = MakeButton("Quit", null, null);
        // QuitGame sits on the button's own object, and its listener runs after the click sound.
        quit.onClick.AddListener(quit.gameObject.AddComponent<QuitGame>().Quit);

        var audio = Make("Audio");
        audio.AddComponent<VolumeApplier>().audioMixer = Mixer;
        var settings = audio.AddComponent<AudioSettingsManager>();
        settings.audioMixer = Mixer;
        // Volume builds one row per name in Volumes order, so index 0 is MasterVolume and index 4
        // is SystemVolume.
        var volumes = Volumes.Select(key => Volume(key, panel)).ToArray();
        settings.master = volumes[0];
        settings.bgm = volumes[1];
        settings.voice = volumes[2];
        settings.se = volumes[3];
        settings.system = volumes[4];

        var fullscreen = MakeButton("Fullscreen", panel, null);
        var toggle = fullscreen.gameObject.AddComponent<ToggleFullscreenTMP>();
        toggle.toggleButton = fullscreen;
        toggle.buttonText = MakeText("FullscreenLabel", fullscreen.gameObject, "");

        var dropdown = MakeButton("Dropdown", panel, null);
        dropdown.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -100f);
        var group = dropdown.gameObject.AddComponent<DropdownButtonGroupTMP>();
        group.parentButton = dropdown;
        group.parentLabel = MakeText("DropdownLabel", dropdown.gameObject, "選択肢1");
        group.optionsPanel = Make("DropdownOptions", panel).GetComponent<RectTransform>();
        // Three choices, Choice1 to Choice3, each 200 by 40 with the label 選択肢1 to 選択肢3, placed
        // inside DropdownOptions under the option panel.
        group.optionButtons = Enumerable.Range(1, 3).Select(i => {
            var option = MakeButton("Choice" + i, group.optionsPanel.gameObject, null);
            option.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 40f);
            MakeText($"Choice{i}Label", option.gameObject, "選択肢" + i);
            return option;
        }).ToArray();
    }

    /// <summary>
    /// For BGMVolume this makes BGMVolumeGroup with a CanvasGroup, the slider BGMVolume inside it,
    /// and BGMVolumeMute beside the group, with the sprites BGMVolume_on and BGMVolume_off. The
    /// slider starts at 0 until a script sets it.
    /// </summary>
    static AudioSettingsManager.VolumeSetting Volume(string key, GameObject panel) {
        var sliderGroup = Make(key + "Group", panel);
        var mute = MakeButton(key + "Mute", panel, null);
        return new AudioSettingsManager.VolumeSetting {
            mixerParameter = key,
            prefsKey = key,
            slider = Make(key, sliderGroup).AddComponent<Slider>(),
            muteButton = mute,
            muteImage = mute.GetComponent<Image>(),
            onSprite = Asset<Sprite>(key + "_on"),
            offSprite = Asset<Sprite>(key + "_off"),
            sliderCanvasGroup = sliderGroup.AddComponent<CanvasGroup>(),
        };
    }

    /// <summary>
    /// Used for every scene whose name contains プレイ, so each play scene gets the same layout and
    /// the same scenario.
    /// </summary>
    static void BuildPlay() {
        var video = Make("Video");
        var switcher = video.AddComponent<VideoSwitcher>();
        switcher.videoPlayer = video.AddComponent<VideoPlayer>();
        switcher.audioSource = video.AddComponent<AudioSource>();
        switcher.audioSource.outputAudioMixerGroup = Asset<AudioMixerGroup>("Voice");
        switcher.rawImage = video.AddComponent<RawImage>();
        // Fills the fields videoClip1 to videoClip6 and audioClip1 to audioClip6 with movie1 to
        // movie6 and voice1 to voice6.
        for (int i = 1; i <= 6; i++) {
            Set(switcher, "videoClip" + i, Asset<VideoClip>("movie" + i));
            Set(switcher, "audioClip" + i, Asset<AudioClip>("voice" + i));
        }
        // This is the same static Mixer the title screen used, so values set there are still in it
        // here.
        Make("Volume").AddComponent<VolumeApplier>().audioMixer = Mixer;
        Make("BGMSetter").AddComponent<BGMSetter>().sceneBGM = Asset<AudioClip>("play_bgm");

        var vn = Make("VN").AddComponent<VNWithTypingAutoSkipUI>();
        vn.nameText = MakeText("Name", null, "");
        vn.bodyText = MakeText("Body", null, "");
        vn.scenarioCSV = scenario;
        vn.videoSwitcher = switcher;
        vn.fadeImage = Make("Fade").AddComponent<Image>();
        vn.fadeImage.color = Color.black;
        vn.autoButton = MakeButton("Auto", null, null);
        vn.autoButtonImage = vn.autoButton.GetComponent<Image>();
        vn.autoOffSprite = Asset<Sprite>("auto_off");
        vn.autoOnSprite = Asset<Sprite>("auto_on");
        vn.fastForwardButton = MakeButton("Fast", null, null);
        vn.fastForwardButtonImage = vn.fastForwardButton.GetComponent<Image>();
        vn.ffOffSprite = Asset<Sprite>("ff_off");
        vn.ffOnSprite = Asset<Sprite>("ff_on");

        var images = Make("Picture").AddComponent<ImageSwitcher>();
        images.targetImage = images.gameObject.AddComponent<Image>();
        // image_1_1 is also the sprite shown first.
        images.image_1_1 = images.targetImage.sprite = Asset<Sprite>("image_1_1");
        images.image_1_2 = Asset<Sprite>("image_1_2");
        images.image_2_1 = Asset<Sprite>("image_2_1");
        images.image_2_2 = Asset<Sprite>("image_2_2");

        // 隠すボタンを押すと、画面全体のクリック受けだけが残る
        var catcher = MakeButton("ClickCatcher", null, null);
        var show = catcher.gameObject.AddComponent<ShowButtons>();
        show.returnSE = Asset<AudioClip>("return");
        catcher.onClick.AddListener(show.OnClick);
        var hide = Make("Hider").AddComponent<HideButtons>();
        hide.clickCatcher = catcher.gameObject;
        // One array serves both scripts, so hiding and showing work on the same six objects.
        hide.buttonsToHide = show.buttonsToShow = new[] {
            vn.autoButton, vn.fastForwardButton,
            MakeButton("SwitchImage", null, images.SwitchImage),
            MakeButton("ToggleText", null, images.ToggleText),
            MakeButton("Title", null, Make("TitleMove").AddComponent<タイトル移動>().GoToTitleScene),
            MakeButton("Hide", null, hide.OnHideButtonClicked),
        }.Select(b => b.gameObject).ToArray();
    }

    static void BuildSamples() {
        var sample = Make("DropdownSample").AddComponent<DropdownSample>();
        Set(sample, "text", MakeText("Result", null, ""));
        Set(sample, "dropdownWithoutPlaceholder", Make("Dropdown").AddComponent<TMP_Dropdown>());
        var withPlaceholder = Make("PlaceholderDropdown").AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        Set(sample, "dropdownWithPlaceholder", withPlaceholder);
        MakeButton("Submit", null, sample.OnButtonClick);
        MakeText("Digits", null, "");
        // Only Digits and Phone have validators, so type works on these two names alone.
        validators["Digits"] = new TMP_DigitValidator();
        MakeText("Phone", null, "");
        validators["Phone"] = new TMP_PhoneNumberValidator();
    }

    // 親がなければシーンのルート: フィールドを設定し終えてからアクティブにする
    static GameObject Make(string name, GameObject parent = null) {
        // A child stays active itself but is inactive in the hierarchy, because every parent
        // passed here hangs under an inactive root. So AddComponent calls no Awake until that root
        // is activated.
        var go = new GameObject(name);
        if (parent != null) {
            go.transform.SetParent(parent.transform, false);
        } else {
            go.SetActive(false);
            roots.Add(go);
        }
        return go;
    }

    static TextMeshProUGUI MakeText(string name, GameObject parent, string text) {
        var label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    // どのボタンも押下エフェクトとクリック音を持つ
    static Button MakeButton(string name, GameObject parent, UnityAction onClick) {
        var go = Make(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        go.AddComponent<ButtonPressEffect>();
        var sound = go.AddComponent<ButtonSoundPlayer>();
        sound.clip = Asset<AudioClip>("click");
        button.onClick.AddListener(sound.Play);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    // Unity がシーンから読み込む非公開の [SerializeField] 欄
    static void Set(object target, string field, object value) {
        // A wrong name gives null from GetField and so a NullReferenceException; a value of the
        // wrong type makes SetValue throw.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
