using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

namespace FeiShareLibrary
{
    /// <summary>Picture sizes and scaled copies (System.Drawing).</summary>
    public class Map
    {
        /// <summary>The width of the picture at a web path; 0 when there is none.</summary>
        public int Jpgwidth(string webpath)
        {
            return Size(webpath).Width;
        }

        /// <summary>The height of the picture at a web path; 0 when there is none.</summary>
        public int Jpgheight(string webpath)
        {
            return Size(webpath).Height;
        }

        static Size Size(string webpath)
        {
            string file = HttpContext.Current.Server.MapPath(webpath);
            if (!File.Exists(file)) return new Size(0, 0);
            try
            {
                using (Image img = Image.FromFile(file))
                    return img.Size;
            }
            catch (OutOfMemoryException)
            {
                return new Size(0, 0);
            }
        }

        /// <summary>
        /// Saves a JPEG copy of the picture source as dest, scaled to width (or, when width is 0,
        /// to height) with its proportions kept.
        /// </summary>
        public void SmallPic2015(string source, string dest, int width, int height, int quality)
        {
            using (Image img = Load(source))
                Save(img, dest, width, height, quality);
        }

        /// <summary>Scales the picture file to width in place.</summary>
        public void SmallPicWidth(string file, int width, int quality)
        {
            using (Image img = Load(file))
                Save(img, file, width, 0, quality);
        }

        /// <summary>Scales the picture file to height in place.</summary>
        public void SmallPicHeight(string file, int height, int quality)
        {
            using (Image img = Load(file))
                Save(img, file, 0, height, quality);
        }

        /// <summary>The picture read into memory, so its file may be overwritten.</summary>
        static Image Load(string file)
        {
            using (MemoryStream m = new MemoryStream(File.ReadAllBytes(file)))
            using (Image img = Image.FromStream(m))
                return new Bitmap(img);
        }

        static void Save(Image img, string dest, int width, int height, int quality)
        {
            if (width <= 0) width = Math.Max(1, img.Width * height / img.Height);
            else height = Math.Max(1, img.Height * width / img.Width);
            using (Bitmap bmp = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(img, 0, 0, width, height);
                }
                EncoderParameters ep = new EncoderParameters(1);
                ep.Param[0] = new EncoderParameter(Encoder.Quality, (long)(quality > 0 ? quality : 90));
                ImageCodecInfo jpeg = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                bmp.Save(dest, jpeg, ep);
            }
        }
    }
}
