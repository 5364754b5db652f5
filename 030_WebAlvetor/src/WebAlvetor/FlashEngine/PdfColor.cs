/*
 * Base for colours; Equals defaults to reference identity and subclasses may override it.
 */
namespace WebAlvetor.FlashEngine {
	using System;
	
	internal abstract class PdfColor {
		protected PdfColor() {}
		public virtual bool Equals(PdfColor color) {
			return color == this;
		}
	}
}
