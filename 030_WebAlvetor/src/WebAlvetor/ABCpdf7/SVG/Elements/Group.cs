/*
 * Reads a "g" element and its children, then draws the children inside a saved graphics state with
 * the group's transform applied.
 */
using WebAlvetor.ABCpdf7.SVG.Elements.Attributes;

namespace WebAlvetor.ABCpdf7.SVG.Elements {
	internal class Group: Container {
		public Group(object parent): base(parent) {
			Read();
		}

		public override void Read() {
			// The attribute level pushed here is released only after the children are parsed, so
			// it brackets the whole child parse.
			mDoc.Attributes.ReadLevel(mReader);
			base.Read();
			mDoc.ParseContent("g", this, mElements);
			mDoc.Attributes.ReleaseLevel();
		}
		public override void ToPDF(PDFContent content, SVGParams p) {
			// Saving before the transform and restoring after the children keeps the matrix from
			// applying to whatever is drawn next.
			content.SaveState();
			if (mMatrix != null) {
				content.Transform(mMatrix);
			}

			for (int i = 0; i < mElements.Count; i++) {
				SVGElement element = mElements[i] as SVGElement;
				element.ToPDF(content, p);
			}
			content.RestoreState();
		}
	}
}
