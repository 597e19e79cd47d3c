using System;

namespace Mvcmode
{
    /// <summary>
    /// An Excel file (mvc_excel): exceltype 1 an uploaded one, whose sheet is read into the
    /// table tablename (isdata) and then imported as articles (isimport); exceltype 2 an export.
    /// </summary>
    public class Mvc_excel
    {
        public int Id { get; set; }
        public string Excelname { get; set; }
        public string Excelfile { get; set; }
        public string Tablename { get; set; }
        public int Isdata { get; set; }
        public int Isimport { get; set; }
        public string Filedir { get; set; }
        public int Exceltype { get; set; }
        public int Exceleg { get; set; }
        public DateTime Addtime { get; set; }
    }
}
