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
