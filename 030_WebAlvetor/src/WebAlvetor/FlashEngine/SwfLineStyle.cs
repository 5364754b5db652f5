/*
 * Base line style whose ushort width is exposed as a float; as a morph line style it returns
 * itself at any ratio.
 */
namespace WebAlvetor.FlashEngine {
	internal abstract class SwfLineStyle : ISwfLineStyle, ISwfMorphLineStyle {
		public ushort Width;
		float ISwfLineStyle.Width { get { return Width; } }
		public abstract bool IsStroke { get; }

		ISwfLineStyle ISwfMorphLineStyle.ToLineStyle(ushort ratio) { return this; }
	}
}
