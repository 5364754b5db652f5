using System;
using WebAlvetor.ImageGlue7.Engine;
namespace WebAlvetor.FlashEngine {
	// A resource proxy for a sprite.
	internal sealed class FormXObject
	{
		private SpriteObject _obj;
		/// <summary>
		/// The bounds are kept with the sprite so callers can read its extent without working it
		/// out again.
		/// </summary>
		private RectD _bounds;

		// For internal use only.
		public FormXObject(
			SpriteObject obj,
			RectD bounds
		)
		{
			_obj = obj;
			_bounds = bounds;
		}

		// Gets the object represented by this instance.
		public SpriteObject Object
		{
			get {return _obj;}
		}

		// Gets the bounding rectangle of the sprite in this proxy.
		public RectD Bounds
		{
			get {return _bounds;}
		}
	}
	#region class Image
	// A resource proxy for an image for this resource manager.
	// For use with Flash:
	// Images can contain an alpha mask (PNG) or a color key (GIF89a).
	// We represent color keys as .Alpha instances, but do not use as masks.
	internal sealed class Image
	{
		// Don't need width and height because the PixMaps that are here already have them.
		private PixMap _pixmap;
		/// <summary>
		/// Null when the image has neither an alpha mask nor a color key.
		/// </summary>
		private PixMap _mask;
		/// <summary>
		/// Public and not set by the constructor, so it stays null until some caller assigns it.
		/// </summary>
		public ExtGState MaskExtGState;

		// For internal use only.
		public Image(
			PixMap pixmap,
			PixMap mask
		)
		{
			this._pixmap = pixmap;
			this._mask = mask;
		}

		// Gets the wrapped pixmap.
		public PixMap PixMap
		{
			get {return _pixmap;}
		}

		// Gets the wrapped mask, which may be null.
		public PixMap Mask
		{
			get {return _mask;}
		}
	}
	#endregion
}
