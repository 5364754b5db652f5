/*
 * Control tag of type SetBackgroundColor whose only data is the public Color field.
 */
using System.Drawing;

using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSetBackgroundColorTag : SwfControlTag {
		public Color Color;
		
		public SwfSetBackgroundColorTag() {
		}
		
		public override SwfTagType TagType {
			get {
				return SwfTagType.SetBackgroundColor;
			}
		}
	}
}
