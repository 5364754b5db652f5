using System;
using System.ComponentModel;
using WebAlvetor.ABCUtil;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;
namespace WebAlvetor.ABCpdf4.Objects {
/// <summary>
/// A bitmap based image.
/// </summary>
[Description("A bitmap based image."), Category("Component")]
internal class PixMap: StreamObject {
//--------------------------------------------------------------------
internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects): base(inIndirectObject, objects) {
	}
//--------------------------------------------------------------------
/// <summary>
/// The width of the image in pixels.
/// </summary>
[Description("The width of the image in pixels."), Category("Settings")]
public int Width {
	get {
		int result=mIndirectObject.get_PropInt32(ObjectMethod.Width, 0);
		GC.KeepAlive(this);
		return result;
		}
	}
/// <summary>
/// The height of the image in pixels.
/// </summary>
[Description("The height of the image in pixels."), Category("Settings")]
public int Height {
	get {
		int result=mIndirectObject.get_PropInt32(ObjectMethod.Height, 0);
		GC.KeepAlive(this);
		return result;
		}
	}
/// <summary>
/// The number of color components for each pixel.
/// </summary>
[Description("The number of color components for each pixel."), Category("Settings")]
public int Components {
	get {
		int result=mIndirectObject.get_PropInt32(ObjectMethod.Components, 0);
		GC.KeepAlive(this);
		return result;
		}
	}
/// <summary>
/// The ColorSpace for this image.
/// </summary>
[Description("The ColorSpace for this image."), Category("Settings")]
public ColorSpace ColorSpace {
	get {
		if (base.mObjects==null)
			return null;
		int result=mIndirectObject.get_PropInt32(ObjectMethod.ColorSpace, 0);
		GC.KeepAlive(this);
		// The ID maps back through the soup; a missing or non-ColorSpace object yields null.
		return base.mObjects[result] as ColorSpace;
		}
	}
/// <summary>
/// Sets a constant alpha value (0-255) for this image.
/// </summary>
[Description("Sets a constant alpha value (0-255) for this image."), Category("Settings")]
public void SetAlpha(double alpha) {
	// Rounds to nearest even before storing, e.g. 254.5 becomes 254.
	this.mIndirectObject.set_PropInt32(ObjectMethod.Alpha, 0, Convert.ToInt32(alpha));
	GC.KeepAlive(this);
	}

[Description("Sets a chromakey transparent color for this image."), Category("Settings")]
public void SetChromakey(string chromakey) {
	this.mIndirectObject.set_PropString(ObjectMethod.Chromakey, 0, chromakey);
	GC.KeepAlive(this);
	}

[Description("Converts the image to grayscale."), Category("Settings")]
public void ToGrayscale() {
	// The written value is ignored; setting the property performs the conversion.
	this.mIndirectObject.set_PropInt32(ObjectMethod.Grayscale, 0, 0);
	GC.KeepAlive(this);
	}
//--------------------------------------------------------------------
internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
	// Resolves each ID in the soup into a PixMap wrapper.
	return IndirectObject.MakeArray<PixMap>(inIDs, inObjects);
	}
}
}
