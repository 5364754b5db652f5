/*
 * A brush whose CallbackSet root asks for image data only when called. Both factories read the
 * Image property at call time and return null when no image is set, so an Image assigned after
 * construction is what later calls see. Clone makes a new brush that refers to the same Image.
 */
namespace WebAlvetor.ImageGlue8 {
	public sealed class TextureBrush : Brush {
		internal TextureBrush() : base(new CallbackSet()) {
			_brush.FirstFactory = () => Image == null ? null : Image.GetXImage();
            _brush.SecondFactory = () => Image == null ? null : Image.GetUniqueID();
		}
		
		public TextureBrush(Image image)
            : this() {
			Image = image;
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal CallbackSet _brush => _root as CallbackSet;

        public Image Image { get; set; }

		public override Brush Clone() {
			return new TextureBrush(Image);
		}
	}
}
