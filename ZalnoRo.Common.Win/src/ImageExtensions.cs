using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ZalnoRo.Common.Win
{
    public static class ImageExtensions
    {
        public static byte[] ToByteArray(this Image image, ImageFormat format)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, format);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The image keeps its stream open, as GDI+ needs for images read from a stream.
        /// </summary>
        public static Image ToImage(this byte[] bytes)
        {
            return Image.FromStream(new MemoryStream(bytes));
        }
    }
}
