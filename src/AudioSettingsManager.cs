/*
 * Loads five volume channels from PlayerPrefs, links each channel's slider and mute button to it,
 * and sends the result to an AudioMixer parameter in decibels. Start calls Setup once per channel.
 * The slider listener saves the value and applies it only while the channel is unmuted. The mute
 * button flips the channel's isMuted flag, saves it under the prefs key plus "_Mute", and
 * reapplies through ApplySetting. The per-channel isMuted field is the state that decides whether
 * the slider value or silence reaches the mixer.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioSettingsManager : MonoBehaviour {
    [System.Serializable]
    public class VolumeSetting {
        public string mixerParameter;
        public string prefsKey;
        public Slider slider;

        [Header("Mute")]
        public Button muteButton;
        public Image muteImage;
        public Sprite onSprite;
        public Sprite offSprite;
        public CanvasGroup sliderCanvasGroup;

        [HideInInspector] public bool isMuted = false;
    }

    public AudioMixer audioMixer;
    public VolumeSetting master;
    public VolumeSetting bgm;
    public VolumeSetting voice;
    public VolumeSetting se;
    public VolumeSetting system;

    void Start() {
        Setup(master);
        Setup(bgm);
        Setup(voice);
        Setup(se);
        Setup(system);
    }

    void Setup(VolumeSetting setting) {
        // A channel with no saved value starts at 0.5.
        float value = PlayerPrefs.GetFloat(setting.prefsKey, 0.5f);
        // The slider is set before its listener is added, so loading does not write the value back
        // to PlayerPrefs. ApplySetting at the end of Setup pushes it to the mixer instead.
        setting.slider.value = value;
        setting.isMuted = PlayerPrefs.GetInt(setting.prefsKey + "_Mute", 0) == 1;

        // スライダー変更
        setting.slider.onValueChanged.AddListener(v => {
            PlayerPrefs.SetFloat(setting.prefsKey, v);
            if (!setting.isMuted) {
                audioMixer.SetFloat(setting.mixerParameter, VolumeToDecibel(v));
            }
        });

        // ミュートボタン
        setting.muteButton.onClick.AddListener(() => ToggleMute(setting));

        // 初期適用
        ApplySetting(setting);
    }

    void ToggleMute(VolumeSetting setting) {
        setting.isMuted = !setting.isMuted;
        PlayerPrefs.SetInt(setting.prefsKey + "_Mute", setting.isMuted ? 1 : 0);
        ApplySetting(setting);
    }

    void ApplySetting(VolumeSetting setting) {
        if (setting.isMuted) {
            // -80 dB matches the floor that VolumeToDecibel reaches at its lowest clamped volume,
            // so muting sounds the same as a slider at zero.
            audioMixer.SetFloat(setting.mixerParameter, -80f);
        } else {
            audioMixer.SetFloat(setting.mixerParameter, VolumeToDecibel(setting.slider.value));
        }

        if (setting.muteImage != null) {
            setting.muteImage.sprite = setting.isMuted ? setting.offSprite : setting.onSprite;
        }

        // When muted, the slider is dimmed to 40% opacity and stops taking input. Its stored value
        // is kept, so unmuting restores the same level.
        if (setting.sliderCanvasGroup != null) {
            setting.sliderCanvasGroup.alpha = setting.isMuted ? 0.4f : 1f;
            setting.sliderCanvasGroup.interactable = !setting.isMuted;
        }
    }

    /// <summary>
    /// Converts a linear 0 to 1 value to decibels: 1 gives 0 dB, and 0.5 gives about -6.02 dB. The
    /// clamp at 0.0001 turns 0 into -80 dB instead of negative infinity.
    /// </summary>
    float VolumeToDecibel(float volume) {
        return Mathf.Log10(Mathf.Clamp(volume, 0.0001f, 1f)) * 20f;
    }
}
