/*
 * Data-free tag of type ShowFrame; the private constructor leaves the static Instance as the only
 * object.
 */
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfShowFrameTag : SwfTag {
		public static readonly SwfShowFrameTag Instance = new SwfShowFrameTag();

		private SwfShowFrameTag() {
		}

		public override SwfTagType TagType {
			get {
				return SwfTagType.ShowFrame;
			}
		}
	}
}
