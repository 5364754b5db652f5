using System;

// The drawing step both ComputeViewport overloads take after the canvas and settings.
sealed partial class ImageLoader2
{
  internal BoundingBox ComputeViewport()
  {
    if (this.GetCanvas() == null)
      throw WebAlvetor.ImageGlue6.IGException.Create(StringDecoder.ResolveString(1990425590));
    if (this.image == null)
      throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42396581));
    if (this.GetSettings() == null)
      this.SetSettings(new ImageRenderOptions());
    // A collapsing transform draws nothing and returns an empty box before any setting is applied.
    if (this.GetSettings().GetMargins().CollapsesArea())
      return new BoundingBox();
    this.ApplySettings();
    BoundingBox selection = new BoundingBox(this.GetSettings().GetTargetSize());
    if (selection.GetWidth() == 0.0 || selection.GetHeight() == 0.0)
      selection = this.GetViewport();

    BoundingBox scaled = DescriptionBuilder.TransformScope.AdjustBounds(this.image, this.GetViewport());
    double imageWidth = scaled.GetRight();
    double imageHeight = scaled.GetBottom();
    // Non-square pixels: the width is rescaled by the vertical over the horizontal resolution.
    if (this.GetDpiX() != this.GetDpiY())
    {
      double dpiY = this.GetDpiY();
      double dpiX = this.GetDpiX();
      imageWidth = imageWidth * dpiY / dpiX;
      scaled.SetWidth(scaled.GetWidth() * dpiY / dpiX);
    }
    BoundingBox imageRect = this.GetSettings().ComputeBoundsFromPoint(new Vector2(imageWidth, imageHeight));
    bool resized;
    Vector2 size = this.MeasurePage(imageRect.GetRight(), imageRect.GetBottom(), out resized);
    int max = AppEnvironment.GetConfiguration().GetConfigSection().GetMaxSize();
    if (size.GetX() > max || size.GetY() > max)
      throw WebAlvetor.ImageGlue6.IGException.Create($"{ManifestStrings.ResolveString(-42336866)}{size.GetX()}{ManifestStrings.ResolveString(-42041456)}{size.GetY()}{ManifestStrings.ResolveString(-42336824)}{max}{ManifestStrings.ResolveString(-42041456)}{max}");
    BoundingBox docRect = this.GetSettings().ComputeFittedBounds(scaled, new BoundingBox(size.GetX(), size.GetY()), this.GetSettings().GetFitType());
    // A resized canvas is integral, so the placement is rounded outward to match it.
    if (resized)
      docRect.Reset();
    this.ApplySelection(selection);
    this.MapSubRect(selection, ref docRect);
    this.GetSettings().ApplyToCanvas(this.GetCanvas(), docRect);
    using (new DescriptionBuilder.TransformScope(this.image, this.GetCanvas().Doc, imageRect))
    {
      int imageId = this.GetCanvas().Doc.AddImageObject(this.image, this.GetSettings().GetHasAlpha());
      // Nothing added is an error except for Xps, XpsAny and SwfVector content.
      if (imageId <= 0)
      {
        if (this.moduleType != ImageLoader2.ModuleType.Xps && this.moduleType != ImageLoader2.ModuleType.XpsAny && this.moduleType != ImageLoader2.ModuleType.SwfVector)
          throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(StringDecoder.ResolveString(1990424202), this.image.filePath ?? ManifestStrings.ResolveString(-42050199)));
      }
      else if (this.GetSettings().GetInterpolation().HasValue)
      {
        PixMap pixMap = this.GetCanvas().Doc.IndirectObjectStore[imageId] is ImageLayer layer ? layer.PixMap : this.GetCanvas().Doc.IndirectObjectStore[imageId] as PixMap;
        // Only unmasked pixel maps are resampled to the drawn size.
        if (pixMap != null && pixMap.ImageMask == null)
        {
          XRect2 rect = this.GetCanvas().Doc.DrawRectangle;
          double[] matrix = this.GetCanvas().Doc.Transform.Values;
          int pixelWidth = GeneralUtilities.RoundToInt(rect.Width * Math.Sqrt(matrix[0] * matrix[0] + matrix[1] * matrix[1]));
          int pixelHeight = GeneralUtilities.RoundToInt(rect.Height * Math.Sqrt(matrix[2] * matrix[2] + matrix[3] * matrix[3]));
          if (pixelWidth != pixMap.Width || pixelHeight != pixMap.Height)
            pixMap.Resample(pixelWidth, pixelHeight, (InterpolationMode) this.GetSettings().GetInterpolation().Value, true);
        }
      }
    }
    return docRect;
  }

  /// <summary>
  /// A PDF selection is flipped against the page height (the original PDF size XImage falls back to), then the
  /// image selection is made relative to the viewport origin, as in XImage.ApplySelectionToImage.
  /// </summary>
  private void ApplySelection(BoundingBox selection)
  {
    if (this.moduleType == ImageLoader2.ModuleType.Pdf && this.image.Frames != null)
    {
      double pageHeight = this.image.Frames.PageSize.Height;
      this.image.Frames.DrawRectangle.SetEdges(selection.GetLeft(), pageHeight - selection.GetTop(), selection.GetRight(), pageHeight - selection.GetBottom());
    }
    BoundingBox viewport = this.GetViewport();
    if (viewport.GetLeft() != 0.0 || viewport.GetTop() != 0.0)
    {
      BoundingBox relative = new BoundingBox(selection);
      relative.Offset(0.0 - viewport.GetLeft(), 0.0 - viewport.GetTop());
      this.image.SelectionRectangle.Text = new WebAlvetor.ImageGlue7.XRect(relative).String;
    }
    else
    {
      this.image.SelectionRectangle.Text = new WebAlvetor.ImageGlue7.XRect(selection).String;
    }
  }
}
