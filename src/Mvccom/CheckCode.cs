/*
 * Makes a four-character captcha code, stores it in the session, and draws it as a GIF picture
 * that is written straight into the current response. The code returned by GenerateCheckCode is
 * the text to pass to CreateCheckCodeImage.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Web;

namespace Mvccom
{
    /// <summary>
    /// The public forms' captcha: the code is kept in the session as "CheckCode", which the
    /// contribution, guestbook and registration forms compare with what the reader typed.
    /// </summary>
    public class CheckCode
    {
        /// <summary>Four characters, digits or capital letters, kept in the session as CheckCode.</summary>
        public string GenerateCheckCode()
        {
            string checkCode = "";
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < 4; i++)
                {
                    random.GetBytes(buffer);
                    // Masking off the sign bit keeps the number non-negative, so the parity test
                    // and the remainders stay in range. The low bit picks the kind and the rest
                    // picks the character: 24 is even and 12 % 10 gives '2', while 7 is odd and 3
                    // % 26 gives 'D'.
                    int number = BitConverter.ToInt32(buffer, 0) & int.MaxValue;
                    if (number % 2 == 0)
                        checkCode += (char)('0' + number / 2 % 10);
                    else
                        checkCode += (char)('A' + number / 2 % 26);
                }
            }
            // Each call replaces the code already in the session, so only the code of the latest
            // picture will match.
            HttpContext.Current.Session["CheckCode"] = checkCode;
            return checkCode;
        }

        /// <summary>Writes the code as a GIF picture with noise lines and dots.</summary>
        public void CreateCheckCodeImage(string checkCode)
        {
            // A null or blank code writes nothing, so the response keeps its earlier content.
            if (checkCode == null || checkCode.Trim() == "") return;
            HttpResponse response = HttpContext.Current.Response;
            // The width grows with the code's length: four characters give Math.Ceiling(50.0), a
            // 50 by 19 picture.
            using (Bitmap image = new Bitmap((int)Math.Ceiling(checkCode.Length * 12.5), 19))
            using (Graphics g = Graphics.FromImage(image))
            {
                Random random = new Random();
                g.Clear(Color.White);
                for (int i = 0; i < 12; i++)
                    g.DrawLine(new Pen(Color.Silver), random.Next(image.Width), random.Next(image.Height), random.Next(image.Width), random.Next(image.Height));
                using (Font font = new Font("Arial", 12, FontStyle.Bold))
                using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, image.Width, image.Height), Color.Red, Color.DarkRed, 1.2f, true))
                    g.DrawString(checkCode, font, brush, 2, 2);
                for (int i = 0; i < 78; i++)
                    image.SetPixel(random.Next(image.Width), random.Next(image.Height), Color.FromArgb(random.Next()));
                g.DrawRectangle(new Pen(Color.Silver), 0, 0, image.Width - 1, image.Height - 1);
                using (MemoryStream stream = new MemoryStream())
                {
                    image.Save(stream, ImageFormat.Gif);
                    // Buffered output is cleared first, so the body holds only the GIF bytes under
                    // the image/gif type.
                    response.ClearContent();
                    response.ContentType = "image/gif";
                    response.BinaryWrite(stream.ToArray());
                }
            }
        }
    }
}
