using System;

namespace Mvccom
{
    /// <summary>Dates as the pages show them.</summary>
    public class Datetimeshow
    {
        static readonly string[] weeks = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };

        /// <summary>Today: type 0 in Chinese with the weekday, otherwise in English.</summary>
        public string nowstr(int type)
        {
            DateTime d = DateTime.Now;
            if (type == 0) return d.ToString("yyyy年M月d日") + " " + weekday(d);
            return d.ToString("dddd, MMMM d, yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>A date: type 1 as yyyy-MM-dd, type 2 as yyyy年MM月dd日, otherwise yyyy年M月d日.</summary>
        public static string Dateshow(DateTime d, int type)
        {
            switch (type)
            {
                case 1: return d.ToString("yyyy-MM-dd");
                case 2: return d.ToString("yyyy年MM月dd日");
                default: return d.ToString("yyyy年M月d日");
            }
        }

        public string weekday(DateTime d)
        {
            return weeks[(int)d.DayOfWeek];
        }
    }
}
