// Beldavia helper library type that only the converter service uses: transparency of GIF images.
using System.Drawing;

namespace Beldavia.Drawing
{
    /// <summary>Transparency of GIF images.</summary>
    public static class GifUtil
    {
        /// <summary>Whether the image has a transparent colour (any pixel with alpha 0).</summary>
        public static bool IsImageTransparent(Bitmap image)
        {
            return GetFirstTransparentPoint(image, new Rectangle(0, 0, image.Width, image.Height)).X >= 0;
        }

        public static Point GetFirstTransparentPoint(Bitmap image)
        {
            return GetFirstTransparentPoint(image, new Rectangle(0, 0, image.Width, image.Height));
        }

        /// <summary>
        /// The first fully transparent pixel inside area (row by row), relative to area's corner;
        /// (-1, -1) when there is none.
        /// </summary>
        public static Point GetFirstTransparentPoint(Bitmap image, Rectangle area)
        {
            area.Intersect(new Rectangle(0, 0, image.Width, image.Height));
            for (int y = area.Top; y < area.Bottom; y++)
            {
                for (int x = area.Left; x < area.Right; x++)
                {
                    if (image.GetPixel(x, y).A == 0)
                        return new Point(x - area.Left, y - area.Top);
                }
            }
            return new Point(-1, -1);
        }
    }
}
