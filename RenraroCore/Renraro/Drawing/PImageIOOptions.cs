using System.Drawing;

namespace Renraro.Drawing
{
    /// <summary>Defaults of image conversion.</summary>
    public static class PImageIOOptions
    {
        /// <summary>Behind transparent parts of the image.</summary>
        public static readonly Color DEFAULT_BACKGROUND_COLOR = Color.White;

        /// <summary>The area of a requested size that the fitted image does not cover.</summary>
        public static readonly Color DEFAULT_CANVAS_COLOR = Color.Transparent;
    }
}
