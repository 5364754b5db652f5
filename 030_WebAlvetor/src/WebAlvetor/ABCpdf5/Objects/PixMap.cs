/*
 * Exposes an image stream object's pixel size, component count and color space, and lets callers
 * set a constant alpha, a chromakey or a grayscale conversion. Each member reads or writes one
 * property of the underlying indirect object, chosen by an ObjectMethod code, then keeps the
 * wrapper alive past the native call.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf5.Atoms;
using WebAlvetor.ABCpdf5.Internal;

namespace WebAlvetor.ABCpdf5.Objects {
	[Description("A bitmap based image.")]
	[Category("Component")]
	internal class PixMap : StreamObject {
		internal PixMap(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		[Category("Settings")]
		[Description("The width of the image in pixels.")]
		public int Width {
			get {
				int value = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Width, 0);
				GC.KeepAlive(this);
				return value;
			}
		}
		[Category("Settings")]
		[Description("The height of the image in pixels.")]
		public int Height {
			get {
				int value = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Height, 0);
				GC.KeepAlive(this);
				return value;
			}
		}
		[Category("Settings")]
		[Description("The number of color components for each pixel.")]
		public int Components {
			get {
				int value = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Components, 0);
				GC.KeepAlive(this);
				return value;
			}
		}
		[Category("Settings")]
		[Description("The ColorSpace for this image.")]
		public ColorSpace ColorSpace {
			get {
				// Without an object soup the color space ID cannot be resolved, so null is
				// returned.
				if (mObjects == null)
					return null;
				int value = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.ColorSpace, 0);
				GC.KeepAlive(this);
				// The ID is looked up in the soup; an entry that is not a ColorSpace yields null
				// through the as cast.
				return mObjects[value] as ColorSpace;
			}
		}
		[Category("Settings")]
		[Description("Sets a constant alpha value (0-255) for this image.")]
		public void SetAlpha(double alpha) {
			// Convert.ToInt32 rounds to nearest with ties to even, so 127.5 becomes 128 and 128.5
			// also becomes 128; values outside the Int32 range throw OverflowException.
			mIndirectObject.set_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Alpha, 0, Convert.ToInt32(alpha));
			GC.KeepAlive(this);
		}
		[Category("Settings")]
		[Description("Sets a chromakey transparent color for this image.")]
		public void SetChromakey(string chromakey) {
			mIndirectObject.set_PropString(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Chromakey, 0, chromakey);
			GC.KeepAlive(this);
		}
		[Category("Settings")]
		[Description("Converts the image to grayscale.")]
		public void ToGrayscale() {
			// The conversion is requested by writing 0 to the Grayscale property.
			mIndirectObject.set_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Grayscale, 0, 0);
			GC.KeepAlive(this);
		}
		internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray<PixMap>(inIDs, inObjects); }
	}
}
