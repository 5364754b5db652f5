// Restored for the build: XImage.GetPDFBox, public in both other copies of this class (012 and 015
// ImageGlue7/XImage.cs: the same body) and missing here, though SetImageOptions calls it. Ported with this copy's
// names for the same places: the page of a PDF image is `Frames.IndirectObjectStore[Frames.CurrentPage] as PageRef`
// (this copy's SetImageAutoRotation; the copies' `Objects[PageId] as Page`), the document's media box is its
// PageSize (this copy's SetDefaultBoundingBox reads `Frames.PageSize.Width` where 012 reads
// `Document.MediaBox.Width`), its crop box VisiblePageSize (this copy's XExport tests `VisiblePageSize.Top != 792`
// where 015's tests `CropBox.Top != 792`). Art, bleed and trim boxes fall back to the crop box when the page lacks
// them; the box is flipped top-down against the media-box height. The copies build the result from an edge text;
// it is built here edge by edge, as MapSelectionToDocument builds its box.
namespace WebAlvetor.ImageGlue7
{
    public sealed partial class XImage
    {
        /// <summary>Return a PDF page box.</summary>
        [System.ComponentModel.Category("Operation"), System.ComponentModel.Description("Return a PDF page box.")]
        public XRect GetPDFBox(PdfBoxType inBox)
        {
            // A non-PDF image, or one without a document, gives null rather than a rectangle.
            if (mReadOptions.Module == ImportModuleKind.Pdf && mImage.Frames != null)
            {
                Document2 lDocument = mImage.Frames;
                PageRef lPage = lDocument.IndirectObjectStore[lDocument.CurrentPage] as PageRef;
                XRect2 lBox = null;
                switch (inBox)
                {
                    case PdfBoxType.Artbox:
                        lBox = lPage.ArtBox != null ? lPage.ArtBox : lDocument.VisiblePageSize;
                        break;
                    case PdfBoxType.Bleedbox:
                        lBox = lPage.BleedBox != null ? lPage.BleedBox : lDocument.VisiblePageSize;
                        break;
                    case PdfBoxType.Cropbox:
                        lBox = lDocument.VisiblePageSize;
                        break;
                    case PdfBoxType.Mediabox:
                        lBox = lDocument.PageSize;
                        break;
                    case PdfBoxType.Trimbox:
                        lBox = lPage.TrimBox != null ? lPage.TrimBox : lDocument.VisiblePageSize;
                        break;
                }
                if (lBox != null)
                {
                    BoundingBox lRect = new BoundingBox();
                    lRect.SetLeft(lBox.Left);
                    lRect.SetTop(lDocument.PageSize.Height - lBox.Top);
                    lRect.SetRight(lBox.Right);
                    lRect.SetBottom(lDocument.PageSize.Height - lBox.Bottom);
                    return new XRect(lRect);
                }
            }
            return null;
        }
    }
}
