// Restored for the build: ImageLoader2.kps(PdfBoxType), the page box UpdatePdfPageSize stores as the target size
// (`SetTargetSize(kps(GetSettings().GetPdfBox()))`); missing here. It is the twin of XImage.GetPDFBox (012/015
// ImageGlue7/XImage.cs; this copy's port in added/ImageGlue7/XImage.GetPDFBox.cs), with this class's names (the
// read options are `options`, the image `image`) and the box returned as the BoundingBox the setter takes:
// the current page's art/bleed/trim box, falling back to the crop box (VisiblePageSize), the media box
// (PageSize), flipped top-down against the media-box height; null for a non-PDF image.
sealed partial class ImageLoader2
{
  internal BoundingBox kps(ImageRenderOptions.PdfBoxType box)
  {
    if (this.options.Module == ImportModuleKind.Pdf && this.image.Frames != null)
    {
      Document2 document = this.image.Frames;
      PageRef page = document.IndirectObjectStore[document.CurrentPage] as PageRef;
      XRect2 pageBox = null;
      switch (box)
      {
        case ImageRenderOptions.PdfBoxType.Artbox:
          pageBox = page.ArtBox != null ? page.ArtBox : document.VisiblePageSize;
          break;
        case ImageRenderOptions.PdfBoxType.Bleedbox:
          pageBox = page.BleedBox != null ? page.BleedBox : document.VisiblePageSize;
          break;
        case ImageRenderOptions.PdfBoxType.Cropbox:
          pageBox = document.VisiblePageSize;
          break;
        case ImageRenderOptions.PdfBoxType.Mediabox:
          pageBox = document.PageSize;
          break;
        case ImageRenderOptions.PdfBoxType.Trimbox:
          pageBox = page.TrimBox != null ? page.TrimBox : document.VisiblePageSize;
          break;
      }
      if (pageBox != null)
      {
        BoundingBox result = new BoundingBox();
        result.SetLeft(pageBox.Left);
        result.SetTop(document.PageSize.Height - pageBox.Top);
        result.SetRight(pageBox.Right);
        result.SetBottom(document.PageSize.Height - pageBox.Bottom);
        return result;
      }
    }
    return null;
  }
}
