using System.Diagnostics;

namespace WebAlvetor.ImageGlue9;

/// <summary>
/// Defines a brush that uses an image to fill the interior of a shape. Brushes are used to fill graphics shapes, such as rectangles, ellipses, pies, polygons, and paths.
/// <para>Also see <c>System.Drawing.TextureBrush</c> in the <a href="http://go.microsoft.com/fwlink/?LinkID=104096">Microsoft .NET Framework SDK</a>.</para>
/// </summary>
public sealed class TextureBrush : Brush {
	/// <summary>
	/// The factories read Image each time they run, not at construction, so an Image set later is
	/// still used. Both return null while Image is null.
	/// </summary>
	internal TextureBrush() : base(new CallbackSet()) {
		_brush.FirstFactory = () => {
			if (Image == null) return null;
			return Image.GetXImage();
		};
		_brush.SecondFactory = () => {
			if (Image == null) return null;
			return Image.GetUniqueID();
		};
	}

	/// <summary>
	/// Initializes a new instance of the TextureBrush class with the specified Image to draw.
	/// </summary>
	/// <param name="image">Image object that represents the image with which this TextureBrush object fills shapes.</param>
	public TextureBrush( Image image ) : this() { Image = image; }

	[DebuggerBrowsable( DebuggerBrowsableState.Never )] internal CallbackSet _brush => _root as CallbackSet;

	/// <summary>
	/// Gets the Image object associated with this Brush object.
	/// </summary>
	public Image Image { get; set; }

	/// <summary>
	/// Creates an exact copy of this TextureBrush.
	/// </summary>
	/// <returns>The TextureBrush that this method creates.</returns>
	public override Brush Clone() {
		return new TextureBrush(Image);
	}
}
