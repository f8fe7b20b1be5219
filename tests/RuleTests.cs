/*
 * Checks two rules: the energy formula keeps the same growth per level where it switches at level
 * 100, and the save file keeps point values beyond 64 bits at fixed offsets. Energy sets the
 * bounce counters directly and calls CalcEnergy, so no play is needed. The file is read back with
 * BinaryReader in the order the fields are laid out.
 */
using System.IO;
using System.Numerics;
using System.Text;
using Xunit;

/// <summary>ジョブの土台の規則: エネルギー計算の二つの式, セーブファイルの往復</summary>
public class RuleTests : Play
{
    // バウンド数を決めてエネルギーを計算し直す
    static BigInteger Energy(int bound, int just)
    {
        // Writing the counters directly skips the play, so every energy is computed from exactly
        // these numbers.
        Param.BoundNum = bound;
        Param.JustBoundNum = just;
        Param.CalcEnergy();
        return Param.Energy;
    }

    [Fact]
    public void EnergyFormulasAgreeAcrossLevel100()
    {
        // Starts at level 99, so one LevelUp reaches 100 and a second reaches 101.
        Boot("game", save => { save.Param.BallPower = 99; save.Param.BallGrowth = 99; save.Param.BallNum = 3; });
        foreach (int bound in new[] { 1, 40 })
        {
            // Just bounces are half the bounces: 1 gives 0 and 40 gives 20.
            BigInteger e99 = Energy(bound, bound / 2);
            Param.LevelUp(Define.ItemType.Power, 1);
            Param.LevelUp(Define.ItemType.Growth, 1);
            BigInteger e100 = Energy(bound, bound / 2);   // double の式 (≤ 100)
            Param.LevelUp(Define.ItemType.Power, 1);
            Param.LevelUp(Define.ItemType.Growth, 1);
            BigInteger e101 = Energy(bound, bound / 2);   // BigInteger の式 (> 100)
            // Back to 99, so the second bound count starts from the same levels as the first.
            Param.LevelUp(Define.ItemType.Power, -2);
            Param.LevelUp(Define.ItemType.Growth, -2);

            // 1 レベルごとの伸び (1.2〜1.28 倍) は式が変わっても同じ
            float step = BigInteger.Rate(e100, e99), next = BigInteger.Rate(e101, e100);
            Assert.InRange(step, 1.15f, 1.3f);
            // Within 1 percent: a step of 1.25 lets the next ratio fall between 1.2375 and 1.2625.
            Assert.InRange(next, step * 0.99f, step * 1.01f);
        }
    }

    [Fact]
    public void SaveFileKeepsPointsPast2To64InTheLayout()
    {
        string big = "123456789012345678901234567890";   // > 2^64
        Boot("game", save => { save.Param.Point = big; save.Param.TotalPoint = big + "0"; save.Param.BallSpeed = 9; });
        Assert.Equal(new BigInteger(big), Param.Point);

        // 設定はオフセット 0、パラメータは 256
        using (var r = new BinaryReader(File.OpenRead(Define.SAVE_FILE), Encoding.UTF8))
        {
            Assert.Equal(1L, r.ReadInt64());
            Assert.True(r.ReadBoolean());
            Assert.False(r.ReadBoolean());
            Assert.Equal(Define.TUTORIAL_LAST_NO, r.ReadInt32());
            Assert.Equal(Define.VIDEO_INTERVAL, r.ReadInt32());
            // The parameters start at offset 256 whatever the size of the settings before them.
            r.BaseStream.Seek(256, SeekOrigin.Begin);
            Assert.Equal(0, r.ReadInt32());
            // ReadString reads a length prefix and then UTF-8 bytes, so strings of any length fit;
            // TotalPoint comes before Point.
            Assert.Equal(big + "0", r.ReadString());
            Assert.Equal(big, r.ReadString());
            Assert.Equal(1, r.ReadInt32());
            r.ReadInt32();
            r.ReadInt32();
            // Two ints are skipped to reach BallSpeed, which the edit set to 9.
            Assert.Equal(9, r.ReadInt32());
        }

        // 短い値で上書きしても読み戻せる
        SaveManager.Instance.Param.Point = "7";
        // The shorter string is written over the longer one; the length prefix keeps the leftover
        // bytes from being read back.
        SaveManager.Instance.Save();
        SaveManager.Instance.Load();
        Assert.Equal("7", SaveManager.Instance.Param.Point);
        Assert.Equal(9, SaveManager.Instance.Param.BallSpeed);
    }
}
