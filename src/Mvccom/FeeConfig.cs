using System;
using System.Configuration;
using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>
    /// Which pages need a signed-in or paying reader, from the settings FeeAllNum, FeeLastNum and
    /// FeeLastDay: for the latest issue (LastNum) and the others (AllNum), -1 means every page and
    /// n > 0 the pages after the n-th, 0 none; LastDay -1 means every older issue and n > 0 the
    /// issues more than n days old.
    /// </summary>
    public static class FeeConfig
    {
        public class Setting
        {
            public int AllNum { get; set; }
            public int LastNum { get; set; }
            public int LastDay { get; set; }
        }

        static int Read(string name)
        {
            string v = ConfigurationManager.AppSettings[name];
            return string.IsNullOrEmpty(v) ? -1 : Fun.Toint(v);
        }

        public static Setting Feesetting
        {
            get { return new Setting { AllNum = Read("FeeAllNum"), LastNum = Read("FeeLastNum"), LastDay = Read("FeeLastDay") }; }
        }
    }
}
