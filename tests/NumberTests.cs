/*
 * Checks how big numbers are shown and computed. A save holding a 13-digit point total shows 1.23兆
 * on the result screen. GetTextBigValue picks the largest unit that keeps the leading part at 1 or
 * above, and values from 10^72 up become 無限大. The last test checks BigInteger.Pow, Rate and string
 * round trips with values beyond double range.
 */
using System.Numerics;
using Xunit;

/// <summary>大きな数: 万/億/兆… の表示, 無限大, BigInteger の決まり</summary>
public class NumberTests : Play
{
    [Fact]
    public void ResultShowsAHugePointTotalInJapaneseUnits()
    {
        Boot("game", save => save.Param.Point = "1234567890123");
        Run("tap");
        PlayOut();
        OpenResult();
        Assert.Equal("1.23兆", Text("Canvas/Result/Point"));
    }

    [Fact]
    public void BigValuesTakeTheLargestUnitAndCapAtInfinity()
    {
        string nines = new string('9', 72);
        // Digits are cut, not rounded: 123456 is 12.3456万 and shows as 12.34万, and 1234567 is
        // 123.4567万 and shows as 123.4万.
        var cases = new[] {
            ("0", "0"), ("9999", "9999"), ("10000", "1万"), ("150000", "15万"), ("123456", "12.34万"), ("10700", "1.07万"), ("11000", "1.1万"), ("22800", "2.28万"),
            ("1234567", "123.4万"), ("99999999", "9999万"), ("100000000", "1億"),
            ("1234567890123", "1.23兆"), ("20000000000000000", "2京"), (nines, "9999無"),
        };
        foreach (var (value, text) in cases)
        {
            Assert.Equal(text, Utility.GetTextBigValue("{0}{1}", new BigInteger(value)));
        }

        // 10^72 から上は数でなく "無限大"
        foreach (string value in new[] { "1" + new string('0', 72), "5" + new string('0', 90) })
        {
            string unit;
            // ConvertBigValue returns −1 to mark the cap and gives 無限大 as the unit, so the text
            // carries no number.
            Assert.Equal(-1f, Utility.ConvertBigValue(new BigInteger(value), out unit));
            Assert.Equal("無限大", unit);
            Assert.Equal("無限大", Utility.GetTextBigValue("{0}{1}", new BigInteger(value)));
        }
    }

    [Fact]
    public void BigIntegerPowRateAndTextAreExactPastDouble()
    {
        // 価格: floor(20 × 1.3^99)。成長: floor(5 × 1.28^199) (float の ToString を渡す)
        Assert.Equal("3814361709178", BigInteger.Pow("1.3f", 99, 20).ToString());
        string growth = Define.Item[(int)Define.ItemType.Growth].PowerRate.ToString();
        Assert.Equal("10808214727639890682223", BigInteger.Pow(growth, 199, 5).ToString());
        // An exponent of 0 leaves only the multiplier: 58 × 1.6^0 = 58.
        Assert.Equal("58", BigInteger.Pow("1.6f", 0, 58).ToString());

        // 比は double を超える値どうしでも正しく、分母 0 なら 0
        BigInteger huge = new BigInteger("1" + new string('0', 400));
        // 10^400 is beyond double range, so Rate shifts both sides down before dividing, and
        // 3×10^400 / 4×10^400 still gives 0.75.
        Assert.Equal(0.75f, BigInteger.Rate(huge * 3, huge * 4), 5);
        Assert.Equal(0f, BigInteger.Rate(huge, 0));

        // 文字列で保存して戻る (負も)
        foreach (string s in new[] { "0", "-" + new string('7', 90), "1" + new string('0', 100) })
        {
            Assert.Equal(s, new BigInteger(s).ToString());
        }
    }
}
