// Stand-in for the Norrovia host API: what an image conversion reads (source, wanted frame, format and colour settings).
using System;
using System.Drawing;
using System.IO;

namespace Norrovia.Imaging.ImageHandling
{
    public class ConvertParameters
    {
        /// <summary>Virtual or physical path of the source image.</summary>
        public string SourceFile { get; set; }

        /// <summary>Source bytes; when set they are used instead of reading SourceFile.</summary>
        public byte[] FileData { get; set; }

        /// <summary>Name of the file written; empty means the source name with the format's extension.</summary>
        public string OutputFileName { get; set; }

        /// <summary>Wanted width; 0 follows the height.</summary>
        public int Width { get; set; }

        /// <summary>Wanted height; 0 follows the width.</summary>
        public int Height { get; set; }

        /// <summary>Fill the whole Width x Height frame, cropping the side that overflows.</summary>
        public bool Crop { get; set; }

        /// <summary>Centre the fitted image on a Width x Height canvas.</summary>
        public bool FillCanvas { get; set; }

        public OutputFormat Format { get; set; }

        public int Quality { get; set; } = 75;

        public ColorMode ColorMode { get; set; }

        /// <summary>Palette size for indexed GIF output.</summary>
        public int ColorDepth { get; set; } = 256;

        public int Resolution { get; set; } = 72;

        public Color BackgroundColor { get; set; }

        public bool EmbedColorProfile { get; set; }

        public string ColorProfile { get; set; }

        public string ColorProfileFolder { get; set; }

        public string GetOutputFileName()
        {
            if (!string.IsNullOrEmpty(OutputFileName))
            {
                return OutputFileName;
            }
            return Path.ChangeExtension(Path.GetFileName(SourceFile ?? string.Empty), ImageConverter.StringFromOutputFormat(Format));
        }

        /// <summary>
        /// Fits a width x height source into the wanted frame keeping its aspect ratio; with Crop the
        /// frame is covered instead and the overflowing side is cropped evenly from both ends.
        /// </summary>
        public ResizeParameters GetResizeParameters(int width, int height)
        {
            var result = new ResizeParameters { ResizedWidth = width, ResizedHeight = height, CropDimension = CropDimension.None };
            if (width <= 0 || height <= 0 || (Width <= 0 && Height <= 0))
            {
                return result;
            }

            double scaleX = Width > 0 ? (double)Width / width : (double)Height / height;
            double scaleY = Height > 0 ? (double)Height / height : scaleX;

            if (Crop && Width > 0 && Height > 0)
            {
                double scale = Math.Max(scaleX, scaleY);
                int drawnWidth = Math.Max(1, (int)Math.Round(width * scale));
                int drawnHeight = Math.Max(1, (int)Math.Round(height * scale));
                result.ResizedWidth = Width;
                result.ResizedHeight = Height;
                if (drawnWidth > Width)
                {
                    result.CropDimension = CropDimension.Width;
                    result.CropSize = drawnWidth - Width;
                    result.CropPointX = result.CropSize / 2;
                }
                else if (drawnHeight > Height)
                {
                    result.CropDimension = CropDimension.Height;
                    result.CropSize = drawnHeight - Height;
                    result.CropPointY = result.CropSize / 2;
                }
                return result;
            }

            double fit = Math.Min(scaleX, scaleY);
            result.ResizedWidth = Math.Max(1, (int)Math.Round(width * fit));
            result.ResizedHeight = Math.Max(1, (int)Math.Round(height * fit));
            return result;
        }
    }
}
