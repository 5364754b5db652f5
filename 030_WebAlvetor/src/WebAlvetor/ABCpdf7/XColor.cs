using System;
using System.IO;
using System.Security;
using System.Runtime;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;
namespace WebAlvetor.ABCpdf7 {
	/// <summary>
	/// XColor Class
	/// </summary>
	[Category("Component"), Description("XColor Class.")]
	internal class XColor : IDisposable {

		#region class XColor

#region Internal

		internal NColor mColor;
		object mOwner;

		/// <summary>
		/// The handle belongs to inOwner. Holding the owner keeps it reachable and tells Dispose
		/// not to delete the handle.
		/// </summary>
		internal XColor(NColor color, object inOwner) {
			mColor = color;
			mOwner = inOwner;
		}

#endregion

#region managed

		#region c'tors & d'tors

		/// <summary><para>XColor constructor.</para></summary>
		[Category("Settings"), Description("XColor constructor.")]
		public XColor() {
			// A handle created here has no owner, so this object deletes it on dispose.
			mColor = NColor.New();
			if (mColor.IsNull)
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Unable to create Color object.");
			mOwner = null;
		}
		/// <summary><para>XColor destructor.</para></summary>
		[Category("Settings"), Description("XColor destructor.")]
		~XColor()
		{
			// Finalizer path; it only releases the native handle when this object owns it.
			Dispose(false);
		}

		/// <summary><para>Dispose of the XColor.</para></summary>
		[Category("Settings"), Description("Dispose of the XColor.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary><para>Dispose of the XColor.</para></summary>
		[Category("Settings"), Description("Dispose of the XColor.")]
		protected virtual void Dispose(bool disposing) {
			if (!mColor.IsNull) {
				// Only an unowned handle is deleted. A borrowed one is just dropped.
				if (mOwner == null)
					mColor.Delete();
				mColor = default(NColor);
			}
			// Dropping the owner reference lets the owner be collected once this wrapper is
			// disposed.
			mOwner = null;
			GC.KeepAlive(this);
		}

		/// <summary><para>A string representation of the color.</para></summary>
		[Category("Settings"), Description("A string representation of the color.")]
		public override string ToString() {
			// Same text as the String property.
			return String;
		}

		#endregion

		#region Properties (primary)

		/// <summary><para>Get or set a string listing the color space and components of the color.</para></summary>
		[Category("Settings"), Description("A string representation of the color.")]
		public virtual string String {
			get {
				string result = mColor.String;
				GC.KeepAlive(this);
				return result;
			}
			set {
				// The text is passed straight to the native color. Any parsing or rejection
				// happens there.
				mColor.String = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><para>Get or set the red (RGB) intensity of the color from 0 to 255.</para></summary>
		[Category("RGB Settings"), Description("The red intensity of the color (0 to 255).")]
		public virtual int Red {
			get {
				int result = mColor.Red;
				GC.KeepAlive(this);
				return result;
			}
			set {
				// No range check is made here; the value goes straight to the native color. The
				// same holds for every component setter below.
				mColor.Red = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><para>Get or set the green (RGB) intensity of the color from 0 to 255.</para></summary>
		[Category("RGB Settings"), Description("The green intensity of the color (0 to 255).")]
		public virtual int Green {
			get {
				int result = mColor.Green;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mColor.Green = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><para>Get or set the blue (RGB) intensity of the color from 0 to 255.</para></summary>
		[Category("RGB Settings"), Description("The blue intensity of the color (0 to 255).")]
		public virtual int Blue {
			get {
				int result = mColor.Blue;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mColor.Blue = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><para>Get or set the gray intensity of the color from 0 to 255.</para></summary>
		[Category("Grayscale Settings"), Description("The gray intensity of the color (0 to 255).")]
		public virtual int Gray {
			get {
				int result = mColor.Gray;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mColor.Gray = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><para>Get or set the cyan (CMYK) intensity of the color from 0 to 100.</para></summary>
		[Category("CMYK Settings"), Description("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan {
			get {
				int result = mColor.Cyan;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mColor.Cyan = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><para>Get or set the magenta (CMYK) intensity of the color from 0 to 100.</para></summary>
		[Category("CMYK Settings"), Description("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta {
			get {
				int result = mColor.Magenta;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mColor.Magenta = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><para>Get or set the yellow (CMYK) intensity of the color from 0 to 100.</para></summary>
		[Category("CMYK Settings"), Description("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow {
			get {
				int result = mColor.Yellow;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mColor.Yellow = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><para>Get or set the black intensity of the color from 0 to 100.</para></summary>
		[Category("CMYK Settings"), Description("The black intensity of the color (0 to 100).")]
		public virtual int Black {
			get {
				int result = mColor.Black;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mColor.Black = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><para>Get or set the alpha opacity of the color from 0 to 255.</para></summary>
		[Category("Settings"), Description("The alpha opacity of the color (0 to 255).")]
		public virtual int Alpha {
			get {
				int result = mColor.Alpha;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mColor.Alpha = value;
				GC.KeepAlive(this);
			}
			
		}
		/// <summary><para>Get or set the native color space of the color.</para></summary>
		[Category("Settings"), Description("The native color space for the color.")]
		public virtual int ColorSpace {
			get {
				int result = mColor.ColorSpace;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mColor.ColorSpace = value;
				GC.KeepAlive(this);
			}
			
		}

		#endregion

		#region Properties

		/// <summary><para>Get or set the color as a <see cref="System.Drawing.Color"/>.</para></summary>
		[Category("Settings"), Description("The color as a System.Drawing.Color.")]
		public virtual System.Drawing.Color Color {
			get {
				// Alpha is ignored, so a color with Alpha 128 still comes back opaque (A = 255).
				// FromArgb throws if any component lies outside 0 to 255.
				return System.Drawing.Color.FromArgb(Red, Green, Blue);
			}
			set {
				// Only RGB is copied. The alpha of value is discarded and Alpha keeps its current
				// value.
				Red = value.R;
				Green = value.G;
				Blue = value.B;
			}
		}

		#endregion

		#region Methods

		/// <summary><para>Set the color.</para></summary>
		[Category("Settings"), Description("Set the color.")]
		public virtual void SetColor(XColor color) {
			// Both wrappers are kept alive until the native copy returns, so neither handle can be
			// deleted by a finalizer mid-copy.
			NColor.CopyColor(mColor, color.mColor);
			GC.KeepAlive(this);
			GC.KeepAlive(color);
		}

		#endregion
#endregion

		#endregion

	}
}
