/*
 * Boots the title scene against a prepared save and checks startup. The services start within the
 * first second. The review countdown kept in the save drops by one on each boot and, when it
 * reaches zero, shows the review dialog and is reset. The game scene appears between one and two
 * and a half seconds in. The second test checks that a first boot writes a save file with
 * defaults, and that values saved afterwards are read back when the game scene boots.
 */
using System.IO;
using Xunit;

/// <summary>起動, セーブデータ</summary>
public class BootTests : Play
{
    [Fact]
    public void TitleStartsTheServicesAndLoadsTheGameAfterTwoSeconds()
    {
        // サイズ Lv10 以上: 起動ごとにレビュー間隔を数え、0 でレビュー依頼
        Boot("title", save => { save.Param.BallSize = 10; save.Config.ReviewInterval = 2; });
        Run("wait 1");
        string boot = Output();
        Assert.Contains("[Store] Initialize", boot);
        Assert.Contains("com.app.spmlegend.allup", boot);
        Assert.Contains("[Social] Authenticate", boot);
        Assert.DoesNotContain("[Phone] review dialog", boot);
        Assert.Equal(1, SaveManager.Instance.Config.ReviewInterval);
        Assert.Null(Find("Manager"));

        Run("wait 1.5");
        Assert.NotNull(Find("Manager"));
        Assert.NotNull(Game);

        // Without a setup step this boot keeps the saved countdown of 1, so it goes to 0 and the
        // review dialog appears.
        Boot("title");
        Run("wait 1");
        Assert.Contains("[Phone] review dialog: " + Define.TEXT_REVIEW, Output());
        SaveManager.Instance.Load();
        Assert.Equal(Define.REVIEW_INTERVAL, SaveManager.Instance.Config.ReviewInterval);
    }

    [Fact]
    public void FirstRunWritesDefaultsAndALaterRunLoadsTheChanges()
    {
        Boot("title");
        Assert.True(File.Exists(Define.SAVE_FILE));
        SaveManager save = SaveManager.Instance;
        save.Load();
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { save.Param.BallSize, save.Param.BallPower,
            save.Param.BallNum, save.Param.BallSpeed, save.Param.BallGrowth });
        Assert.Equal("0", save.Param.Point);
        Assert.Equal("0", save.Param.TotalPoint);
        Assert.Equal(0, save.Config.TutorialNo);
        Assert.True(save.Config.IsSound);

        save.Param.BallPower = 7;
        save.Param.Point = "1234";
        save.Config.TutorialNo = Define.TUTORIAL_LAST_NO;
        save.Save();
        Boot("game");
        Assert.Equal(7, Param.BallPower);
        Assert.Equal(1234, Param.Point);
        Assert.False(TutorialManager.Instance.IsTutorial);
    }
}
