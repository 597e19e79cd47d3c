/*
 * Stores page pictures of an uploaded PDF in e_pdfpic and turns PPM page renders into JPEG files.
 * ConvertJpeg parses the text header of a binary P6 file (magic, width, height, maximum value),
 * skipping whitespace and # comments between tokens. It then copies the RGB samples row by row
 * into a locked 24-bit bitmap, reordering each pixel to the blue-green-red byte order that format
 * keeps, and saves the result as JPEG.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace FeiShareLibrary.Control
{
    /// <summary>The page pictures taken from an uploaded PDF (e_pdfpic).</summary>
    public class E_pdfpicbll
    {
        public void Insert(int pdfid, string picpath, string picpath0, int state)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@pdfid", SqlDbType.Int), new SqlParameter("@picpath", SqlDbType.VarChar, 200),
                new SqlParameter("@picpath0", SqlDbType.VarChar, 200), new SqlParameter("@state", SqlDbType.Int)
            };
            p[0].Value = pdfid;
            // Null paths are stored as empty strings.
            p[1].Value = picpath ?? "";
            p[2].Value = picpath0 ?? "";
            p[3].Value = state;
            DB.ExecuteNonQuery("insert into e_pdfpic (pdfid,picpath,picpath0,state,addtime) values (@pdfid,@picpath,@picpath0,@state,getdate())", p);
        }

        /// <summary>Saves a JPEG copy of a PPM picture (binary P6 with 8-bit colours, as pdftoppm writes it).</summary>
        public void ConvertJpeg(string ppmfile, string jpgfile)
        {
            byte[] b = File.ReadAllBytes(ppmfile);
            int pos = 0;
            string[] head = new string[4];
            // Reads the four header tokens in turn: magic number, width, height and maximum sample
            // value.
            for (int i = 0; i < head.Length; i++)
            {
                // Before each token, skips whitespace and runs any # comment to its line end.
                while (char.IsWhiteSpace((char)b[pos]) || b[pos] == '#')
                    if (b[pos] == '#') while (b[pos] != '\n') pos++; else pos++;
                int start = pos;
                while (!char.IsWhiteSpace((char)b[pos])) pos++;
                head[i] = Encoding.ASCII.GetString(b, start, pos - start);
            }
            // A single whitespace byte follows the maximum value, so pos now points at the first
            // red sample.
            pos++;
            // Only one-byte samples are handled; a maximum other than 255 is refused.
            if (head[0] != "P6" || head[3] != "255") throw new FormatException("not an 8-bit P6 PPM: " + ppmfile);
            int w = int.Parse(head[1]), h = int.Parse(head[2]);
            using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                BitmapData d = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                // Stride is the row's width in bytes rounded up to a multiple of 4: w = 5 gives 15
                // pixel bytes plus 1 padding byte, which stays zero because nothing writes it.
                byte[] row = new byte[d.Stride];
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        // Pixel (x, y) starts at pos + (y*w + x)*3; for example w = 5, x = 2, y =
                        // 1 gives pos + 21.
                        int s = pos + (y * w + x) * 3;
                        row[x * 3] = b[s + 2];
                        row[x * 3 + 1] = b[s + 1];
                        row[x * 3 + 2] = b[s];
                    }
                    // The whole stride, padding included, is copied to the start of row y in the
                    // bitmap.
                    Marshal.Copy(row, 0, d.Scan0 + y * d.Stride, d.Stride);
                }
                // Unlocking before Save commits the written pixels to the bitmap.
                bmp.UnlockBits(d);
                bmp.Save(jpgfile, ImageFormat.Jpeg);
            }
        }
    }
}
