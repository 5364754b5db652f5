// Restored for the build: XExport.SetPDFBox, called by SaveFileOrStreamAsVectorOutput and PrepareForRendering
// and missing here; ported from the same method of the twin 015 ImageGlue7/XExport.cs (its callers are the same
// statements) with this copy's names for the same places: the media box is Document2.PageSize and the crop box
// VisiblePageSize (the twin statement `doc.VisiblePageSize.Top != 792` / 015 `objDoc.CropBox.Top != 792`), the
// document's box text XRect2.Text, the box names compared with GeneralUtilities.EqualsIgnoreCase (015's MiscUtil).
// The page the boxes go to is the current page; when there is none, a new page (this copy's own rule for that case:
// Canvas.ClearDoc `CurrentPage = AddPage()`, Document2.PlaceXObject); 015 writes
// `PageCountActual == 0 ? GetPageCount() : PageCountActual`, whose fallback is no member of this copy.
using System;

namespace WebAlvetor.ImageGlue7 {
	public sealed partial class XExport {
		private void SetPDFBox(Document2 inDoc, string inBoxType, XRect inBox, double inScale) {
			int page = (inDoc.CurrentPage == 0) ? inDoc.AddPage() : inDoc.CurrentPage;
			if (inBox != null) {
				// Each edge is multiplied by the scale and written invariantly as "[ left top right bottom ]".
				string size = string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "[ {0} {1} {2} {3} ]", inBox.Left * inScale, inBox.Top * inScale, inBox.Right * inScale, inBox.Bottom * inScale);
				// Only the media and crop boxes are also kept on the document; every box goes to the page.
				if (GeneralUtilities.EqualsIgnoreCase(inBoxType, "MediaBox")) {
					inDoc.PageSize.Text = size;
				} else if (GeneralUtilities.EqualsIgnoreCase(inBoxType, "CropBox")) {
					inDoc.VisiblePageSize.Text = size;
				}
				inDoc.SetInfo(page, string.Format("{0}", inBoxType), size);
			} else {
				inDoc.SetInfo(page, string.Format("Remove{0}", inBoxType), string.Empty);
			}
		}
	}
}
