/*
 * Plays one of six paired video and audio clips on a shared VideoPlayer and AudioSource. Each
 * SwitchToVideo method picks a pair and whether it loops, and Start plays pair 1 when its video is
 * assigned.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class VideoSwitcher : MonoBehaviour
{
    public VideoPlayer videoPlayer;      // VideoPlayer を割り当て
    public AudioSource audioSource;      // 音声用 AudioSource
    public RawImage rawImage;            // 背景 RawImage

    // --- 映像素材 ---
    public VideoClip videoClip1;
    public VideoClip videoClip2;
    public VideoClip videoClip3;
    public VideoClip videoClip4;
    public VideoClip videoClip5;
    public VideoClip videoClip6;

    // --- 音声素材 ---
    public AudioClip audioClip1;
    public AudioClip audioClip2;
    public AudioClip audioClip3;
    public AudioClip audioClip4;
    public AudioClip audioClip5;
    public AudioClip audioClip6;

    /// <summary>
    /// Both sources stop before their clips change and then start together in the same call, so the
    /// new pair begins in the same frame.
    /// </summary>
    private void Play(VideoClip vClip, AudioClip aClip, bool loop)
    {
        // 再生を初期化
        videoPlayer.Stop();
        audioSource.Stop();

        // 映像と音声をセット
        videoPlayer.clip = vClip;
        videoPlayer.isLooping = loop;

        audioSource.clip = aClip;
        audioSource.loop = loop;

        // 再生開始（映像と音声を同時に再生）
        videoPlayer.Play();
        audioSource.Play();
    }

    // --- メソッド例 ---
    public void SwitchToVideo1() => Play(videoClip1, audioClip1, true);
    /// <summary>
    /// Only pairs 2 and 5 play once; the rest loop, with video and audio sharing the same loop
    /// flag.
    /// </summary>
    public void SwitchToVideo2() => Play(videoClip2, audioClip2, false);
    public void SwitchToVideo3() => Play(videoClip3, audioClip3, true);
    public void SwitchToVideo4() => Play(videoClip4, audioClip4, true);
    public void SwitchToVideo5() => Play(videoClip5, audioClip5, false);
    public void SwitchToVideo6() => Play(videoClip6, audioClip6, true);

    void Start()
    {
        // 最初に一度動画を再生（指定したい場合）
        if (videoClip1 != null)
            SwitchToVideo1();
    }
}
