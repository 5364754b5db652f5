/*
 * Remove-object tag variant that holds only the inherited depth.
 */
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfRemoveObject2Tag:SwfRemoveObjectBaseTag {
		public SwfRemoveObject2Tag() {
		}
		public override SwfTagType TagType {
			get {
				return SwfTagType.RemoveObject2;
			}
		}
	}
}
