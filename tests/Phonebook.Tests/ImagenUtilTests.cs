/*
 * Checks ImagenUtil's image helpers on red PNGs made in memory. Resizing into a fixed box keeps
 * the aspect ratio and centres the picture on a transparent background. Base64 data URIs turn back
 * into images of the same size. A circular crop followed by a merge onto another bitmap leaves the
 * corners transparent and the picture red where it lands.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Solvivex.Phonebook.Company.Presentacion;
using Xunit;

namespace Phonebook.Tests
{
    public class ImagenUtilTests
    {
        /// <summary>Una foto PNG roja de ancho por alto.</summary>
        public static byte[] Png(int ancho, int alto)
        {
            // Each using disposes its GDI+ object; ToArray copies the bytes, so they stay valid
            // after the stream closes.
            using (var bmp = new Bitmap(ancho, alto))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.Red);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        [Fact]
        public void ResizeCentraLaFotoEnElTamanoPedido()
        {
            var img = (Bitmap)ImagenUtil.ResizeImage(Png(300, 200), 160, 160);

            Assert.Equal(new Size(160, 160), img.Size);
            // 300x200 queda en 160x106, centrada: arriba y abajo transparente, al medio la foto.
            Assert.Equal(0, img.GetPixel(80, 5).A);
            Assert.Equal(Color.Red.ToArgb(), img.GetPixel(80, 80).ToArgb());
        }

        [Fact]
        public void Base64IdaYVuelta()
        {
            var base64 = ImagenUtil.BytesToBase64str(Png(10, 20));
            Assert.StartsWith("data:image/png;base64,", base64);

            Assert.Equal(new Size(10, 20), ImagenUtil.Base64strToImage(base64).Size);
            Assert.Equal(new Size(40, 40), ImagenUtil.byteArrayToImage(ImagenUtil.Base64strToBytesResize(base64, 40, 40)).Size);
        }

        [Fact]
        public void CirculoYMezcla()
        {
            var circulo = (Bitmap)ImagenUtil.CropImageToCircleImage(ImagenUtil.byteArrayToImage(Png(50, 50)));
            // (1,1) lies about 34 pixels from the centre (25,25), outside the radius of 25, so it
            // must be transparent.
            Assert.Equal(0, circulo.GetPixel(1, 1).A);
            Assert.Equal(Color.Red.ToArgb(), circulo.GetPixel(25, 25).ToArgb());

            var fondo = new Bitmap(100, 100);
            var mezcla = (Bitmap)ImagenUtil.MergeImage(fondo, circulo, 10, 10);
            // The circle is drawn at offset (10,10), so its centre (25,25) lands at (35,35).
            // (90,90) is outside it, and a new Bitmap starts with alpha 0.
            Assert.Equal(Color.Red.ToArgb(), mezcla.GetPixel(35, 35).ToArgb());
            Assert.Equal(0, mezcla.GetPixel(90, 90).A);
        }
    }
}
