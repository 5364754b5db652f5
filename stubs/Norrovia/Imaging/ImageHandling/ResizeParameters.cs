// Stand-in for the Norrovia host API: the size an image is drawn at and what of it is cropped away.

namespace Norrovia.Imaging.ImageHandling
{
    public class ResizeParameters
    {
        /// <summary>Width of the result (after any crop).</summary>
        public int ResizedWidth { get; set; }

        /// <summary>Height of the result (after any crop).</summary>
        public int ResizedHeight { get; set; }

        public CropDimension CropDimension { get; set; }

        /// <summary>Pixels the cropped side exceeds the result by when drawn.</summary>
        public int CropSize { get; set; }

        public int CropPointX { get; set; }

        public int CropPointY { get; set; }
    }
}
