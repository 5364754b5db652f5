/*
 * Base for PDF data values, each of which converts itself to an Atom.
 */
namespace WebAlvetor.FlashEngine {
	internal abstract class PdfData : PdfContent {
		protected PdfData() {}
		public abstract Atom ToAtom();
	}
}
