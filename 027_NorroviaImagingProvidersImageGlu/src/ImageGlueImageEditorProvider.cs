using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using WebAlvetor.ImageGlue7;

namespace Norrovia.Imaging.Providers.ImageGlueProviders
{
    /// <summary>
    /// Image editor provider that uses the ImageGlue plugin for image manipulation.
    /// </summary>
    public class ImageGlueImageEditorProvider : ImageEditorProvider
    {
        /// <inheritdoc />
        public override void ColorChangeToBlackAndWhite(string filePath)
        {
            // Each edit starts from the lossless .png working copy when one exists, so repeated
            // edits do not pile up lossy recompression.
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                using (XImage originalAsset = GetRawImage(filePath))
                {
                    DrawOptions dOptions = GetDrawOptions();
                    image.DrawImage(originalAsset, dOptions);
                }

                // Reducing to a two-colour monochrome palette gives pure black and white output.
                XPalette palette = new XPalette(XPalette.PaletteDefinition.Monochrome);
                image.ReduceColors(palette, 2, true);
                SaveImage(image, filePath);
            }
        }


        /// <inheritdoc />
        public override void ColorChangeToGrayscale(string filePath)
        {
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                using (XImage originalAsset = GetRawImage(filePath))
                {
                    DrawOptions dOptions = GetDrawOptions();
                    image.DrawImage(originalAsset, dOptions);
                }

                // Reducing to 64 grey levels gives the grayscale result.
                XPalette palette = new XPalette(XPalette.PaletteDefinition.Grayscale);
                image.ReduceColors(palette, 64, true);
                SaveImage(image, filePath);
            }
        }


        /// <inheritdoc />
        public override void ColorChangeToNegative(string filePath)
        {
            // GDI+ uses row vectors, so the fifth row is a constant offset added to each channel:
            // red, green and blue become 1 - value, so 0.2 becomes 0.8. Results are clamped to the
            // 0 to 1 range.
            ColorMatrix matrix = new ColorMatrix(new[] {
                new[] { -1.0f, 0.0f, 0.0f, 0.0f, 0.0f }, //red 
                new[] { 0.0f, -1.0f, 0.0f, 0.0f, 0.0f }, //green
                new[] { 0.0f, 0.0f, -1.0f, 0.0f, 0.0f }, //blue
                new[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f }, //alpha
                new[] { 1.0f, 1.0f, 1.0f, 0.0f, 1.0f } //add negative and clamp
            });

            ApplyColorMatrixToImage(filePath, matrix);
        }

        /// <inheritdoc />
        public override void ColorChangeToSepia(string filePath)
        {
            ColorMatrix matrix = GetSepiaColorMatrix();
            ApplyColorMatrixToImage(filePath, matrix);
        }

        /// <inheritdoc />
        public override void ColorCorrection(string filePath, int contrast, int brightness, int saturation)
        {
            // Input is treated as a percentage change, so 50 gives a contrast factor of 1.5 and
            // -20 gives a brightness offset of -0.2.
            float contrastValue = (contrast / 100f) + 1; //values between 0 and 2, 1 = no change
            float brightnessValue = (brightness / 100f); //values between -1 and 1, 0 = no change
            float saturationValue = (saturation / 100f) + 1; //values between 0 and 2, 1 = no change

            // Each step whose value means "no change" is skipped. With row vectors, Multiply(A, B)
            // applies A first, so the order is contrast, then brightness, then saturation.
            ColorMatrix resultMatrix = GetIdentityColorMatrix();
            if (contrastValue != 1)
            {
                resultMatrix = Multiply(resultMatrix, GetContrastMatrix(contrastValue));
            }
            if (brightnessValue != 0)
            {
                resultMatrix = Multiply(resultMatrix, GetBrightnessMatrix(brightnessValue));
            }
            if (saturationValue != 1)
            {
                resultMatrix = Multiply(resultMatrix, GetSaturationMatrix(saturationValue));
            }

            ApplyColorMatrixToImage(filePath, resultMatrix);
        }

        /// <inheritdoc />
        public override void Copy(string sourceFilePath, string destinationFilePath)
        {
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                try
                {
                    // The source is decoded first, so an unreadable source throws before anything
                    // is written to the destination.
                    using (XImage originalAsset = GetImage(sourceFilePath))
                    {
                        DrawOptions dOptions = GetDrawOptions();
                        image.DrawImage(originalAsset, dOptions);
                    }
                }
                catch (Exception ex)
                {

                    throw new Exception("Not a valid image: " + sourceFilePath, ex);
                }

                
                // An existing destination is overwritten. The decoded pixels are then stored as
                // the destination's .png working copy.
                File.Copy(sourceFilePath, destinationFilePath, true);
                SaveRawFile(image, destinationFilePath);
            }
        }

        /// <inheritdoc />
        public override void Crop(string filePath, int left, int top, int right, int bottom)
        {
            ImageGlueLicense.Initialize();

            var selection = new XRect
            {
                Left = left,
                Top = top,
                Right = right,
                Bottom = bottom
            };

            using (Canvas image = new Canvas())
            {
                using (XImage originalAsset = GetRawImage(filePath))
                {
                    // The canvas is sized to the selection only. Drawing at the negated top-left
                    // shifts the selection to the origin: with left 10, top 20, right 110 and
                    // bottom 70, the canvas is 100x50 and the image is drawn at (-10, -20).
                    image.Height = selection.Height;
                    image.Width = selection.Width;
                    image.Select(new SelectOptions(SelectOptions.SelectionType.None));

                    DrawOptions dOptions = GetDrawOptions();
                    dOptions.Selection = selection;
                    XPoint point = new XPoint(-1 * selection.Left, -1 * selection.Top);
                    image.DrawImage(originalAsset, point, dOptions);
                }

                SaveImage(image, filePath);
            }
        }

        /// <inheritdoc />
        public override void FlipHorizontal(string filePath)
        {
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                using (XImage originalAsset = GetRawImage(filePath))
                {
                    DrawOptions dOptions = GetDrawOptions();
                    // Mirroring about x = 0 moves the pixels to negative x, and the translate by
                    // the width brings them back. For a width of 200, x becomes 200 - x.
                    dOptions.Transform.Magnify(-1.0, 1.0, 0.0, 0.0);
                    dOptions.Transform.Translate(originalAsset.Width, 0.0);
                    image.DrawImage(originalAsset, dOptions);
                }

                SaveImage(image, filePath);
            }
        }

        /// <inheritdoc />
        public override void FlipVertical(string filePath)
        {
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                using (XImage originalAsset = GetRawImage(filePath))
                {
                    DrawOptions dOptions = GetDrawOptions();
                    // Mirroring about y = 0 moves the pixels to negative y, and the translate by
                    // the height brings them back.
                    dOptions.Transform.Magnify(1.0, -1.0, 0.0, 0.0);
                    dOptions.Transform.Translate(0.0, originalAsset.Height);
                    image.DrawImage(originalAsset, dOptions);
                }

                SaveImage(image, filePath);
            }
        }

        /// <inheritdoc />
        public override void Reset(string filePath)
        {
            // Redrawing from the working copy and saving writes the lossless pixels back over the
            // edited file.
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                // Draw original onto canvas.
                using (XImage originalAsset = GetRawImage(filePath))
                {
                    DrawOptions dOptions = GetDrawOptions();
                    image.DrawImage(originalAsset, dOptions);
                }

                SaveImage(image, filePath);
            }
        }

        /// <inheritdoc />
        public override void Resize(string filePath, int width, int height, bool maintainAspectRatio)
        {
            // A width or height of zero or less makes the call do nothing, and no file is touched.
            if (width > 0 && height > 0)
            {
                ImageGlueLicense.Initialize();

                using (Canvas image = new Canvas())
                {
                    // Draw original onto canvas.
                    DrawOptions dOptions = GetDrawOptions();
                    using (XImage originalAsset = GetRawImage(filePath))
                    {
                        image.DrawImage(originalAsset, dOptions);
                    }

                    using (Canvas resizedImage = new Canvas())
                    {
                        if (maintainAspectRatio)
                        {
                            // Correct the dimensions to retain aspect ratio.
                            double originalWidth = Convert.ToDouble(image.Width);
                            double originalHeight = Convert.ToDouble(image.Height);
                            // The smaller scale factor keeps the result inside the requested box.
                            // For 800x600 into 400x400 the ratio is min(0.5, 0.667) = 0.5, which
                            // gives 400x300. Convert.ToInt32 rounds halves to the nearest even
                            // number.
                            double ratioResize = Convert.ToDouble(Math.Min(width / originalWidth, height / originalHeight));

                            width = Convert.ToInt32(originalWidth * ratioResize);
                            height = Convert.ToInt32(originalHeight * ratioResize);
                        }

                        resizedImage.Width = width;
                        resizedImage.Height = height;

                        // Clearing the selection lets the draw cover the whole new canvas.
                        resizedImage.Select(new SelectOptions(SelectOptions.SelectionType.None));
                        resizedImage.DrawCanvas(image, width, height, dOptions);

                        SaveImage(resizedImage, filePath);
                    }
                }
            }
        }

        /// <inheritdoc />
        public override void Rotate180(string filePath)
        {
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                using (XImage originalAsset = GetRawImage(filePath))
                {
                    DrawOptions dOptions = GetDrawOptions();
                    // Rotating about the origin puts the image in negative x and y, and the
                    // translate by the width and height moves it back on canvas.
                    dOptions.Transform.Rotate(180);
                    dOptions.Transform.Translate(originalAsset.Width, originalAsset.Height);
                    image.DrawImage(originalAsset, dOptions);
                }

                SaveImage(image, filePath);
            }
        }

        /// <inheritdoc />
        public override void Rotate90(string filePath)
        {
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                using (XImage originalAsset = GetRawImage(filePath))
                {
                    DrawOptions dOptions = GetDrawOptions();
                    // A 90 degree turn about the origin puts the image in negative x, and the
                    // translate by the original height moves it back.
                    dOptions.Transform.Rotate(90);
                    dOptions.Transform.Translate(originalAsset.Height, 0);
                    image.DrawImage(originalAsset, dOptions);
                }

                SaveImage(image, filePath);
            }
        }

        /// <inheritdoc />
        public override void Rotate90Counterclockwise(string filePath)
        {
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                using (XImage originalAsset = GetRawImage(filePath))
                {
                    DrawOptions dOptions = GetDrawOptions();
                    // A -90 degree turn about the origin puts the image in negative y, and the
                    // translate by the original width moves it back.
                    dOptions.Transform.Rotate(-90);
                    dOptions.Transform.Translate(0, originalAsset.Width);
                    image.DrawImage(originalAsset, dOptions);
                }

                SaveImage(image, filePath);
            }
        }

        /// <inheritdoc />
        public override void Save(string sourceFilePath, string destinationFilePath)
        {
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                using (XImage originalAsset = GetRawImage(sourceFilePath))
                {
                    DrawOptions dOptions = GetDrawOptions();
                    image.DrawImage(originalAsset, dOptions);
                }

                // Passing false means the destination never gets a .png working copy here.
                SaveImage(image, destinationFilePath, false);
            }
        }

        /// <summary>
        /// Gets an image from the specified file.
        /// </summary>
        /// <param name="filePath">The file to get the image from.</param>
        /// <returns>An <see cref="XImage"/> representing the specified file.</returns>
        private static XImage GetImage(string filePath)
        {
            XImage image = null;

            // WebP files are decoded through the separate WebP decoder into a Bitmap. All other
            // files are loaded by ImageGlue directly.
            if (string.Equals(Path.GetExtension(filePath), ".webp", StringComparison.OrdinalIgnoreCase))
            {
                using (Bitmap bitmap = Norrovia.WebP.Decoder.Decode(File.ReadAllBytes(filePath)))
                {
                    image = XImage.FromBitmap(bitmap);
                }
            }
            else
            {
                image = XImage.FromFile(filePath);
            }

            return image;
        }

        /// <summary>
        /// Applies a color matrix to the image.
        /// </summary>
        /// <param name="filePath">The file path to the image to manipulate.</param>
        /// <param name="matrix">The color matrix to apply.</param>
        private void ApplyColorMatrixToImage(string filePath, ColorMatrix matrix)
        {
            ImageGlueLicense.Initialize();

            using (Canvas image = new Canvas())
            {
                DrawOptions dOptions = GetDrawOptions();
                using (XImage originalAsset = GetRawImage(filePath))
                {
                    image.DrawImage(originalAsset, dOptions);
                }

                // The matrix is applied through GDI+ by redrawing the bitmap onto itself. The
                // result then goes back through a canvas so the normal save path handles format
                // and working copy.
                using (Bitmap bmp = image.ToBitmap())
                {
                    using (ImageAttributes attributes = new ImageAttributes())
                    {
                        attributes.SetColorMatrix(matrix);

                        Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
                        using (Graphics graphics = Graphics.FromImage(bmp))
                        {
                            graphics.DrawImage(bmp, rect, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, attributes);
                        }
                    }

                    using (Canvas finalImage = new Canvas())
                    {
                        using (XImage finalAsset = XImage.FromBitmap(bmp))
                        {
                            finalImage.DrawImage(finalAsset, dOptions);
                        }

                        SaveImage(finalImage, filePath);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a color matrix to change the image brightness by a certain value.
        /// </summary>
        /// <param name="brightness">Amount of change to apply where a value of 0 is means no change.</param>
        /// <returns>A color matrix with the brightness change applied.</returns>
        private ColorMatrix GetBrightnessMatrix(float brightness)
        {
            return new ColorMatrix(new[] {
                new[] { 1.0f, 0.0f, 0.0f, 0.0f, 0.0f },
                new[] { 0.0f, 1.0f, 0.0f, 0.0f, 0.0f },
                new[] { 0.0f, 0.0f, 1.0f, 0.0f, 0.0f },
                new[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f },
                new[] { brightness, brightness, brightness, 0.0f, 1.0f }
            });
        }

        /// <summary>
        /// Gets a color matrix to change the image contrast by a certain amount.
        /// </summary>
        /// <param name="c">Amount of change to apply where a value of 1 is means no change.</param>
        /// <returns>A color matrix with the contrast change applied.</returns>
        private ColorMatrix GetContrastMatrix(float c)
        {
            return new ColorMatrix(new[] {
                new[] { c, 0.0f, 0.0f, 0.0f, 0.0f },
                new[] { 0.0f, c, 0.0f, 0.0f, 0.0f },
                new[] { 0.0f, 0.0f, c, 0.0f, 0.0f },
                new[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f },
                new[] { 0.0001f, 0.0001f, 0.0001f, 0.0f, 1.0f }
            });
        }

        /// <summary>
        /// Gets an identity (no change) color matrix.
        /// </summary>
        /// <returns>An identity color matrix.</returns>
        private ColorMatrix GetIdentityColorMatrix()
        {
            return new ColorMatrix(new[] {
                new[] { 1.0f, 0.0f, 0.0f, 0.0f, 0.0f },
                new[] { 0.0f, 1.0f, 0.0f, 0.0f, 0.0f },
                new[] { 0.0f, 0.0f, 1.0f, 0.0f, 0.0f },
                new[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f },
                new[] { 0.0f, 0.0f, 0.0f, 0.0f, 1.0f }
            });
        }

        /// <summary>
        /// Gets the raw file path for the specified file.
        /// </summary>
        /// <param name="filePath">The file path to get the raw file path for.</param>
        /// <returns>The raw file path for the specified file.</returns>
        private String GetRawFilePath(string filePath)
        {
            // The working copy path is the full file name with .png appended, so photo.jpg becomes
            // photo.jpg.png.
            return $"{filePath}.png";
        }

        /// <summary>
        /// Gets the raw image for the specified file.
        /// </summary>
        /// <param name="filePath">The file path to get the raw image for.</param>
        /// <returns>An <see cref="XImage"/> of the raw image for the specified file.</returns>
        private XImage GetRawImage(string filePath)
        {
            string rawFilePath = GetRawFilePath(filePath);
            if (File.Exists(rawFilePath))
            {
                return GetImage(rawFilePath);
            }

            return GetImage(filePath);
        }

        /// <summary>
        /// Gets a color matrix to change the image saturation by a certain amount.
        /// </summary>
        /// <param name="s">Amount of change to apply where a value of 1 is means no change.</param>
        /// <returns>A color matrix with the saturation change applied.</returns>
        private ColorMatrix GetSaturationMatrix(float s)
        {
            //Magic constants the human eye can sense RGB levels differently
            float SaturationComplement = 1.0f - s;
            // These luminance weights sum to 1.0, so a grey pixel stays unchanged. A value of s =
            // 0 gives full grayscale and s = 1 gives the identity.
            float SaturationComplementR = 0.3086f * SaturationComplement;
            float SaturationComplementG = 0.6094f * SaturationComplement;
            float SaturationComplementB = 0.0820f * SaturationComplement;

            return new ColorMatrix(new float[][]
                  {
                    new float[] {SaturationComplementR + s,  SaturationComplementR,  SaturationComplementR,  0.0f, 0.0f},
                    new float[] {SaturationComplementG,  SaturationComplementG + s,  SaturationComplementG,  0.0f, 0.0f},
                    new float[] {SaturationComplementB,  SaturationComplementB,  SaturationComplementB + s,  0.0f, 0.0f},
                    new float[] {0.0f,  0.0f,  0.0f,  1.0f, 0.0f},
                    new float[] {0.0f,  0.0f,  0.0f,  0.0f, 1.0f}
                  });
        }

        /// <summary>
        /// Gets a color matrix to apply a sepia tone change to an image.
        /// </summary>
        /// <returns>A color matrix to apply a sepia tone.</returns>
        private ColorMatrix GetSepiaColorMatrix()
        {
            // Rows are input channels and columns are output channels, so output red = 0.393r +
            // 0.769g + 0.189b. Sums above 1 are clamped.
            return new ColorMatrix(new[] {
                new[] { 0.393f, 0.349f, 0.272f, 0.0f, 0.0f },
                new[] { 0.769f, 0.686f, 0.534f,  0f, 0.0f },
                new[] { 0.189f, 0.168f, 0.131f, 0.0f, 0.0f },
                new[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f },
                new[] { 0.0f, 0.0f, 0.0f, 0.0f, 1.0f }
            });
        }

        /// <summary>
        /// Multiples two matricies together combinging their representative color changes.
        /// </summary>
        /// <param name="matrix1">The first matrix to multiply.</param>
        /// <param name="matrix2">The second matrix to multiply.</param>
        /// <returns>A color matrix containtin the combined color change.</returns>
        private ColorMatrix Multiply(ColorMatrix matrix1, ColorMatrix matrix2)
        {
            ColorMatrix result = new ColorMatrix();
            // This is a plain 5x5 matrix product. The result applies matrix1's change and then
            // matrix2's.
            for (int y = 0; y <= 4; y++)
            {
                for (int x = 0; x <= 4; x++)
                {
                    float sum = 0;
                    for (int i = 0; i <= 4; i++)
                    {
                        sum = sum + (matrix1[y, i] * matrix2[i, x]);
                    }
                    result[y, x] = sum;
                }
            }
            return result;
        }

        /// <summary>
        /// Saves the image to the output folder.
        /// </summary>
        /// <param name="image">The image to save.</param>
        /// <param name="filePath">The file path to save to.</param>
        private void SaveImage(Canvas image, string filePath)
        {
            // A working copy is written only when image preview is off.
            SaveImage(image, filePath, !this.Settings.ImagePreview);
        }

        /// <summary>
        /// Saves the image to the output folder.
        /// </summary>
        /// <param name="image">The image to save.</param>
        /// <param name="filePath">The file path to save to.</param>
        /// <param name="saveRawFile">True if the raw file should also be saved, false if not.</param>
        private void SaveImage(Canvas image, string filePath, bool saveRawFile)
        {
            ImageType imageType = this.Settings.ImageType;
            // When the settings give no type, the type is taken from the file. If it is still
            // unknown, the image is saved with the file's own type.
            if (imageType == ImageType.Unknown)
            {
                imageType = GetImageTypeFromFile(filePath);
            }

            switch (imageType)
            {
                case ImageType.Unknown:
                    SaveImageAuto(image, filePath);
                    break;
                case ImageType.Bitmap:
                    SaveImageBmp(image, filePath);
                    break;
                case ImageType.Jpg:
                    SaveImageJpg(image, filePath);
                    break;
                case ImageType.Gif:
                    SaveImageGif(image, filePath);
                    break;
                case ImageType.Png:
                    SaveImagePng(image, filePath);
                    break;
                case ImageType.WebP:
                    SaveImageWebP(image, filePath);
                    break;
                default:
                    throw new InvalidOperationException($"Unsupported image type: {imageType}");
            }

            if (saveRawFile)
            {
                SaveRawFile(image, filePath);
            }
        }

        /// <summary>
        /// Saves the image with the auto save setting (maintains original file type).
        /// </summary>
        /// <param name="image">The image to save.</param>
        /// <param name="filePath">The file path to save the image as.</param>
        private void SaveImageAuto(Canvas image, string filePath)
        {
            // Saving uses a fixed quality of 75 here.
            XExport options = new XExport { Quality = 75 };
            image.SaveAs(filePath, options);
        }

        /// <summary>
        /// Saves a BMP image.
        /// </summary>
        /// <param name="image">The image to save.</param>
        /// <param name="filePath">The file path to save the image as.</param>
        private void SaveImageBmp(Canvas image, string filePath)
        {
            Byte[] codedImgModified = image.GetAs("img.bmp");
            System.IO.File.WriteAllBytes(filePath, codedImgModified);
        }

        /// <summary>
        /// Saves a GIF image.
        /// </summary>
        /// <param name="image">The image to save.</param>
        /// <param name="filePath">The file path to save the image as.</param>
        private void SaveImageGif(Canvas image, string filePath)
        {
            int numberOfColors = this.Settings.ImageColors;
            // Zero or fewer colours leaves the palette as drawn.
            if (numberOfColors > 0)
            {
                XPalette palette = new XPalette(XPalette.PaletteDefinition.UserDefined);
                image.ReduceColors(palette, numberOfColors, true);
            }

            Byte[] codedImgModified = image.GetAs("img.gif");
            System.IO.File.WriteAllBytes(filePath, codedImgModified);
        }

        /// <summary>
        /// Saves a JPG image.
        /// </summary>
        /// <param name="image">The image to save.</param>
        /// <param name="filePath">The file path to save the image as.</param>
        private void SaveImageJpg(Canvas image, string filePath)
        {
            // A quality of zero or less falls back to 75.
            double quality = (this.Settings.ImageQuality > 0) ? this.Settings.ImageQuality : 75.0;
            XExport options = new XExport { Quality = quality };
            Byte[] codedImgModified = image.GetAs("img.jpg", options);
            System.IO.File.WriteAllBytes(filePath, codedImgModified);
        }

        /// <summary>
        /// Saves a PNG image.
        /// </summary>
        /// <param name="image">The image to save.</param>
        /// <param name="filePath">The file path to save the image as.</param>
        private void SaveImagePng(Canvas image, string filePath)
        {
            XExport options = new XExport { UseAlpha = true };

            int bitDepth = this.Settings.ImageBitDepth;
            // A bit depth of zero or less leaves the library's default depth.
            if (bitDepth > 0)
            {
                options.Depth = bitDepth;
            }

            try
            {
                Byte[] codedImgModified = image.GetAs("img.png", options);
                System.IO.File.WriteAllBytes(filePath, codedImgModified);
            }
            catch (System.AccessViolationException ex)
            {
                // This exception is wrapped so the caller gets a message about likely bad input
                // files.
                throw new Exception("An AccessViolationException occurred while processing the file. There are two known problems which may cause this exception - grayscale jpg and image file with wrong extension (e.g. jpg file with bmp extension). It is strongly recommended to remove such files from the server and fix them before using.", ex);
            }
        }

        /// <summary>
        /// Saves a WebP image.
        /// </summary>
        /// <param name="image">The image to save.</param>
        /// <param name="filePath">The file path to save the image as.</param>
        private void SaveImageWebP(Canvas image, string filePath)
        {
            // When no quality is set, -1 is passed to the encoder.
            var quality = this.Settings.ImageQuality > 0 ? this.Settings.ImageQuality : -1;

            XExport options = new XExport { UseAlpha = true };
            // Going through PNG keeps the alpha channel when the pixels are handed to the Bitmap
            // for WebP encoding.
            Byte[] codedImgModified = image.GetAs("img.png", options);

            System.IO.MemoryStream stream = null;
            try
            {
                stream = new System.IO.MemoryStream(codedImgModified);
                using (Bitmap bitmap = new Bitmap(stream))
                {
                    // A Bitmap needs its stream for as long as it lives, so the stream is dropped
                    // here. The finally block then disposes it only if the Bitmap constructor
                    // threw.
                    stream = null;
                    byte[] webPBytes = Norrovia.WebP.Encoder.Encode(bitmap, quality);
                    System.IO.File.WriteAllBytes(filePath, webPBytes);
                }
            }
            finally
            {
                stream?.Dispose();
            }
        }

        /// <summary>
        /// Saves the raw file (under the same file name) to an
        /// alternate location so it can be (optionally) picked
        /// back up again if more changes need to be made.
        /// </summary>
        /// <param name="image">The image to save.</param>
        /// <param name="filePath">The file path of the file to save.</param>
        private void SaveRawFile(Canvas image, string filePath)
        {
            SaveImagePng(image, GetRawFilePath(filePath));
        }

        /// <summary>
        /// Gets a <see cref="DrawOptions"/> instance with a default value for use in manipulating images.
        /// </summary>
        /// <returns>A <see cref="DrawOptions"/> with default values.</returns>
        private static DrawOptions GetDrawOptions()
        {
            // Transparency is enabled so alpha survives every draw.
            return new DrawOptions()
            {
                Transparency = true
            };
        }
    }
}
