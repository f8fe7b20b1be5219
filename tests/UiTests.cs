/*
 * Checks UI that sits around play. Pause freezes time and blocks the buttons below it, and resume
 * counts down 3, 2, 1. The sound toggle is kept for the next launch. A push payload is passed on
 * to the Android helper, and the test screen moves a big value. Most checks read
 * Button.interactable, Time.timeScale, AudioSource volume and the captured console log.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>ポーズ, サウンド, プッシュ通知, TestUI</summary>
public class UiTests : Play
{
    const string PauseButton = "Canvas/Pause/ButtonPause";
    const string Count = "Canvas/Pause/Count";

    [Fact]
    public void PauseStopsTimeOnlyDuringPlayAndResumeCountsThreeTwoOne()
    {
        Boot("game", save => { });
        // Pause is off before the first tap starts play.
        Assert.False(On(PauseButton));
        Run("tap", "wait 1");
        Assert.True(On(PauseButton));

        Run("click " + PauseButton);
        Assert.True(Shown("Canvas/Pause/Menu"));
        Assert.Equal(0f, Time.timeScale);

        // 背景の下のボタン (ポーズ, 発射) はもう押せない
        Output();
        Run("click " + PauseButton, "click Canvas/Shot/ButtonShot");
        // Both clicks are refused while the menu covers them, each logging "not clickable" once.
        Assert.Equal(2, Output().Split("not clickable").Length - 1);
        // Only the pause menu is on the popup stack.
        Assert.Equal(1, UIManager.Instance.StackPopup);
        Assert.True(Game.IsGame);
        float left = Game.Timer;
        Run("wait 2");
        // With timeScale 0, two seconds of waiting leave the timer unchanged.
        Assert.Equal(left, Game.Timer);

        Run("click Canvas/Pause/Menu/Resume");
        Assert.False(Shown("Canvas/Pause/Menu"));
        foreach (string n in new[] { "3", "2", "1" })
        {
            Assert.Equal(n, Text(Count));
            // The timer stays frozen through the whole countdown, one number per second.
            Assert.Equal(left, Game.Timer);
            Run("wait 1");
        }
        Run("wait 0.1");
        Assert.False(Shown(Count));
        Assert.False(Shown("Canvas/Pause/PopupBg"));
        Assert.False(UIManager.Instance.IsPopup);
        Assert.Equal(1f, Time.timeScale);
        // Play resumes after the countdown, so the timer drops again.
        Assert.True(Game.Timer < left);

        // 発射後はポーズできない
        Run("click Canvas/Shot/ButtonShot");
        // Pause is off once the shot has started.
        Assert.False(On(PauseButton));
    }

    [Fact]
    public void SoundButtonMutesSeAndBgmAndIsKeptForTheNextLaunch()
    {
        Boot("game", save => { });
        Run("click Canvas/Sound");
        Assert.Equal("sound_off", Find("Canvas/Sound").GetComponent<Image>().sprite.name);
        Output();
        Run("tap", "wait 1");
        Assert.Equal(0f, Find("SoundManager/bgm").GetComponent<AudioSource>().volume);
        PlayOut();
        // The release sound is not played while muted, though the round still reaches the result.
        Assert.DoesNotContain("[Speaker] play ReleaseBall", Output());
        Assert.False(Find("SoundManager/bgm").GetComponent<AudioSource>().isPlaying);

        // 次の起動もオフのまま。オンに戻すと鳴る
        Boot("game");
        Assert.Equal("sound_off", Find("Canvas/Sound").GetComponent<Image>().sprite.name);
        Run("click Canvas/Sound");
        Assert.Equal("sound_on", Find("Canvas/Sound").GetComponent<Image>().sprite.name);
        Run("tap", "wait 1");
        Assert.Equal(1f, Find("SoundManager/bgm").GetComponent<AudioSource>().volume);
        PlayOut();
        Assert.Contains("[Speaker] play ReleaseBall", Output());
    }

    [Fact]
    public void PushPayloadIsHandedToTheAndroidHelper()
    {
        Boot("title");
        // The payload is passed unchanged as a quoted argument after the activity.
        Run("push {\"alert\":\"hi\"}");
        Assert.Contains("[Android] com.parse.ParsePushUnityHelper.handleParsePushNotificationReceived("
            + "com.unity3d.player.UnityPlayer.currentActivity, \"{\"alert\":\"hi\"}\")", Output());
    }

    [Fact]
    public void TestUiMovesTheBigValueFromLeftToRight()
    {
        Boot("test");
        string start = Text("Canvas/TestUI/Start");
        Assert.EndsWith("穣", start);
        // Halfway through the move, both texts differ from where they started and where they end.
        Run("click Canvas/TestUI/Move", "wait 0.5");
        Assert.NotEqual(start, Text("Canvas/TestUI/Start"));
        Assert.NotEqual("0 ", Text("Canvas/TestUI/End"));
        Run("wait 1");
        // After 1.5 s in all, the value has moved fully across: Start shows "0 " and End shows the
        // old start.
        Assert.Equal("0 ", Text("Canvas/TestUI/Start"));
        Assert.Equal(start, Text("Canvas/TestUI/End"));

        // Set puts the value back on the left.
        Run("click Canvas/TestUI/Set");
        Assert.Equal(start, Text("Canvas/TestUI/Start"));
        Assert.Equal("0 ", Text("Canvas/TestUI/End"));
    }
}
