/*
 * Converts an image, given as in-memory bytes or a mapped source path, into bytes of another
 * format by drawing it onto a Canvas and exporting that canvas. Convert loads the source: WebP
 * goes through a Bitmap decoder and everything else through XImage. DrawImage then scales the
 * image onto a scratch canvas and copies it to the output canvas cropped, centred or as-is, sets
 * the background and can reduce colours. GetExportOptions and SetColorProfile build the export
 * settings from the same ConvertParameters. WebP output is exported as PNG first and then
 * re-encoded.
 */
using Norrovia.Imaging.ImageHandling;
using Norrovia.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using WebAlvetor.ImageGlue7;

namespace Norrovia.Imaging.Providers.ImageGlueProviders
{
    public class ImageGlueImageConverterProvider : ImageConverterProvider
    {
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public override byte[] Convert(ConvertParameters convertParameters)
        {
            byte[] imageData = null;
            // The licence is initialised on every call, before the Canvas is created.
            ImageGlueLicense.Initialize();

            using (Canvas canvas = new Canvas())
            {
                // The source path is mapped even when FileData is supplied, because its extension
                // still picks the decoder and is passed to XImage.FromData.
                string sourceFile = SystemInformation.MapPath(convertParameters.SourceFile);
                string extension = Path.GetExtension(sourceFile);
                if (string.Equals(extension, ".webp", StringComparison.OrdinalIgnoreCase))
                {
                    // For WebP, in-memory FileData takes priority, and the mapped path is read
                    // from disk only when FileData is null.
                    byte[] webPData = convertParameters.FileData;
                    if (convertParameters.FileData == null)
                    {
                        webPData = File.ReadAllBytes(sourceFile);
                    }
                    using (Bitmap bitmap = WebP.Decoder.Decode(webPData))
                    using (var image = XImage.FromBitmap(bitmap))
                    {
                        DrawImage(canvas, image, convertParameters);
                    }
                }
                else if (convertParameters.FileData != null)
                {
                    using (var image = XImage.FromData(extension, convertParameters.FileData))
                    {
                        DrawImage(canvas, image, convertParameters);
                    }
                }
                else
                {
                    using (var image = XImage.FromFile(sourceFile))
                    {
                        DrawImage(canvas, image, convertParameters);
                    }
                }

                // The output name's extension takes priority over Format, and only a name without
                // an extension falls back to the string for Format. For WebP output this extension
                // only matters to SetColorProfile, because the export itself is done as PNG.
                string outputFileExtension = Path.GetExtension(convertParameters.GetOutputFileName());
                if (string.IsNullOrEmpty(outputFileExtension))
                {
                    outputFileExtension = ImageConverter.StringFromOutputFormat(convertParameters.Format);
                }

                XExport exportOptions = GetExportOptions(convertParameters, outputFileExtension);
                if (convertParameters.Format == OutputFormat.WEBP)
                {
                    // The canvas is exported as PNG, with alpha kept when no background colour was
                    // set. That PNG is decoded into a Bitmap and encoded as WebP with Quality.
                    byte[] png = canvas.GetAs(".png", exportOptions);
                    MemoryStream stream = null;
                    try
                    {
                        stream = new MemoryStream(png);
                        using (Bitmap bitmap = new Bitmap(stream))
                        {
                            // A Bitmap built from a stream uses that stream while it exists. Once
                            // the constructor succeeds, the local is cleared so the finally block
                            // does not dispose the stream. As a result, finally disposes it only
                            // when the Bitmap constructor throws, and otherwise the MemoryStream
                            // is left to garbage collection.
                            stream = null;
                            imageData = WebP.Encoder.Encode(bitmap, convertParameters.Quality);
                        }
                    }
                    finally
                    {
                        stream?.Dispose();
                    }
                }
                else
                {
                    imageData = canvas.GetAs(outputFileExtension, exportOptions);
                }
            }

            return imageData;
        }

        /// <summary>
        /// Everything drawn here ends up on the caller's canvas. canvasResized is only a scratch
        /// surface, disposed at the end.
        /// </summary>
        private static void DrawImage(Canvas canvas, XImage image, ConvertParameters convertParameters)
        {
            using (Canvas canvasResized = new Canvas())
            {
                // GetDrawOptions returns a new object on each call, which matters because this
                // method later sets Selection and the alignments on it.
                DrawOptions canvasDrawOptions = GetDrawOptions(convertParameters);
                var resizeResult = convertParameters.GetResizeParameters(image.Width, image.Height);

                // When cropping, the crop axis is drawn longer by CropSize so the later selection
                // can cut it back. Example: ResizedWidth 200, CropSize 50 and CropDimension.Width
                // give a scratch image 250 wide, of which 200 pixels are kept.
                int imageWidth = resizeResult.CropDimension == CropDimension.Width ? resizeResult.ResizedWidth + resizeResult.CropSize : resizeResult.ResizedWidth;
                int imageHeight = resizeResult.CropDimension == CropDimension.Height ? resizeResult.ResizedHeight + resizeResult.CropSize : resizeResult.ResizedHeight;

                canvasResized.DrawImage(image, imageWidth, imageHeight, canvasDrawOptions);
                // An explicit background colour takes priority. With none, formats in
                // TransparencyFormats get a transparent background, and others such as JPEG keep
                // the canvas default.
                Color backgroundColor = convertParameters.BackgroundColor;
                if (!backgroundColor.IsEmpty)
                {
                    canvas.Color = new XColor(backgroundColor);
                }
                else if (IsTransparencySupported(convertParameters.Format))
                {
                    canvas.Color = new XColor(Color.Transparent);
                }

                if (resizeResult.CropDimension != CropDimension.None)
                {
                    // The selection and the negative offset together move the crop point to the
                    // output origin. For example, with CropPointX 25 the scratch canvas is shifted
                    // 25 pixels left, and the output is exactly ResizedWidth by ResizedHeight.
                    canvasDrawOptions.Selection = new XRect(resizeResult.CropPointX, resizeResult.CropPointY, resizeResult.ResizedWidth, resizeResult.ResizedHeight);
                    XPoint xyOffset = new XPoint(-1 * resizeResult.CropPointX, -1 * resizeResult.CropPointY);
                    canvas.Width = resizeResult.ResizedWidth;
                    canvas.Height = resizeResult.ResizedHeight;
                    canvas.DrawCanvas(canvasResized, xyOffset, canvasDrawOptions);
                }
                else if (convertParameters.FillCanvas)
                {
                    //put image in the center canvas
                    canvas.Width = convertParameters.Width;
                    // The output takes the requested Width and Height, and the alignments of 0.5
                    // centre the scaled image, leaving any margin to the background set above.
                    canvas.Height = convertParameters.Height;
                    canvasDrawOptions.VAlign = 0.5;
                    canvasDrawOptions.HAlign = 0.5;
                    canvas.DrawCanvas(canvasResized, canvasDrawOptions);
                }
                else
                {
                    // Without a crop or a fill, the output is the size of the scaled image.
                    canvas.Width = canvasResized.Width;
                    canvas.Height = canvasResized.Height;
                    canvas.DrawCanvas(canvasResized, canvasDrawOptions);
                }

                if (convertParameters.ColorMode == ColorMode.Index)
                {
                    XPalette colorPallete = new XPalette(XPalette.PaletteDefinition.Web); //websafe palette
                    // Colours are reduced using the web palette. The palette size is ColorDepth
                    // only for GIF output, for example 16, and 256 for every other format.
                    int paletteSize = convertParameters.Format == OutputFormat.Gif ? convertParameters.ColorDepth : 256; //Gif only
                    canvas.ReduceColors(colorPallete, paletteSize, true);
                }
            }
        }

        private static DrawOptions GetDrawOptions(ConvertParameters convertParameters)
        {
            // convertParameters is not read, so every call gets bicubic interpolation with
            // transparency on.
            return new DrawOptions
            {
                Transparency = true,
                Interpolation = DrawOptions.InterpolationType.Bicubic
            };
        }

        private static XExport GetExportOptions(ConvertParameters convertParameters, string outputFileExtension)
        {
            XExport exportOptions = new XExport();
            exportOptions.HRes = convertParameters.Resolution;
            exportOptions.VRes = convertParameters.Resolution;
            // Only ColorMode.CMYK exports as CMYK8, and every other mode, including Index, exports
            // as RGB8.
            exportOptions.ColorSpace = (convertParameters.ColorMode == ColorMode.CMYK) ? ColorSpaceType.CMYK8 : ColorSpaceType.RGB8;

            if (convertParameters.Format == OutputFormat.Jpeg)
            {
                exportOptions.Quality = convertParameters.Quality; // jpg only 
            }
            else if (convertParameters.Format == OutputFormat.WEBP || convertParameters.Format == OutputFormat.Png)
            {
                // Alpha is kept for PNG and WebP only when no background colour is set, which
                // matches the transparent fill chosen in DrawImage.
                if (convertParameters.BackgroundColor.IsEmpty)
                {
                    exportOptions.UseAlpha = true; // png only - use transparent image
                }
            }
            // A colour profile is handled whenever a profile name is given, even when
            // EmbedColorProfile is false.
            if (convertParameters.EmbedColorProfile || !string.IsNullOrEmpty(convertParameters.ColorProfile))
            {
                SetColorProfile(exportOptions, outputFileExtension, convertParameters.ColorProfile, convertParameters.ColorProfileFolder);
            }
            exportOptions.AntiAlias = true;
            // AntiAlias and Progressive are set for every format, not only JPEG.
            exportOptions.Progressive = true; //jpeg
            return exportOptions;
        }

        private static void SetColorProfile(XExport export, string outputFileExtension, string colorProfile, string colorProfileFolder)
        {
            // Profiles apply only to JPEG and TIFF extensions. For any other extension the export
            // options are left unchanged.
            if (new[] { ".jpg", ".jpeg", ".tif", ".tiff" }.Contains(outputFileExtension, StringComparer.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(colorProfile))
                {
                    // When embedding is requested with no name, "auto" is used, and "auto" leaves
                    // the ICC settings below untouched.
                    colorProfile = "auto";
                }
                else if (string.Equals(colorProfile, "auto", StringComparison.OrdinalIgnoreCase) || string.Equals(colorProfile, "standard", StringComparison.OrdinalIgnoreCase) || string.Equals(colorProfile, "device", StringComparison.OrdinalIgnoreCase))
                {
                    // The three keywords are passed in lower case, so "Standard" becomes
                    // "standard".
                    colorProfile = colorProfile.ToLower();
                }
                else
                {
                    // Any other name is treated as a profile file in a folder. The folder is tried
                    // as given and then through MapPath, and if neither exists the directory
                    // setting is left as it was. XSettings.ColorProfileDirectory is static, so a
                    // folder set here carries over to later conversions.
                    if (!Directory.Exists(colorProfileFolder))
                    {
                        colorProfileFolder = SystemInformation.MapPath(colorProfileFolder);
                    }
                    if (Directory.Exists(colorProfileFolder))
                    {
                        XSettings.ColorProfileDirectory = colorProfileFolder;
                    }
                }
                export.EmbedColorProfile = colorProfile;
                // Any profile other than "auto" also becomes the CMYK, gray and RGB ICC profile.
                // For example, "device" sets all three to "device".
                if (!string.Equals(colorProfile, "auto", StringComparison.OrdinalIgnoreCase))
                {
                    export.IccCmyk = colorProfile;
                    export.IccGray = colorProfile;
                    export.IccRgb = colorProfile;
                }
            }
        }

        /// <summary>
        /// These formats get a transparent background when no colour is set. JPEG and any other
        /// format outside this set do not.
        /// </summary>
        private static readonly HashSet<OutputFormat> TransparencyFormats = new HashSet<OutputFormat>
        {
            OutputFormat.Png,
            OutputFormat.Tiff,
            OutputFormat.Gif,
            OutputFormat.WEBP
        };

        private static bool IsTransparencySupported(OutputFormat format)
        {
            return TransparencyFormats.Contains(format);
        }
    }
}
