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
