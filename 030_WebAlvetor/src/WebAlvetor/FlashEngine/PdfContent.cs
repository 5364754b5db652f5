/*
 * Empty abstract root for PDF content types, constructible only by subclasses.
 */
namespace WebAlvetor.FlashEngine {
	internal abstract class PdfContent {
		protected PdfContent() {}
	}
}
