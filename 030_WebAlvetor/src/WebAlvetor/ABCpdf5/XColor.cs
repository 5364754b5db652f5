using System;
using System.ComponentModel;
using WebAlvetor.ABCUtil;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
namespace WebAlvetor.ABCpdf5 {
/// <summary>
/// XColor Class.
/// </summary>
/// <remarks>
/// A XColor allows you to define and edit colors.
/// </remarks>
[Description("XColor Class."), Category("Component")]
internal class XColor: IDisposable {
//--------------------------------------------------------------------
private NColor mColor;
private object mOwner;

/// <summary>
/// A non-null owner means the native color belongs to that owner, so disposal will not delete it.
/// </summary>
internal XColor(NColor color, object inOwner) {
	mColor=color;
	mOwner=inOwner;
	}
//--------------------------------------------------------------------
/// <summary>
/// XColor constructor.
/// </summary>
[Category("Settings"), Description("XColor constructor.")]
public XColor() {
	mColor=NColor.New();
	if (mColor.IsNull)
		{
		// A null native handle means allocation failed; it is reported here rather than on first
		// property access.
		throw PDFException.Create("Unable to create Color object.");
		}
	// A color built by the public constructor owns its native object and deletes it on dispose.
	mOwner=null;
	}
/// <summary>
/// XColor destructor.
/// </summary>
[Description("XColor destructor."), Category("Settings")]
~XColor() {
	Dispose(false);
	}
	
/// <summary>
/// Dispose of the XColor.
/// </summary>
[Category("Settings"), Description("Dispose of the XColor.")]
public void Dispose() {
	Dispose(true);
	GC.SuppressFinalize(this);
	}
[Description("Dispose of the XColor."), Category("Settings")]
protected virtual void Dispose(bool disposing) {
	if (!mColor.IsNull)
		{
		// Owned colors are only detached, because deleting them would free memory their owner
		// still uses.
		if (mOwner==null)
			mColor.Delete();
		// The empty handle makes later Dispose calls no-ops.
		mColor=new NColor();
		}
	mOwner=null;
	GC.KeepAlive(this);
	}	
//--------------------------------------------------------------------
/// <summary>
/// A string representation of the color.
/// </summary>
[Category("Settings"), Description("A string representation of the color.")]
public override string ToString() {return String;}
/// <summary>
/// A string representation of the color.
/// </summary>
[Category("Settings"), Description("A string representation of the color.")]
public virtual string String {
	get {
		//Return a string representation of this color.
		string result=mColor.String;
		GC.KeepAlive(this);
		return result;
		}
	set {
		//Set the color based upon a string representation.
		mColor.String=value;
		GC.KeepAlive(this);
		}
		
	}


//--------------------------------------------------------------------
/// <summary>
/// The red intensity of the color (0 to 255).
/// </summary>
[Category("RGB Settings"), Description("The red intensity of the color (0 to 255).")]	
public virtual int Red {
	get {
		int result=mColor.Red;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mColor.Red=value;
		GC.KeepAlive(this);
		}
	}

/// <summary>
/// The green intensity of the color (0 to 255).
/// </summary>
[Category("RGB Settings"), Description("The green intensity of the color (0 to 255).")]	
public virtual int Green {
	get {
		int result=mColor.Green;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mColor.Green=value;
		GC.KeepAlive(this);
		}
	}

/// <summary>
/// The blue intensity of the color (0 to 255).
/// </summary>
[Category("RGB Settings"), Description("The blue intensity of the color (0 to 255).")]	
public virtual int Blue {
	get {
		int result=mColor.Blue;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mColor.Blue=value;
		GC.KeepAlive(this);
		}
	}

//--------------------------------------------------------------------	
/// <summary>
/// The gray intensity of the color (0 to 255).
/// </summary>
[Category("Grayscale Settings"), Description("The gray intensity of the color (0 to 255).")]	
public virtual int Gray {
	get {
		int result=mColor.Gray;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mColor.Gray=value;
		GC.KeepAlive(this);
		}
	}

//--------------------------------------------------------------------
/// <summary>
/// The cyan intensity of the color (0 to 100).
/// </summary>
[Category("CMYK Settings"), Description("The cyan intensity of the color (0 to 100).")]
public virtual int Cyan {
	get {
		int result=mColor.Cyan;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mColor.Cyan=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// The magenta intensity of the color (0 to 100).
/// </summary>
[Category("CMYK Settings"), Description("The magenta intensity of the color (0 to 100).")]
public virtual int Magenta {
	get {
		int result=mColor.Magenta;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mColor.Magenta=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// The yellow intensity of the color (0 to 100).
/// </summary>
[Category("CMYK Settings"), Description("The yellow intensity of the color (0 to 100).")]
public virtual int Yellow {
	get {
		int result=mColor.Yellow;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mColor.Yellow=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// The black intensity of the color (0 to 100).
/// </summary>
[Category("CMYK Settings"), Description("The black intensity of the color (0 to 100).")]
public virtual int Black {
	get {
		int result=mColor.Black;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mColor.Black=value;
		GC.KeepAlive(this);
		}
	}
//--------------------------------------------------------------------
/// <summary>
/// The alpha opacity of the color (0 to 255).
/// </summary>
[Category("Settings"), Description("The alpha opacity of the color (0 to 255).")]
public virtual int Alpha {
	get {
		int result=mColor.Alpha;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mColor.Alpha=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// The native color space for the color.
/// </summary>
[Category("Settings"), Description("The native color space for the color.")]
public virtual int ColorSpace {
	get {
		int result=mColor.ColorSpace;
		GC.KeepAlive(this);
		return result;
		}
	set {
		// ColorSpace is a raw integer passed to the native color without validation.
		mColor.ColorSpace=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// The color as a System.Drawing.Color.
/// </summary>
[Category("Settings"), Description("The color as a System.Drawing.Color.")]
public virtual System.Drawing.Color Color {
	get {
		// Alpha is dropped; the result is always fully opaque whatever Alpha holds.
		return System.Drawing.Color.FromArgb(this.Red, this.Green, this.Blue);
		}
	set {
		// Three separate native writes; Alpha and the CMYK values are not set here.
		this.Red=value.R;
		this.Green=value.G;
		this.Blue=value.B;
		}
	}

//--------------------------------------------------------------------
}
}
