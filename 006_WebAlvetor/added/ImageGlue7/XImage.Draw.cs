using System;

namespace WebAlvetor.ImageGlue7
{
    public sealed partial class XImage
    {
        internal BoundingBox Draw(Canvas inCanvas, DrawOptions inOptions)
        {
            if (inCanvas == null)
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(StringDecoder.ResolveString(1990425590));
            if (mImage == null)
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42396581));
            if (inOptions == null)
                inOptions = new DrawOptions();
            // A zero transform draws nothing and returns an empty box before any image option is
            // applied.
            if (inOptions.Transform.IsZero)
                return new BoundingBox();
            BoundingBox lSelection = SetImageOptions(inOptions);

            double lImageWidth, lImageHeight;
            BoundingBox lScaledBox = ScaledBoundingBox(inOptions, out lImageWidth, out lImageHeight);
            BoundingBox lImageRect = inOptions.GetRect(new Vector2(lImageWidth, lImageHeight));
            bool lResized;
            Vector2 lSize = GetCanvasSize(inOptions, inCanvas, lImageRect.GetRight(), lImageRect.GetBottom(), out lResized);
            int lMax = XSettings.Config.MaxSize;
            // The size checked is the canvas after any resize, so a canvas that was already large
            // can fail here even for a small image.
            if (lSize.GetX() > lMax || lSize.GetY() > lMax)
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create($"{ManifestStrings.ResolveString(-42336866)}{lSize.GetX()}{ManifestStrings.ResolveString(-42041456)}{lSize.GetY()}{ManifestStrings.ResolveString(-42336824)}{lMax}{ManifestStrings.ResolveString(-42041456)}{lMax}");
            BoundingBox lDocRect = inOptions.GetRect(lScaledBox, new BoundingBox(lSize.GetX(), lSize.GetY()), inOptions.ImageFit);
            // A resized canvas is integral, so the placement is rounded outward to match it.
            if (lResized)
                lDocRect.Reset();
            // The selection is pushed into the image before the document rectangle is remapped
            // from the same selection.
            ApplySelectionToImage(lSelection);
            MapSelectionToDocument(lSelection, ref lDocRect);
            inOptions.SetDocRect(inCanvas, lDocRect);
            using (new DescriptionBuilder.TransformScope(RealImage, inCanvas.Doc, lImageRect))
            {
                int lImageId = inCanvas.Doc.AddImageObject(RealImage, inOptions.Transparency);
                // Nothing added is an error except for Xps, XpsAny and SwfVector content.
                if (lImageId <= 0)
                {
                    if (Format != XImageLoadOptions.ModuleType.Xps && Format != XImageLoadOptions.ModuleType.XpsAny && Format != XImageLoadOptions.ModuleType.SwfVector)
                        throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format(StringDecoder.ResolveString(1990424202), mImage.filePath ?? ManifestStrings.ResolveString(-42050199)));
                }
                else
                {
                    if (inOptions.Interpolation.HasValue)
                    {
                        PixMap lPixMap = inCanvas.Doc.IndirectObjectStore[lImageId] is ImageLayer lLayer ? lLayer.PixMap : inCanvas.Doc.IndirectObjectStore[lImageId] as PixMap;
                        // Only unmasked pixel maps are resampled to the drawn size.
                        if (lPixMap != null && lPixMap.ImageMask == null)
                        {
                            XRect2 lRect = inCanvas.Doc.DrawRectangle;
                            double[] lMatrix = inCanvas.Doc.Matrix.Values;
                            // The drawn pixel size is the rect scaled by the length of each
                            // transform axis.
                            double lWidth = lRect.Width * Math.Sqrt(lMatrix[0] * lMatrix[0] + lMatrix[1] * lMatrix[1]);
                            double lHeight = lRect.Height * Math.Sqrt(lMatrix[2] * lMatrix[2] + lMatrix[3] * lMatrix[3]);
                            int lPixelWidth = GeneralUtilities.RoundToInt(lWidth);
                            int lPixelHeight = GeneralUtilities.RoundToInt(lHeight);
                            if (lPixelWidth != lPixMap.Width || lPixelHeight != lPixMap.Height)
                                lPixMap.Resample(lPixelWidth, lPixelHeight, (InterpolationMode)inOptions.Interpolation.Value, true);
                        }
                    }
                    // A clipping path is attached only when the added object is an ImageLayer.
                    if (inOptions.UseClippingPath)
                    {
                        string lClip = mImage.GetClippingPath();
                        if (!string.IsNullOrWhiteSpace(lClip))
                        {
                            ImageLayer lClipped = inCanvas.Doc.IndirectObjectStore[lImageId] as ImageLayer;
                            if (lClipped != null)
                                lClipped.ClippingPath = lClip;
                        }
                    }
                }
            }
            return lDocRect;
        }

        /// <summary>
        /// PDF coordinates grow upward, so the selection's top and bottom are flipped against the
        /// original page height; the image selection is then made relative to the bounding box
        /// origin.
        /// </summary>
        private void ApplySelectionToImage(BoundingBox selection)
        {
            if (mFormat == XImageLoadOptions.ModuleType.Pdf && mImage.Frames != null)
            {
                // The rect's edges are set from these four values, in this order.
                mImage.Frames.DrawRectangle.SetEdges(selection.GetLeft(), OriginalPdfSize.Y - selection.GetTop(), selection.GetRight(), OriginalPdfSize.Y - selection.GetBottom());
            }
            if (BoundingBox.Left != 0 || BoundingBox.Top != 0)
            {
                BoundingBox lSelection = new BoundingBox(selection);
                lSelection.Offset(0 - BoundingBox.Left, 0 - BoundingBox.Top);
                mImage.SelectionRectangle.Text = new XRect(lSelection).String;
            }
            else
            {
                mImage.SelectionRectangle.Text = new XRect(selection).String;
            }
        }
    }
}
