/*
 * Abstract base tag; each subclass reports its kind through TagType.
 */
namespace WebAlvetor.FlashEngine {
	// --------------------------------------------------------------
	abstract class SwfTag {
		public abstract SwfTagType TagType {
			get;
		}
	}
}
