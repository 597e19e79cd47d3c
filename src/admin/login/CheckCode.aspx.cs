/*
 * Serves a four-character verification image. Page_Load generates the code, stores it in session
 * state under CheckCode, and draws it into a GIF that replaces the response body. Characters come
 * from a cryptographic random generator, while the noise lines and dots use System.Random.
 */
namespace Obvavo.admin.login
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using FeiShareLibrary;
    using System.Drawing;
    using System.IO;
    using System.Security.Cryptography;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

    public class CheckCode : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            CreateCheckCodeImage(GenerateCheckCode());
        }
        //生成数字和字母(数字的概率是1/2)
        private string GenerateCheckCode()
        {
            int number;
            char code;
            string checkCode = String.Empty;

            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];

                for (int i = 0; i < 4; i++)
                {
                    random.GetBytes(buffer);
                    // Masking with int.MaxValue clears the sign bit, so number is non-negative and
                    // the remainders below stay in range. The parity of number picks digit or
                    // letter: 1234 is even and gives '0' + 4 = '4', while 27 is odd and gives 'A'
                    // + 1 = 'B'.
                    number = BitConverter.ToInt32(buffer, 0) & int.MaxValue;

                    if (number % 2 == 0)
                        code = (char)('0' + number % 10);
                    else
                        code = (char)('A' + number % 26);

                    checkCode += code.ToString();
                }
            }
            // Other requests in the same session can read the code from session state under the
            // key CheckCode.
            Session["CheckCode"] = checkCode;
            return checkCode;
        }
        //生成验证码图片
        private void CreateCheckCodeImage(string checkCode)
        {
            // When the code is null, empty or whitespace, the method returns without drawing or
            // writing any image.
            if (checkCode == null || checkCode.Trim() == String.Empty)
                return;

            // Width is 12.5 pixels per character rounded up, so four characters give a 50 by 19
            // bitmap.
            System.Drawing.Bitmap image = new System.Drawing.Bitmap((int)Math.Ceiling((checkCode.Length * 12.5)), 19);
            Graphics g = Graphics.FromImage(image);


            try
            {
                //生成随机生成器
                Random random = new Random();

                //清空图片背景色
                g.Clear(Color.White);

                //画图片的背景噪音线
                for (int i = 0; i < 12; i++)
                {
                    int x1 = random.Next(image.Width);
                    int x2 = random.Next(image.Width);
                    int y1 = random.Next(image.Height);
                    int y2 = random.Next(image.Height);

                    g.DrawLine(new Pen(Color.Silver), x1, y1, x2, y2);
                }

                Font font = new System.Drawing.Font("Arial", 12, (FontStyle.Bold));
                System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, image.Width, image.Height),
                 Color.Red, Color.DarkRed, 1.2f, true);
                // The text is drawn at offset 2,2 after the noise lines, so those lines lie under
                // the characters, while the dots drawn next land on top.
                g.DrawString(checkCode, font, brush, 2, 2);

                //画图片的前景噪音点
                for (int i = 0; i < 78; i++)
                {
                    int x = random.Next(image.Width);
                    int y = random.Next(image.Height);

                    // Alpha comes from the top byte of a non-negative int, so each dot's alpha
                    // stays between 0 and 127.
                    image.SetPixel(x, y, Color.FromArgb(random.Next()));
                }

                //画图片的边框线
                g.DrawRectangle(new Pen(Color.Silver), 0, 0, image.Width - 1, image.Height - 1);

                //保存图片数据
                MemoryStream stream = new MemoryStream();
                image.Save(stream, ImageFormat.Gif);

                //输出图片流
                Response.ClearContent();
                // ClearContent has already dropped any buffered output, so only the GIF bytes are
                // written under this content type.
                Response.ContentType = "image/Gif";
                Response.BinaryWrite(stream.ToArray());
            }
            finally
            {
                // Disposing in finally releases the Graphics and Bitmap even if drawing, saving or
                // writing throws.
                g.Dispose();
                image.Dispose();
            }
        }  
    }
}
