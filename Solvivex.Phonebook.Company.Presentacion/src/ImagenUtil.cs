/*
 * Converts images between Base64 data-URI strings, byte arrays and GDI+ Image objects, and edits
 * them for display. The string decoders strip the PNG data-URI prefix before
 * Convert.FromBase64String and byteArrayToImage, and encoding always saves as PNG, so the text
 * format round-trips only as PNG. Resizing goes through FixedSize, which letterboxes into an exact
 * canvas, while CropImageToCircleImage and MergeImage cut an image to an ellipse and paint it,
 * ringed in white, onto a base. Methods returning an Image hand ownership to the caller.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public class ImagenUtil
    {
        public static System.Drawing.Image byteArrayToImage(byte[] byteArrayIn)
        {
            // El stream queda abierto con la imagen: GDI+ lee de él mientras la imagen exista.
            return System.Drawing.Image.FromStream(new MemoryStream(byteArrayIn));
        }

        /// <summary>
        /// Re-encodes as PNG whatever the source format was, so callers always get PNG bytes, which
        /// ToArray copies out of the stream.
        /// </summary>
        public static Byte[] imageToByteArray(System.Drawing.Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, ImageFormat.Png);
            return ms.ToArray();
        }

        /// <summary>
        /// Scales imgPhoto to fit inside a Width by Height canvas while keeping its aspect ratio,
        /// centring it and leaving the unused bands clear. Width and Height must be positive, since
        /// new Bitmap rejects zero or negative sizes.
        /// </summary>
        public static System.Drawing.Image FixedSize(System.Drawing.Image imgPhoto, int Width, int Height)
        {
            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;
            int sourceX = 0;
            int sourceY = 0;
            int destX = 0;
            int destY = 0;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)Width / (float)sourceWidth);
            nPercentH = ((float)Height / (float)sourceHeight);

            // The smaller ratio wins so the whole image fits. Example: 400x200 into 100x100 gives
            // nPercentW 0.25 and nPercentH 0.5, so the else branch uses 0.25, draws 100x50 and
            // sets destY to (100 - 50) / 2 = 25, leaving 25-pixel bands above and below.
            if (nPercentH < nPercentW)
            {
                nPercent = nPercentH;
                destX = System.Convert.ToInt16((Width -
                              (sourceWidth * nPercent)) / 2);
            }
            else
            {
                nPercent = nPercentW;
                destY = System.Convert.ToInt16((Height -
                              (sourceHeight * nPercent)) / 2);
            }

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            // The canvas copies the source pixel format and resolution; because Graphics.FromImage
            // throws for indexed pixel formats, the source must not use one.
            Bitmap bmPhoto = new Bitmap(Width, Height,
                              imgPhoto.PixelFormat);
            bmPhoto.SetResolution(imgPhoto.HorizontalResolution,
                            imgPhoto.VerticalResolution);
            bmPhoto.MakeTransparent();
            Graphics grPhoto = Graphics.FromImage(bmPhoto);
            // The canvas is cleared to transparent so the bands outside the drawn area show
            // through wherever the pixel format has an alpha channel.
            grPhoto.Clear(Color.Transparent);
            grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;
            grPhoto.SmoothingMode = SmoothingMode.HighQuality;
            grPhoto.PixelOffsetMode = PixelOffsetMode.HighQuality;

            // Maps the whole source rectangle onto the scaled, offset destination rectangle, with
            // the settings above governing resampling.
            grPhoto.DrawImage(imgPhoto,
                new Rectangle(destX, destY, destWidth, destHeight),
                new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight),
                GraphicsUnit.Pixel);

            grPhoto.Dispose();

            return bmPhoto;
        }

        /// <summary>
        /// Trims, removes the PNG data-URI prefix wherever it occurs and decodes; any other prefix
        /// stays in and makes Convert.FromBase64String throw FormatException.
        /// </summary>
        public static Byte[] Base64strToBytes(string strBase64)
        {
            strBase64 = strBase64.TrimStart().TrimEnd();
            strBase64 = strBase64.Replace("data:image/png;base64,", "");
            Byte[] bytes = Convert.FromBase64String(strBase64);

            return bytes;
        }

        public static Byte[] Base64strToBytesResize(string strBase64, int width, int height)
        {
            strBase64 = strBase64.TrimStart().TrimEnd();
            strBase64 = strBase64.Replace("data:image/png;base64,", "");
            Byte[] bytes = Convert.FromBase64String(strBase64);

            // Both using blocks dispose the decoded and resized images once the PNG bytes exist,
            // so only the byte array leaves this method.
            using (System.Drawing.Image image = byteArrayToImage(bytes))
            using (System.Drawing.Image resized = FixedSize(image, width, height))
                return imageToByteArray(resized);
        }

        /// <summary>
        /// The returned image keeps reading from its MemoryStream, so the caller owns it and must
        /// dispose it when done.
        /// </summary>
        public static System.Drawing.Image Base64strToImage(string strBase64)
        {
            strBase64 = strBase64.TrimStart().TrimEnd();
            strBase64 = strBase64.Replace("data:image/png;base64,", "");
            Byte[] bytes = Convert.FromBase64String(strBase64);

            System.Drawing.Image image = byteArrayToImage(bytes);
            return image;
        }

        public static System.Drawing.Image Base64strToImageResize(string strBase64, int width, int height)
        {
            strBase64 = strBase64.TrimStart().TrimEnd();
            strBase64 = strBase64.Replace("data:image/png;base64,", "");
            Byte[] bytes = Convert.FromBase64String(strBase64);

            // Disposing the decoded image is fine here because FixedSize draws into its own new
            // Bitmap, which is returned to the caller.
            using (System.Drawing.Image image = byteArrayToImage(bytes))
                return FixedSize(image, width, height);
        }

        public static string BytesToBase64str(Byte[] bytes)
        {
            string base64String = Convert.ToBase64String(bytes);
            return string.Format("data:image/png;base64,{0}", base64String);
        }

        public static Byte[] ResizeByte(Byte[] data, int width, int height)
        {
            using (System.Drawing.Image image = byteArrayToImage(data))
            using (System.Drawing.Image resized = FixedSize(image, width, height))
                return imageToByteArray(resized);
        }

        public static System.Drawing.Image ResizeImage(Byte[] data, int width, int height)
        {
            using (System.Drawing.Image image = byteArrayToImage(data))
                return FixedSize(image, width, height);
        }

        /// <summary>
        /// Returns a new image the size of the source with only the inscribed ellipse drawn; a
        /// non-square source gives an oval, and pixels outside the clip keep the new bitmap's
        /// transparent default.
        /// </summary>
        public static System.Drawing.Image CropImageToCircleImage(System.Drawing.Image imgSource)
        {
            System.Drawing.Image imgDestino = new Bitmap(imgSource.Width, imgSource.Height);
            using (Graphics g = Graphics.FromImage(imgDestino))
            {
                g.InterpolationMode = InterpolationMode.High;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;

                System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                gp.AddEllipse(0, 0, imgDestino.Width, imgDestino.Height);
                g.SetClip(gp, System.Drawing.Drawing2D.CombineMode.Replace);
                g.DrawImage(imgSource, 0, 0);

                return imgDestino;
            }
        }

        /// <summary>
        /// Paints Layer onto Base at (x, y) at its own size and rings it with a 2-pixel white
        /// ellipse; Base is changed in place and the same instance is returned.
        /// </summary>
        public static System.Drawing.Image MergeImage(System.Drawing.Image Base, System.Drawing.Image Layer, int x, int y)
        {
            using (Graphics g = Graphics.FromImage(Base))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                g.DrawImage(Layer, x, y);
                Pen p = new Pen(Color.White);
                p.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
                p.Width = 2;
                g.DrawEllipse(p, x, y, Layer.Width, Layer.Height);
                p.Dispose();
                g.Dispose();
                return Base;
            }
        }

        /// <summary>
        /// Same as the other overload but stretches Layer into the given box: ancho is passed as
        /// the width and alto as the height to both DrawImage and DrawEllipse.
        /// </summary>
        public static System.Drawing.Image MergeImage(System.Drawing.Image Base, System.Drawing.Image Layer, int x, int y, float alto, float ancho)
        {
            using (Graphics g = Graphics.FromImage(Base))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                g.DrawImage(Layer, x, y, ancho, alto);
                Pen p = new Pen(Color.White);
                p.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
                p.Width = 2;
                g.DrawEllipse(p, x, y, ancho, alto);
                p.Dispose();
                g.Dispose();
                return Base;
            }
        }

        public static string ImageToBase64str(System.Drawing.Image img)
        {
            return BytesToBase64str(imageToByteArray(img));
        }

    }
}
