using Xunit;

/// <summary>J1 起動, J2 セーブデータ</summary>
public class BootTests : Play
{
    [Fact]
    public void TitleStartsTheServicesAndLoadsTheGameAfterTwoSeconds()
    {
        Boot("title");
        Run("wait 1");
        string boot = Output();
        Assert.Contains("[Store] Initialize", boot);
        Assert.Contains("com.app.spmlegend.allup", boot);
        Assert.Contains("[Social] Authenticate", boot);
        Assert.Null(Find("Manager"));

        Run("wait 1.5");
        Assert.NotNull(Find("Manager"));
        Assert.NotNull(Game);
    }
}
