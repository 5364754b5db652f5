/*
 * Remove-object tag variant that, besides the inherited depth, keeps a reference to a visual
 * character.
 */
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfRemoveObjectTag:SwfRemoveObjectBaseTag {
		public SwfVisualTag Character;
		public SwfRemoveObjectTag() {
		}
		public override SwfTagType TagType {
			get {
				return SwfTagType.RemoveObject;
			}
		}
	}
}
