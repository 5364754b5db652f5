using System;

// Restored for the build: XImage.Draw (the canvas drawing step Canvas.DrawImage/DrawCanvas/DrawPostscript call)
// and ApplySelectionToImage, missing here; the other copies of this class give both (012 and 015
// ImageGlue7/XImage.cs, between SetImageAutoRotation and MapSelectionToDocument, as here). Ported with this
// copy's names for the same places: the disposable renderer is DescriptionBuilder.TransformScope(ManagedImage,
// Document2, BoundingBox) (015 EscapeDecoder.ImageRenderer / 012 RenderTarget: saves the document transform,
// applies the image rotation, restores on dispose); the document's AddImage(image, transparency) is this copy's
// AddImageObject(image, transparency) (030 ImageGlue9 Image `_doc.AddImage(info.Source, true)` is this copy's
// ImageGlue8/9 Image `_doc.AddImageObject(f.Source, true)`); the document's Rect/Transform are Doc.Rect/Doc.Matrix
// (this copy's DrawOptions.SetDocRect), Elements = AffineTransform.Values; the added image object is an
// ImageLayer (PixMap, ClippingPath: 015's PdfImageObject with Pixels, ClippingPath), the rounding
// GeneralUtilities.RoundToInt (015 MiscUtil.RoundToInt), the outward rounding of the canvas rect
// BoundingBox.Reset (this copy's GetCanvasSize where 012 calls RoundOut and 015 Flush). Messages: "image is
// null" is -42396581 (012 throws the same text in its constructor, which this copy throws with that id); the
// source-name fallback is -42050199 (015's id 1990511687, which 015 also throws from ImageInfo's constructor,
// whose twin here throws -42050199); the two messages only 015 resolves through its table (1990425590,
// 1990424202) keep a resolver call naming 015's id; the MaxSize message (plain in 012 and 015, with different
// texts) is the MaxSize message this copy's ImageGlue8/9 CheckSize resolves for the same test.
// Not ported (open): the two rendering-intent lines around AddImage (012 logs a marker to a document logger,
// 015 writes a content operator to the current layer: the copies differ, this copy shows neither statement nor
// a current-layer accessor, and their text is hidden here); the PixMap Resize step before Resample (this
// copy's PixMap has no Resize; Resample alone reaches the same size). Judgement: the copies' PixMap.Mask is
// taken as ImageMask (the one-bit image mask; SoftMask is the other mask), the image's SourceName as the
// ManagedImage's one source-path field, filePath.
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
                            XRect2 lRect = inCanvas.Doc.Rect;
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
                // The copies set the rect's text from these four values in this order; this copy
                // hides its format strings, so they are set as the rect's edges in the same order.
                mImage.Frames.Rect.SetEdges(selection.GetLeft(), OriginalPdfSize.Y - selection.GetTop(), selection.GetRight(), OriginalPdfSize.Y - selection.GetBottom());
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
