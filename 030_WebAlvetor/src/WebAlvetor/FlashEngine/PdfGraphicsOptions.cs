/*
 * Holds a single readonly flag, AddsProcSet, fixed at construction.
 */
#pragma warning disable 1591

namespace WebAlvetor.FlashEngine {
	internal sealed class PdfGraphicsOptions {
		public readonly bool AddsProcSet;
		public PdfGraphicsOptions(bool addsProcSet) {
			AddsProcSet=addsProcSet;
		}
	}

}
