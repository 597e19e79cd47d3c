/*
 * Writes a whole number in Chinese numerals, dealing with it in groups of four digits joined by 万.
 */
using System;
using System.Text;

namespace Mvccom
{
    /// <summary>A whole number written in Chinese numerals, as issue numbers are shown (一百二十三).</summary>
    public class Money
    {
        static readonly string digits = "零一二三四五六七八九";
        static readonly string[] units = { "", "十", "百", "千" };
        readonly long number;

        public Money(double number)
        {
            // The sign and the fraction are dropped: -3.7 is written as 三.
            this.number = (long)Math.Floor(Math.Abs(number));
        }

        public string Convert()
        {
            return Write(number);
        }

        static string Write(long n)
        {
            if (n == 0) return "零";
            // For 10005, the high part is 一万 and the low part is 5; since that part is under 1000
            // a 零 goes between them, giving 一万零五.
            string high = n >= 10000 ? Write(n / 10000) + "万" : "";
            int low = (int)(n % 10000);
            string text = high + (low == 0 ? "" : (n >= 10000 && low < 1000 ? "零" : "") + Group(low));
            // A leading 一十 becomes 十, so 15 reads 十五.
            return text.StartsWith("一十") ? text.Substring(1) : text;
        }

        static string Group(int part)
        {
            StringBuilder s = new StringBuilder();
            bool zero = false;
            for (int u = 3; u >= 0; u--)
            {
                int d = part / (int)Math.Pow(10, u) % 10;
                // A zero digit after an earlier digit marks a gap, so 105 becomes 一百零五, while
                // trailing zeros add nothing.
                if (d == 0) { zero = s.Length > 0; continue; }
                if (zero) s.Append('零');
                s.Append(digits[d]).Append(units[u]);
                zero = false;
            }
            return s.ToString();
        }
    }
}
