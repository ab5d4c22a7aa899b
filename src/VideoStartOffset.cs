/*
 * Prepares the video, then once ready seeks half a second in and starts playback.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoStartOffset : MonoBehaviour
{
    public VideoPlayer videoPlayer;

    void Start()
    {
        videoPlayer.Prepare();
        videoPlayer.prepareCompleted += (vp) =>
        {
            vp.time = 0.5f; // 秒単位で指定
            vp.Play();
        };
    }
}
