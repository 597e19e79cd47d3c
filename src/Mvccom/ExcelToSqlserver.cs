using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using FeiShareLibrary;
using NPOI.SS.UserModel;

namespace Mvccom
{
    /// <summary>Reads a sheet of an Excel file (.xls or .xlsx, by NPOI) into a new table of the database.</summary>
    public class ExcelToSqlserver
    {
        /// <summary>
        /// Creates the table tablename with one text column per heading of the sheet's first row
        /// and adds each later row that is not empty. The sheet is the one named sheetname, else
        /// the first. False, with nothing done, when the table already exists.
        /// </summary>
        public bool Todata(string filepath, string tablename, string sheetname)
        {
            SqlParameter[] p = { new SqlParameter("@name", SqlDbType.VarChar, 128) };
            p[0].Value = tablename;
            if (DB.ExecuteScalar("select count(*) from sysobjects where xtype='U' and name=@name", p) > 0)
                return false;
            IWorkbook book;
            using (FileStream fs = File.OpenRead(filepath))
                book = WorkbookFactory.Create(fs);
            ISheet sheet = book.GetSheet(sheetname) ?? book.GetSheetAt(0);
            IRow head = sheet.GetRow(sheet.FirstRowNum);
            List<string> columns = new List<string>();
            for (int c = 0; head != null && c < head.LastCellNum; c++)
            {
                string name = Text(head.GetCell(c)).Trim().Replace("]", "");
                columns.Add(name == "" || columns.Contains(name) ? "F" + (c + 1) : name);
            }
            StringBuilder create = new StringBuilder("create table [" + tablename.Replace("]", "]]") + "] (");
            StringBuilder insert = new StringBuilder("insert into [" + tablename.Replace("]", "]]") + "] (");
            StringBuilder values = new StringBuilder(") values (");
            for (int c = 0; c < columns.Count; c++)
            {
                create.Append((c > 0 ? "," : "") + "[" + columns[c] + "] nvarchar(max) NULL");
                insert.Append((c > 0 ? "," : "") + "[" + columns[c] + "]");
                values.Append((c > 0 ? "," : "") + "@c" + c);
            }
            DB.ExecuteNonQuery(create.Append(")").ToString(), null);
            for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null) continue;
                SqlParameter[] v = new SqlParameter[columns.Count];
                bool empty = true;
                for (int c = 0; c < columns.Count; c++)
                {
                    string text = Text(row.GetCell(c));
                    if (text.Trim() != "") empty = false;
                    v[c] = new SqlParameter("@c" + c, SqlDbType.NVarChar);
                    v[c].Value = text;
                }
                if (!empty) DB.ExecuteNonQuery(insert.ToString() + values + ")", v);
            }
            return true;
        }

        /// <summary>A cell as text: numbers without a needless ".0", dates as yyyy-MM-dd, formulas by their value.</summary>
        static string Text(ICell cell)
        {
            if (cell == null) return "";
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    if (DateUtil.IsCellDateFormatted(cell)) return cell.DateCellValue.HasValue ? cell.DateCellValue.Value.ToString("yyyy-MM-dd") : "";
                    return cell.NumericCellValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                case CellType.Boolean: return cell.BooleanCellValue ? "1" : "0";
                case CellType.String: return cell.StringCellValue ?? "";
                default: return "";
            }
        }
    }
}
