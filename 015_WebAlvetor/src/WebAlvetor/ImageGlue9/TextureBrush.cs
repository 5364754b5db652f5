using System.Diagnostics;

namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// Brush used to fill the interior of images.
	/// </summary>
	public sealed class TextureBrush : Brush {
		/// <summary>
		/// Internal use only.
		/// </summary>
		internal TextureBrush() : base(new FactoryHolder()) {
			// The factories read Image each time they run, so a later change to Image takes effect
			// without rebuilding them. With no image, both return null.
			_brush.EntryFactory = delegate {
				if (Image == null) {
					return null;
				}
				return Image.GetXImage();
			};
			_brush.ContextFactory = delegate {
				if (Image == null) {
					return null;
				}
				return Image.GetUniqueID();
			};
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TextureBrush"/> class.
		/// </summary>
		/// <param name="image">The image used for the interior.</param>
		public TextureBrush(Image image) : this() {
			Image = image;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal FactoryHolder _brush => _root as FactoryHolder;

		/// <summary>
		/// The image used for the interior.
		/// </summary>
		public Image Image { get; set; }

		/// <summary>
		/// Clones this brush.
		/// </summary>
		/// <returns>A clone.</returns>
		public override Brush Clone() {
			return new TextureBrush(Image);
		}
	}
}
