/*
 * Managed wrapper around a native NColor handle. It exposes the color's string form, RGB,
 * grayscale, CMYK, alpha and color-space components as properties that read or write the native
 * object directly. A color made by the public constructor owns its native object and deletes it
 * when disposed or finalized. One made by the internal constructor with a non-null owner only
 * drops its handle and leaves deletion to the owner. Every accessor calls GC.KeepAlive(this) after
 * touching the handle, so the finalizer cannot release the native object while a call into it is
 * still running.
 */
using System;
using System.Drawing;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf6
{
	/// <summary>
	/// XColor Class.
	/// </summary>
	[Description("XColor Class.")]
	[Category("Component")]
	internal class XColor : IDisposable
	{
		#region internal

		/// <summary>
		/// Native handle behind every property. Dispose resets it to the default value after
		/// release.
		/// </summary>
		private WebAlvetor.ABCpdf8.Internal.NColor mColor;
		/// <summary>
		/// When non-null, another object controls the native color's lifetime, and Dispose must not
		/// delete it.
		/// </summary>
		private object mOwner;

		internal XColor(WebAlvetor.ABCpdf8.Internal.NColor color, object inOwner)
		{
			mColor = color;
			mOwner = inOwner;
		}
		#endregion

		#region Lifetime
		[Category("Settings")]
		[Description("XColor constructor.")]
		public XColor()
		{
			mColor = WebAlvetor.ABCpdf8.Internal.NColor.New();
			// A null handle from NColor.New means no native color was obtained, so construction
			// fails with an exception instead of producing an unusable instance.
			if (mColor.IsNull)
			{
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Unable to create Color object.");
			}

			mOwner = null;
		}

		//~XColor
		//   Destructor

		[Category("Settings")]
		[Description("XColor destructor.")]
		~XColor()
		{
			// Finalizer path. The body of Dispose does not branch on the flag, so a color that was
			// never disposed is still released here.
			Dispose(false);
		}

		[Category("Settings")]
		[Description("Dispose of the XColor.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[Category("Settings")]
		[Description("Dispose of the XColor.")]
		protected virtual void Dispose(bool disposing)
		{
			// Only a live handle is released, and deletion happens only when no owner was given.
			// Owned colors simply lose the reference.
			if (!mColor.IsNull)
			{
				if (mOwner == null)
				{
					mColor.Delete();
				}
				// The handle is reset so that the managed wrapper no longer refers to the released
				// or foreign native color.
				mColor = default(WebAlvetor.ABCpdf8.Internal.NColor);
			}

			mOwner = null;
			// Keeps this instance reachable until the native release above has finished.
			GC.KeepAlive(this);
		}
		#endregion

		#region Defaults

		[Category("Settings")]
		[Description("A string representation of the color.")]
		public override string ToString()
		{
			// Returns the same text as the String property, so the native string form is what
			// debuggers and string formatting show.
			return String;
		}

		[Category("Settings")]
		[Description("A string representation of the color.")]
		public virtual string String
		{
			get
			{
				// The string is read from the native object on each access; nothing is cached
				// here.
				string aString = mColor.String;
				GC.KeepAlive(this);
				return (aString);
			}

			set
			{
				mColor.String = value;
				GC.KeepAlive(this);
			}
		}

		[Category("RGB Settings")]
		[Description("The red intensity of the color (0 to 255).")]
		public virtual int Red
		{
			get
			{
				int clRed = mColor.Red;
				GC.KeepAlive(this);
				return (clRed);
			}

			set
			{
				// The value goes to the native color unchanged. Range handling for values outside
				// 0 to 255 is up to NColor.
				mColor.Red = value;
				GC.KeepAlive(this);
			}
		}

		[Category("RGB Settings")]
		[Description("The green intensity of the color (0 to 255).")]
		public virtual int Green
		{
			get
			{
				int clGreen = mColor.Green;
				GC.KeepAlive(this);
				return (clGreen);
			}

			set
			{
				mColor.Green = value;
				GC.KeepAlive(this);
			}
		}

		[Category("RGB Settings")]
		[Description("The blue intensity of the color (0 to 255).")]
		public virtual int Blue
		{
			get
			{
				int clBlue = mColor.Blue;
				GC.KeepAlive(this);
				return (clBlue);
			}

			set
			{
				mColor.Blue = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Grayscale Settings")]
		[Description("The gray intensity of the color (0 to 255).")]
		public virtual int Gray
		{
			get
			{
				int avGray = mColor.Gray;
				GC.KeepAlive(this);
				return (avGray);
			}

			set
			{
				mColor.Gray = value;
				GC.KeepAlive(this);
			}
		}

		[Category("CMYK Settings")]
		[Description("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan
		{
			get
			{
				int ktCyan = mColor.Cyan;
				GC.KeepAlive(this);
				return (ktCyan);
			}

			set
			{
				mColor.Cyan = value;
				GC.KeepAlive(this);
			}
		}

		[Category("CMYK Settings")]
		[Description("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta
		{
			get
			{
				int ktMagenta = mColor.Magenta;
				GC.KeepAlive(this);
				return (ktMagenta);
			}

			set
			{
				mColor.Magenta = value;
				GC.KeepAlive(this);
			}
		}

		[Category("CMYK Settings")]
		[Description("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow
		{
			get
			{
				int ktYellow = mColor.Yellow;
				GC.KeepAlive(this);
				return (ktYellow);
			}

			set
			{
				mColor.Yellow = value;
				GC.KeepAlive(this);
			}
		}

		[Category("CMYK Settings")]
		[Description("The black intensity of the color (0 to 100).")]
		public virtual int Black
		{
			get
			{
				int ktBlack = mColor.Black;
				GC.KeepAlive(this);
				return (ktBlack);
			}

			set
			{
				mColor.Black = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("The alpha opacity of the color (0 to 255).")]
		public virtual int Alpha
		{
			get
			{
				int alAlpha = mColor.Alpha;
				GC.KeepAlive(this);
				return (alAlpha);
			}

			set
			{
				mColor.Alpha = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("The native color space for the color.")]
		public virtual int ColorSpace
		{
			get
			{
				int avCS = mColor.ColorSpace;
				GC.KeepAlive(this);
				return (avCS);
			}
			
			set
			{
				// Changes the native color space directly; the component properties then read
				// whatever the native object reports.
				mColor.ColorSpace = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("The color as a System.Drawing.Color.")]
		public virtual Color Color
		{
			get
			{
				// Only red, green and blue are read, each by its own native call. FromArgb with
				// three arguments gives a fully opaque color, so Alpha is not carried over, and a
				// component outside 0 to 255 makes FromArgb throw ArgumentException.
				return Color.FromArgb(Red, Green, Blue);
			}

			set
			{
				// Three separate native writes. value.A is ignored, so this color's Alpha keeps
				// its current setting.
				Red = value.R;
				Green = value.G;
				Blue = value.B;
			}
		}
		#endregion
	}
}
