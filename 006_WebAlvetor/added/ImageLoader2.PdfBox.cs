// The page box UpdatePdfPageSize stores as the target size.
sealed partial class ImageLoader2
{
  internal BoundingBox GetPageBox(ImageRenderOptions.PdfBoxType box)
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
