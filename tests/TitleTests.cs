/*
 * Title-scene tests covering screen size and mode, volume sliders and mutes saved through
 * PlayerPrefs and applied to the mixer, and the BGM object that persists across scenes. They also
 * cover button sounds and press scaling, the cursor and click effects, scene buttons with demo
 * locks, the option panel and dropdown, quitting, and the background video.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class TitleTests : GameTest {
    [Fact]
    public void StartScreenKeepsModeAndAspectFollowsWidth() {
        Screen.fullScreen = true;
        Boot();
        Assert.Equal((900, 1200, true), (Screen.width, Screen.height, Screen.fullScreen));
        Screen.SetResolution(600, 500, false);
        Player.Frame();
        // The aspect stays 3:4: a 600-wide window gets height 600 × 4 / 3 = 800, and the requested
        // 500 is ignored.
        Assert.Equal((600, 800), (Screen.width, Screen.height));
    }

    [Fact]
    public void SliderSavesAndMuteLocksThenRestores() {
        Boot();
        Press("Option");
        Get<Slider>("MasterVolume").value = 0.1f;
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("MasterVolume", 0f));
        // Mixer gain is 20·log10 of the slider value, so 0.1 gives -20 dB.
        Assert.Equal(-20f, Mixer("MasterVolume"), 3);

        Press("MasterVolumeMute");
        // Muting forces -80 dB, dims the group to 0.4 alpha and disables the slider. Unmuting
        // restores the -20 dB from the saved value.
        Assert.Equal(-80f, Mixer("MasterVolume"));
        Assert.Equal("MasterVolume_off", Get<Image>("MasterVolumeMute").sprite.name);
        Assert.Equal(0.4f, Get<CanvasGroup>("MasterVolumeGroup").alpha);
        Assert.False(Get<Slider>("MasterVolume").IsInteractable());

        Press("MasterVolumeMute");
        Assert.Equal(-20f, Mixer("MasterVolume"), 3);
        Assert.Equal("MasterVolume_on", Get<Image>("MasterVolumeMute").sprite.name);
        Assert.Equal(1f, Get<CanvasGroup>("MasterVolumeGroup").alpha);
        Assert.True(Get<Slider>("MasterVolume").IsInteractable());
    }

    [Fact]
    public void PlaySceneAppliesSavedVolumes() {
        Boot();
        PlayerPrefs.SetFloat("BGMVolume", 0.1f);
        PlayerPrefs.SetInt("SEVolume_Mute", 1);
        Scenes.Mixer.SetFloat("MasterVolume", 5f);
        Press("Lプレイ1");
        Assert.Equal(-20f, Mixer("BGMVolume"), 3);
        Assert.Equal(-80f, Mixer("SEVolume"));
        // -6.02 dB is 20·log10(0.5), so entering the play scene overwrote the 5 written straight
        // to the mixer. BGM gets -20 from its saved 0.1, and the SE mute flag gives -80.
        Assert.Equal(-6.02f, Mixer("MasterVolume"), 2);
    }

    [Fact]
    public void BGMPlayerSurvivesScenesAndKeepsSameClip() {
        Boot();
        var bgm = Find("BGM");
        Press("Lプレイ1");
        Press("Title");
        // The same BGM object carries over between scenes, and each scene change switches its
        // looping clip.
        Assert.Same(bgm, Player.Objects.Single(o => o.name == "BGM"));
        Assert.Equal(new[] { "title_bgm", "play_bgm", "title_bgm" },
            Player.Output.Where(l => l.EndsWith("bgm [-] loop")).Select(l => l.Split(' ')[1]));

        Player.Output.Clear();
        // Reloading the title while title_bgm is already playing logs no new bgm line.
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Title);
        Player.Frame();
        Assert.DoesNotContain(Player.Output, l => l.Contains("bgm"));
    }

    [Fact]
    public void ButtonsSoundThroughSEGroup() {
        Boot();
        Press("Option");
        Assert.Contains("sound: click [SE]", Player.Output);
        Press("Lプレイ1");
        Press("Hide");
        Press("ClickCatcher");
        Assert.Contains("sound: return [SE]", Player.Output);
    }

    [Fact]
    public void PressScalesButtonDownAndBack() {
        Boot();
        var option = Find("Option");
        Player.Down(option);
        Player.Run(0.1f);
        // Holding the button scales it to 0.9 within 0.1 s. On release it is partway back after
        // one frame and fully back within a further 0.1 s.
        Assert.Equal(0.9f, option.transform.localScale.x);
        Player.Up(option);
        Player.Frame();
        Assert.InRange(option.transform.localScale.x, 0.91f, 0.99f);
        Player.Run(0.1f);
        Assert.Equal(1f, option.transform.localScale.x);
    }

    [Fact]
    public void CursorFollowsMouseAndClickEffectsFade() {
        Boot();
        Assert.False(Cursor.visible);
        Player.Click(550f, 650f);
        // The cursor image is placed relative to the screen centre: (550, 650) minus (450, 600)
        // gives (100, 50).
        Assert.Equal((100f, 50f), (Find("CursorImage").transform.anchoredPosition.x, Find("CursorImage").transform.anchoredPosition.y));
        Assert.Equal(10, Player.Objects.Count(o => o.name.StartsWith("ScatterEffect_")));
        Assert.NotNull(Find("RingEffect"));
        // Each click spawns ten scatter effects and one ring, and all of them are removed within
        // 0.85 s.
        Player.Run(0.85f);
        Assert.DoesNotContain(Player.Objects, o => o.name.StartsWith("ScatterEffect_") || o.name == "RingEffect");
    }

    [Fact]
    public void DemoLockKeepsSecondScenesShut() {
        Boot();
        foreach (var locked in new[] { "Lプレイ2", "イプレイ2", "Sプレイ2" }) {
            // Second-scene buttons stay locked in the demo, so the title scene remains active.
            Press(locked);
            Assert.Equal(Scenes.Title, Scene);
        }
        Press("Lプレイ1");
        Assert.Equal("Lプレイ1", Scene);
    }

    [Theory]
    [InlineData("Lプレイ1")]
    [InlineData("イプレイ1")]
    [InlineData("Sプレイ1")]
    public void SceneButtonsLoadTheirScene(string button) {
        Boot();
        Press(button);
        Assert.Equal(button, Scene);
        Press("Title");
        Assert.Equal(Scenes.Title, Scene);
    }

    [Fact]
    public void DropdownOpensAboveParentAndTakesChoice() {
        Boot();
        Press("Option");
        Press("Dropdown");
        Player.Run(0.25f);
        // Opened choices sit 45 apart starting at 35. After a pick they all slide back to -100,
        // and the label takes the chosen text.
        Assert.Equal(new[] { 35f, -10f, -55f }, new[] { "Choice1", "Choice2", "Choice3" }.Select(c => Find(c).transform.anchoredPosition.y));
        Press("Choice3");
        Player.Run(0.25f);
        Assert.Equal("選択肢3", Text("DropdownLabel"));
        Assert.All(new[] { "Choice1", "Choice2", "Choice3" }, c => Assert.Equal(-100f, Find(c).transform.anchoredPosition.y));
    }

    [Fact]
    public void OptionPanelOpensAndCloses() {
        Boot();
        Assert.False(Find("OptionPanel").activeInHierarchy);
        Press("Option");
        Assert.True(Find("OptionPanel").activeInHierarchy);
        Press("Close");
        Assert.False(Find("OptionPanel").activeInHierarchy);
    }

    [Fact]
    public void QuitEndsThePlayer() {
        Boot();
        Press("Quit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void FullscreenToggleNamesTheOtherMode() {
        Boot();
        Press("Option");
        // The label names the mode a press would switch to, not the current one.
        Assert.Equal((FullScreenMode.Windowed, "フルスクリーン"), (Screen.fullScreenMode, Text("FullscreenLabel")));
        Press("Fullscreen");
        Assert.Equal((FullScreenMode.FullScreenWindow, "ウィンドウ"), (Screen.fullScreenMode, Text("FullscreenLabel")));
        Press("Fullscreen");
        Assert.Equal((FullScreenMode.Windowed, "フルスクリーン"), (Screen.fullScreenMode, Text("FullscreenLabel")));
    }

    [Fact]
    public void BackgroundVideoStartsHalfASecondIn() {
        Boot();
        var video = Get<VideoPlayer>("Background");
        Assert.False(video.isPlaying);
        Player.Frame();
        // Playback starts one frame after boot, at 0.5 s into the clip.
        Assert.Equal((true, 0.5), (video.isPlaying, video.time));
    }
}
