/*
 * Wraps a native color handle in a disposable managed object and forwards each color property read
 * or write to that handle. After touching the handle, each accessor calls GC.KeepAlive(this), so
 * the finalizer cannot delete the handle while a native call is still running. An instance built
 * by the public constructor owns its handle and deletes it on disposal. An instance built
 * internally with a non-null owner only drops its reference. The Color property is built from the
 * integer channel properties, and SetColor copies native state from one wrapper to another.
 */
using System;
using System.Drawing;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8 {
	[System.ComponentModel.DescriptionAttribute("XColor Class.")]
	[System.ComponentModel.CategoryAttribute("Component")]
	class XColor : IDisposable {

		/// <summary>
		/// Native color handle that every accessor goes through; it is reset to default(NColor)
		/// once disposed.
		/// </summary>
		internal NColor mColor;
		/// <summary>
		/// Only whether this is null matters: a non-null owner means the handle's lifetime belongs
		/// elsewhere, so Dispose must not delete it.
		/// </summary>
		object mOwner;
		
		/// <summary>
		/// Wraps an existing handle; pass a non-null owner for a borrowed handle, or null to make
		/// this wrapper responsible for deleting it.
		/// </summary>
		internal XColor(NColor color, object inOwner) {
			this.mColor = color;
			mOwner = inOwner;
		}
		
		[System.ComponentModel.DescriptionAttribute("XColor constructor.")]
		[System.ComponentModel.CategoryAttribute("Settings")]
		public XColor() {
			// Allocates a fresh native color, and a null result becomes a PDFException rather than
			// a wrapper with no handle.
			mColor = NColor.New();
			if (mColor.IsNull) {
				throw PDFException.Create("Unable to create Color object.");
			}
			// A null owner marks the new handle as owned by this instance.
			mOwner = null;
		}
		[System.ComponentModel.DescriptionAttribute("XColor destructor.")]
		[System.ComponentModel.CategoryAttribute("Settings")]
		~XColor() {
			// Finalizer path: the handle is unmanaged, so it is still deleted even though
			// disposing is false.
			Dispose(false);
		}

		[System.ComponentModel.DescriptionAttribute("Dispose of the XColor.")]
		[System.ComponentModel.CategoryAttribute("Settings")]
		public void Dispose() {
			Dispose(true);
			// After an explicit dispose, the finalizer is suppressed so it does not run the
			// cleanup a second time.
			GC.SuppressFinalize(this);
		}
		[System.ComponentModel.DescriptionAttribute("Dispose of the XColor.")]
		[System.ComponentModel.CategoryAttribute("Settings")]
		protected virtual void Dispose(bool disposing) {
			if (!mColor.IsNull) {
				// Only owned handles are deleted; borrowed handles are left for their owner to
				// release.
				if (mOwner==null) {
					mColor.Delete();
				}
				// Clearing the field makes a repeated Dispose call skip the delete.
				mColor = default(NColor);
			}
			mOwner = null;
			// Keeps this object reachable until the delete has finished, so the finalizer cannot
			// run while an explicit Dispose is still in progress.
			GC.KeepAlive(this);
		}

		[System.ComponentModel.DescriptionAttribute("A string representation of the color.")]
		[System.ComponentModel.CategoryAttribute("Settings")]
		public override string ToString() {
		// Create a string representation of the color:
			return String;
		}
		[System.ComponentModel.CategoryAttribute("Settings")]
		[System.ComponentModel.DescriptionAttribute("A string representation of the color.")]
		public virtual string String {
			// The result is stored in a local before calling KeepAlive. Without it, `this` could
			// be treated as dead once mColor is loaded, and the finalizer could delete the handle
			// mid-call. Every accessor below follows the same pattern.
			get { string aR = mColor.String; GC.KeepAlive(this); return aR; }
			set { mColor.String = value; GC.KeepAlive(this); }
		}
		[System.ComponentModel.DescriptionAttribute("The red intensity of the color (0 to 255).")]
		[System.ComponentModel.CategoryAttribute("RGB Settings")]
		public virtual int Red {
			get { int aR = mColor.Red; GC.KeepAlive(this); return aR; }
			set { mColor.Red = value; GC.KeepAlive(this); }
		}
		[System.ComponentModel.DescriptionAttribute("The green intensity of the color (0 to 255).")]
		[System.ComponentModel.CategoryAttribute("RGB Settings")]
		public virtual int Green {
			get { int aR = mColor.Green; GC.KeepAlive(this); return aR; }
			set { mColor.Green = value; GC.KeepAlive(this); }
		}
		[System.ComponentModel.DescriptionAttribute("The blue intensity of the color (0 to 255).")]
		[System.ComponentModel.CategoryAttribute("RGB Settings")]
		public virtual int Blue {
			get { int aR = mColor.Blue; GC.KeepAlive(this); return aR; }
			set { mColor.Blue = value; GC.KeepAlive(this); }
		}
		[System.ComponentModel.DescriptionAttribute("The gray intensity of the color (0 to 255).")]
		[System.ComponentModel.CategoryAttribute("Grayscale Settings")]
		public virtual int Gray {
			get { int aR = mColor.Gray; GC.KeepAlive(this); return aR; }
			set { mColor.Gray = value; GC.KeepAlive(this); }
		}
		/// <summary>
		/// The CMYK channels use a 0 to 100 scale, while the RGB, gray and alpha channels use 0 to
		/// 255, so mixing values between the two sets needs rescaling.
		/// </summary>
		[System.ComponentModel.DescriptionAttribute("The cyan intensity of the color (0 to 100).")]
		[System.ComponentModel.CategoryAttribute("CMYK Settings")]
		public virtual int Cyan {
			get { int aR = mColor.Cyan; GC.KeepAlive(this); return aR; }
			set { mColor.Cyan = value; GC.KeepAlive(this); }
		}
		[System.ComponentModel.DescriptionAttribute("The magenta intensity of the color (0 to 100).")]
		[System.ComponentModel.CategoryAttribute("CMYK Settings")]
		public virtual int Magenta {
			get { int aR = mColor.Magenta; GC.KeepAlive(this); return aR; }
			set { mColor.Magenta = value; GC.KeepAlive(this); }
		}
		[System.ComponentModel.DescriptionAttribute("The yellow intensity of the color (0 to 100).")]
		[System.ComponentModel.CategoryAttribute("CMYK Settings")]
		public virtual int Yellow {
			get { int aR = mColor.Yellow; GC.KeepAlive(this); return aR; }
			set { mColor.Yellow = value; GC.KeepAlive(this); }
		}
		[System.ComponentModel.DescriptionAttribute("The black intensity of the color (0 to 100).")]
		[System.ComponentModel.CategoryAttribute("CMYK Settings")]
		public virtual int Black {
			get { int aR = mColor.Black; GC.KeepAlive(this); return aR; }
			set { mColor.Black = value; GC.KeepAlive(this); }
		}
		[System.ComponentModel.DescriptionAttribute("The alpha opacity of the color (0 to 255).")]
		[System.ComponentModel.CategoryAttribute("Settings")]
		public virtual int Alpha {
			get { int aR = mColor.Alpha; GC.KeepAlive(this); return aR; }
			set { mColor.Alpha = value; GC.KeepAlive(this); }
		}
		// double precision numbers

		internal double RedD {
			// Double-precision counterparts of the channels, backed by separate native properties
			// rather than derived from the integer ones.
			get { double aR = mColor.RedD; GC.KeepAlive(this); return aR; }
			set { mColor.RedD = value; GC.KeepAlive(this); }
		}
		internal double GreenD {
			get { double aR = mColor.GreenD; GC.KeepAlive(this); return aR; }
			set { mColor.GreenD = value; GC.KeepAlive(this); }
		}
		internal double BlueD {
			get { double aR = mColor.BlueD; GC.KeepAlive(this); return aR; }
			set { mColor.BlueD = value; GC.KeepAlive(this); }
		}
		internal double GrayD {
			get { double aR = mColor.GrayD; GC.KeepAlive(this); return aR; }
			set { mColor.GrayD = value; GC.KeepAlive(this); }
		}
		internal double CyanD {
			get { double aR = mColor.CyanD; GC.KeepAlive(this); return aR; }
			set { mColor.CyanD = value; GC.KeepAlive(this); }
		}
		internal double MagentaD {
			get { double aR = mColor.MagentaD; GC.KeepAlive(this); return aR; }
			set { mColor.MagentaD = value; GC.KeepAlive(this); }
		}
		internal double YellowD {
			get { double aR = mColor.YellowD; GC.KeepAlive(this); return aR; }
			set { mColor.YellowD = value; GC.KeepAlive(this); }
		}
		internal double BlackD {
			get { double aR = mColor.BlackD; GC.KeepAlive(this); return aR; }
			set { mColor.BlackD = value; GC.KeepAlive(this); }
		}
		internal double AlphaD {
			get { double aR = mColor.AlphaD; GC.KeepAlive(this); return aR; }
			set { mColor.AlphaD = value; GC.KeepAlive(this); }
		}
		[System.ComponentModel.DescriptionAttribute("The native color space for the color.")]
		[System.ComponentModel.CategoryAttribute("Settings")]
		public virtual int ColorSpace {
			get { int aR = mColor.ColorSpace; GC.KeepAlive(this); return aR; }
			set { mColor.ColorSpace = value; GC.KeepAlive(this); }
		}
		[System.ComponentModel.DescriptionAttribute("The color as a System.Drawing.Color.")]
		[System.ComponentModel.CategoryAttribute("Settings")]
		public virtual Color Color {
			// Connect to a System.Drawing color
			get {
				// Makes four separate native reads. For example, Alpha 255, Red 255, Green 0 and
				// Blue 0 give opaque red, and FromArgb throws ArgumentException if any value falls
				// outside 0 to 255.
				return System.Drawing.Color.FromArgb(this.Alpha, this.Red, this.Green, this.Blue);
			}
			set {
					// Writes the channels one at a time through the integer properties, so the
					// native color passes through mixed intermediate states between writes.
					this.Red = value.R; this.Green = value.G; this.Blue = value.B; this.Alpha = value.A;
			}
		}
		[System.ComponentModel.DescriptionAttribute("Set the color.")]
		[System.ComponentModel.CategoryAttribute("Settings")]
		public virtual void SetColor(XColor color) {
		// Set the color:
			NColor.CopyColor(mColor, color.mColor);
			// Both wrappers stay reachable until the copy returns, because either finalizer could
			// otherwise delete its handle mid-copy. Here the argument's handle is the source and
			// this one is the target, and a null argument fails when its mColor field is read.
			GC.KeepAlive(this);
			GC.KeepAlive(color);
		}
	}
}
