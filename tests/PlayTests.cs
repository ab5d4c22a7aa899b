/*
 * Play-scene tests that boot from CSV rows of name, text and optional clip. They drive clicks and
 * the Auto, Fast, Hide and image buttons, then check the shown lines, the logged video and sound,
 * and the sprites. C is the only clip-2 row in the default CSV, and the demo notice follows it.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class PlayTests : GameTest {
    [Fact]
    public void FadeBlocksClicksThenClickCompletesAndAdvances() {
        Boot();
        Press("Lプレイ1");
        Click();
        // The click during the fade-in is ignored. After 1.5 s only A's first character shows, so
        // one click completes the line and the next moves to B.
        Player.Run(1.5f);
        Assert.Equal(("A", "a"), (Text("Name"), Text("Body")));
        Click();
        Assert.Equal("ab", Text("Body"));
        Click();
        Assert.Equal(("B", "c"), (Text("Name"), Text("Body")));
    }

    [Fact]
    public void AutoModeAdvancesByItselfAndExcludesFast() {
        Play();
        Click();
        Press("Auto");
        // With A completed, 1.7 s of auto mode runs past B to C.
        Player.Run(1.7f);
        Assert.Equal("C", Text("Name"));
        Press("Fast");
        Assert.Equal(("auto_off", "ff_on"), (Get<Image>("Auto").sprite.name, Get<Image>("Fast").sprite.name));
        Press("Auto");
        Assert.Equal(("auto_on", "ff_off"), (Get<Image>("Auto").sprite.name, Get<Image>("Fast").sprite.name));
    }

    [Fact]
    public void FastModeMidLineCompletesAndAdvances() {
        // This CSV has no clip column, so there is no demo stop and fast mode runs on to D.
        Play("name,text\nA,ab\nB,cd\nC,ef\nD,gh\n");
        Click();
        Press("Fast");
        Assert.Equal("C", Text("Name"));
        Player.Run(0.2f);
        Assert.Equal(("D", "gh"), (Text("Name"), Text("Body")));
    }

    [Fact]
    public void DemoStopShowsNoticeThenFadesToTitle() {
        Play();
        Press("Fast");
        Click();
        Player.Run(1f);
        Assert.Equal(("C", "ef"), (Text("Name"), Text("Body")));
        Click();
        // The click on C's completed line shows the notice with an empty name instead of moving to
        // D.
        Assert.Equal(("", "体験版はここまでです"), (Text("Name"), Text("Body")));
        Click();
        Player.Run(1.6f);
        Assert.Equal(Scenes.Title, Scene);
    }

    [Fact]
    public void FastModeOnTheDemoLineStillStopsThere() {
        Play();
        Click();
        Click();
        Click();
        Assert.Equal(("C", "e"), (Text("Name"), Text("Body")));
        Press("Fast");
        // Pressing Fast on the partly typed demo line only completes it and does not pass the
        // stop.
        Assert.Equal(("C", "ef"), (Text("Name"), Text("Body")));
        Click();
        Assert.Equal("体験版はここまでです", Text("Body"));
    }

    [Fact]
    public void EndOfScenarioWithoutDemoRowFadesToTitle() {
        Play("name,text,clip\nA,a,1\n");
        Click();
        // With one row and no clip 2, the click past the last line starts the fade.
        Assert.True(Find("Fade").activeInHierarchy);
        Player.Run(1.6f);
        Assert.Equal(Scenes.Title, Scene);
    }

    /// <summary>
    /// Blank and "broken" lines are skipped, while rows with no clip or a non-numeric clip still
    /// count. The demo index is the last row with clip 2: the first case has none and gives -1, and
    /// in the second, of A and B, B is at index 1.
    /// </summary>
    [Theory]
    [InlineData("name,text,clip\r\nA,a,1\r\n\r\nB,b\r\nC,c,x\r\n", "読み込んだ行数: 3, demoClipIndex の最後: -1")]
    [InlineData("name,text,clip\nA,a,2\n\nB,b,2\nbroken\nC,c,3\n", "読み込んだ行数: 3, demoClipIndex の最後: 1")]
    public void ScenarioRowsAndDemoStop(string csv, string loaded) {
        Play(csv);
        Assert.Contains(loaded, Player.Output);
    }

    [Fact]
    public void VideoSwitcherPlaysRowClipLoopingAllBut2And5() {
        Play("name,text,clip\nA,a,3\nB,b,5\n");
        // Clip 3 loops both the movie and the Voice-group voice. Clip 5 plays once, with looping
        // off on both the video and the audio source.
        Assert.Contains("video: movie3 loop", Player.Output);
        Assert.Contains("sound: voice3 [Voice] loop", Player.Output);
        Click();
        Assert.Contains("video: movie5", Player.Output);
        Assert.False(Get<VideoPlayer>("Video").isLooping);
        Assert.False(Get<AudioSource>("Video").loop);
    }

    [Fact]
    public void HideAndShowButtons() {
        Play();
        Assert.False(Find("ClickCatcher").activeSelf);
        Press("Hide");
        Assert.True(Find("ClickCatcher").activeSelf);
        Assert.DoesNotContain(new[] { "Auto", "Fast", "SwitchImage", "ToggleText", "Title", "Hide" }, b => Find(b).activeSelf);
        Press("ClickCatcher");
        Assert.False(Find("ClickCatcher").activeSelf);
        Assert.All(new[] { "Auto", "Fast", "SwitchImage", "ToggleText", "Title", "Hide" }, b => Assert.True(Find(b).activeSelf));
    }

    [Fact]
    public void ImageSwitcherWalksFourSprites() {
        Play();
        // Select is deferred, so each press runs while Assert.Equal enumerates. SwitchImage flips
        // the first number and ToggleText the second, returning to image_1_1.
        var seen = new[] { "SwitchImage", "ToggleText", "SwitchImage", "ToggleText" }.Select(b => {
            Press(b);
            return Get<Image>("Picture").sprite.name;
        });
        Assert.Equal(new[] { "image_2_1", "image_2_2", "image_1_2", "image_1_1" }, seen);
    }
}

public class SampleTests : GameTest {
    [Fact]
    public void DropdownSampleShowsSelectionOrError() {
        Samples();
        Press("Submit");
        Assert.Equal("Error: Please make a selection", Text("Result"));
        Get<TMPro.TMP_Dropdown>("Dropdown").value = 2;
        Get<TMPro.TMP_Dropdown>("PlaceholderDropdown").value = 0;
        Press("Submit");
        Assert.Equal("Selected values:\n2 - 0", Text("Result"));
    }

    /// <summary>
    /// Digits drops non-digits. Phone keeps digits only, opens with a parenthesis, and formats ten
    /// digits as (123) 456-7890.
    /// </summary>
    [Theory]
    [InlineData("Digits", "1a2-3", "123")]
    [InlineData("Phone", "1234567890", "(123) 456-7890")]
    [InlineData("Phone", "12ab", "(12")]
    public void InputValidators(string field, string typed, string kept) {
        Samples();
        Scenes.Type(field, typed);
        Assert.Equal(kept, Text(field));
    }
}
