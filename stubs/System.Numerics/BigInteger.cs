// スタンドイン: プロジェクト独自の System.Numerics.BigInteger (ソース欠落)。計算は .NET の BigInteger に任せる。
extern alias bcl;

using System.Globalization;
using Bcl = bcl::System.Numerics.BigInteger;

namespace System.Numerics
{
    /// <summary>
    /// 任意精度の整数。default は 0。
    /// </summary>
    public struct BigInteger
    {
        private readonly Bcl _Value;

        private BigInteger(Bcl value)
        {
            _Value = value;
        }

        /// <summary>
        /// 10 進の整数文字列 (先頭の '-' 可) から作る。
        /// </summary>
        public BigInteger(string value)
        {
            _Value = Bcl.Parse(value.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        public static implicit operator BigInteger(int value) { return new BigInteger(new Bcl(value)); }
        public static implicit operator BigInteger(long value) { return new BigInteger(new Bcl(value)); }
        public static implicit operator BigInteger(ulong value) { return new BigInteger(new Bcl(value)); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a._Value + b._Value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a._Value - b._Value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a._Value * b._Value); }
        // 0 方向への切り捨て
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(Bcl.Divide(a._Value, b._Value)); }

        public static bool operator <(BigInteger a, BigInteger b) { return a._Value < b._Value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a._Value > b._Value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a._Value <= b._Value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a._Value >= b._Value; }
        public static bool operator ==(BigInteger a, BigInteger b) { return a._Value == b._Value; }
        public static bool operator !=(BigInteger a, BigInteger b) { return a._Value != b._Value; }

        /// <summary>
        /// int への縮小 (範囲外は OverflowException)。
        /// </summary>
        public static int ToInt32(BigInteger value) { return (int)value._Value; }

        /// <summary>
        /// long への縮小 (範囲外は OverflowException)。
        /// </summary>
        public static long ToInt64(BigInteger value) { return (long)value._Value; }

        /// <summary>
        /// numerator / denominator を float で返す。double の範囲を超える値は両方を同じだけ縮めてから割る。分母 0 なら 0。
        /// </summary>
        public static float Rate(BigInteger numerator, BigInteger denominator)
        {
            Bcl a = numerator._Value;
            Bcl b = denominator._Value;
            if (b.IsZero)
            {
                return 0f;
            }
            long shift = Math.Max(Bcl.Abs(a).GetBitLength(), Bcl.Abs(b).GetBitLength()) - 64;
            if (shift > 0)
            {
                a >>= (int)shift;
                b >>= (int)shift;
            }
            return (float)((double)a / (double)b);
        }

        /// <summary>
        /// floor(multiplier × rate^exponent) を正確に計算する。rate は 10 進文字列 ("1.3f", "1.28", "1,28")。
        /// </summary>
        public static BigInteger Pow(string rate, int exponent, int multiplier)
        {
            string s = rate.Trim().TrimEnd('f', 'F').Replace(',', '.');
            int dot = s.IndexOf('.');
            int k = dot < 0 ? 0 : s.Length - dot - 1;
            string digits = dot < 0 ? s : s.Remove(dot, 1);
            // rate = p / 10^k
            Bcl p = Bcl.Parse(digits, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
            // floor(multiplier × p^e / 10^(k×e)) (値は正なので切り捨て)
            return new BigInteger(multiplier * Bcl.Pow(p, exponent) / Bcl.Pow(10, k * exponent));
        }

        public override bool Equals(object obj)
        {
            return obj is BigInteger other && _Value == other._Value;
        }

        public override int GetHashCode()
        {
            return _Value.GetHashCode();
        }

        /// <summary>
        /// 10 進表記 (負なら先頭に '-')。文字列コンストラクタで元に戻る。
        /// </summary>
        public override string ToString()
        {
            return _Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
