using System;
using System.ComponentModel;
using WebAlvetor.ABCUtil;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;
namespace WebAlvetor.ABCpdf6.Objects {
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
		int result=base.mIndirectObject.get_PropInt32(ObjectMethod.Width, 0);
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
		int result=base.mIndirectObject.get_PropInt32(ObjectMethod.Height, 0);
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
		int result=base.mIndirectObject.get_PropInt32(ObjectMethod.Components, 0);
		GC.KeepAlive(this);
		return result;
		}
	}
/// <summary>
/// The number of bits per color component.
/// </summary>
[Description("The number of bits per color component."), Category("Settings")]
public int BitsPerComponent {
	get {
		int result=base.mIndirectObject.get_PropInt32(ObjectMethod.BitsPerComponent, 0);
		GC.KeepAlive(this);
		return result;
		}
	}
/// <summary>
/// The type of color space for this image.
/// </summary>
[Description("The type of color space for this image."), Category("Settings")]
public ColorSpaceType ColorSpaceType {
	get {
		int result=base.mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0);
		GC.KeepAlive(this);
		return (ColorSpaceType)result;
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
		int result=base.mIndirectObject.get_PropInt32(ObjectMethod.ColorSpace, 0);
		GC.KeepAlive(this);
		// The stored value is an object ID resolved through the soup; an ID that does not name a
		// ColorSpace yields null rather than an exception.
		return base.mObjects[result] as ColorSpace;
		}
	set {
		// Assigning the current color space is a no-op and skips the soup and component checks
		// below.
		if (object.Equals(value, ColorSpace))
			return;
		// A PixMap outside an ObjectSoup has no ID space to refer to a color space, so assignment
		// is refused.
		if (base.mObjects==null)
			throw PDFException.Create("PixMap does not exist within an ObjectSoup.");
		// The color space is added to the soup before the component check, so it stays in the soup
		// even when the check below throws.
		if (!base.mObjects.Contains(value))
			base.mObjects.Add(value);
		// Component counts must match, e.g. a 3-component RGB space cannot describe a 1-component
		// gray image.
		if (value.Components!=this.Components)
			throw PDFException.Create("ColorSpace and PixMap have incompatible numbers of components.");
		base.mIndirectObject.set_PropInt32(ObjectMethod.ColorSpace, 0, value.ID);
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// Whether this image is a one bit image mask.
/// </summary>
[Description("Whether this image is a one bit image mask."), Category("Settings")]
public bool ImageMask {
	get {
		int result=base.mIndirectObject.get_PropInt32(ObjectMethod.ImageMask, 0);
		GC.KeepAlive(this);
		return (result!=0);
		}
	}
/// <summary>
/// Sets a constant alpha value (0-255) for this image.
/// </summary>
[Description("Sets a constant alpha value (0-255) for this image."), Category("Settings")]
public void SetAlpha(double alpha) {
	// Convert.ToInt32 rounds to nearest even, so 127.5 becomes 128 and 126.5 becomes 126.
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
	// The value written is ignored; setting this property triggers the conversion.
	this.mIndirectObject.set_PropInt32(ObjectMethod.Grayscale, 0, 0);
	GC.KeepAlive(this);
	}
/// <summary>
/// Converts the image from indexed color to component color.
/// </summary>
[Category("Settings"), Description("Converts the image from indexed color to component color.")]
public void Realize() {
	// Operations run through Doc.GetInfo return an empty string on success and error text
	// otherwise, which is rethrown.
	string result=base.Doc.GetInfo(this.ID, "realize");
	if (result.Length>0)
		throw PDFException.Create(result);
	}
/// <summary>
/// Converts the image from one color space to another.
/// </summary>
[Description("Converts the image from one color space to another."), Category("Settings")]
public void Recolor(ColorSpace newSpace) {
	// Intent -1 is passed through unchanged in place of a RenderingIntent value.
	Recolor(newSpace, -1);
	}
/// <summary>
/// Converts the image from one color space to another.
/// </summary>
[Description("Converts the image from one color space to another."), Category("Settings")]
public void Recolor(ColorSpace newSpace, RenderingIntent intent) {
	Recolor(newSpace, (int)intent);
	}
void Recolor(ColorSpace newSpace, int intent) {
	// Recoloring to the current space returns early, so the image data is left untouched.
	if (object.Equals(newSpace, this.ColorSpace))
		return;
	if (base.mObjects==null)
		throw PDFException.Create("PixMap does not exist within an ObjectSoup.");
	// A one-bit image mask carries no color space, so it cannot be recolored.
	if (ImageMask)
		throw PDFException.Create("Image is a mask and cannot be converted to another color space.");
	if (!base.mObjects.Contains(newSpace))
		base.mObjects.Add(newSpace);
	// Command format is "recolor <spaceID>,<intent>", e.g. "recolor 12,-1".
	string prop=String.Format("recolor {0},{1}", newSpace.ID, intent);
	string result=base.Doc.GetInfo(this.ID, prop);
	if (result.Length>0)
		throw PDFException.Create(result);
	}
/// <summary>
/// Vectorizes image.
/// </summary>
[Category("Settings"), Description("Vectorizes image.")]
void Vectorize(bool isScannedImage) {
	if (base.mObjects==null)
		throw PDFException.Create("PixMap does not exist within an ObjectSoup.");
	if (ImageMask)
		throw PDFException.Create("Image is a mask and cannot be vectorized.");
	// Command format is "vectorize 1" for a scanned image and "vectorize 0" otherwise.
	string prop="vectorize " + (isScannedImage ? "1":"0");
	string result=base.Doc.GetInfo(this.ID, prop);
	if (result.Length>0)
		throw PDFException.Create(result);
	}
/// <summary>
/// Changes the number of bits per color component.
/// </summary>
[Description("Changes the number of bits per color component."), Category("Settings")]
public void Resample(int value) {
	string prop="resample " + value;
	string result=base.Doc.GetInfo(this.ID, prop);
	if (result.Length>0)
		throw PDFException.Create(result);
	}
/// <summary>
/// Resizes the image.
/// </summary>
[Description("Resizes the image."), Category("Settings")]
public void Resize(int width, int height) {
	Resize(width, height, Interpolation.Auto);
	}
/// <summary>
/// Resizes the image.
/// </summary>
[Description("Resizes the image."), Category("Settings")]
public void Resize(int width, int height, Interpolation interpolation) {
	// Interpolation is sent as its integer value, e.g. "resize 200,100,<n>".
	string prop="resize " + width  +","+ height +","+ ((int)interpolation);
	string result=base.Doc.GetInfo(this.ID, prop);
	if (result.Length>0)
		throw PDFException.Create(result);
	}
/// <summary>
/// JPEG compresses the image.
/// </summary>
[Description("JPEG compresses the image."), Category("Settings")]
public void CompressJpeg(int quality) {
	// Quality travels in the index argument of the property read; a null or empty result means
	// success.
	string result=mIndirectObject.get_PropString(ObjectMethod.CompressJPEG, quality);
	GC.KeepAlive(this);
	if ((result!=null) && (result.Length>0))
		throw PDFException.Create(result);
	
	}
/// <summary>
/// CCITT compresses the image.
/// </summary>
[Description("CCITT compresses the image."), Category("Settings")]
public void CompressCcitt() {
	string result=mIndirectObject.get_PropString(ObjectMethod.CompressCCITT, 0);
	GC.KeepAlive(this);
	if ((result!=null) && (result.Length>0))
		throw PDFException.Create(result);
	}
/// <summary>
/// JPEG 2000 compresses the image.
/// </summary>
[Description("JPEG 2000 compresses the image."), Category("Settings")]
public void CompressJpx(int quality) {
	string result=mIndirectObject.get_PropString(ObjectMethod.CompressJPEG2000, quality);
	GC.KeepAlive(this);
	if ((result!=null) && (result.Length>0))
		throw PDFException.Create(result);
	}
//--------------------------------------------------------------------
internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
	// The IDs resolve through the soup into typed PixMap wrappers.
	return IndirectObject.MakeArray<PixMap>(inIDs, inObjects);
	}
}
}
