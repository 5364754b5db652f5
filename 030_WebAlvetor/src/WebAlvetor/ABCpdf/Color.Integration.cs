using System;
using System.Runtime.ConstrainedExecution;
using System.Web;
using System.Security.Cryptography;
using System.Security.Permissions;

using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace WebAlvetor.ABCpdf
{
	/// <summary>
	/// XColor Class.
	/// </summary>
	[
	Description("XColor Class."),
	Category("Component")
	]
	internal class XColor
	{
		/// <summary>
		/// Native color handle. It is freed only by the finalizer, because this class has no
		/// Dispose.
		/// </summary>
		WebAlvetor.ABCpdf8.Internal.NColor mColor;
		/// <summary>
		/// Non-null when another object owns the native color. In that case the finalizer leaves
		/// the color undeleted.
		/// </summary>
		object mOwner;

		internal XColor(WebAlvetor.ABCpdf8.Internal.NColor color, object inOwner)
		{
			mColor = color;
			mOwner = inOwner;
		}

		/// <summary>
		/// XColor constructor.
		/// </summary>
		[
		Description("XColor constructor."),
		Category("Settings")
		]
		public XColor()
		{
			mColor = WebAlvetor.ABCpdf8.Internal.NColor.New();
			mOwner = null;
		}

		/// <summary>
		/// XColor destructor.
		/// </summary>
		[
		Description("XColor destructor."),
		Category("Settings")
		]
		~XColor()
		{
			// Deletes only a color this wrapper owns. A borrowed handle stays valid for its owner.
			if (!mColor.IsNull && mOwner == null)
			{
				mColor.Delete();
				// Resetting to an empty handle means a repeat run skips Delete.
				mColor = new WebAlvetor.ABCpdf8.Internal.NColor();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the color.
		/// </summary>
		[ 
		Description("A string representation of the color."),
		Category("Settings")
		]
		public override string ToString()
		{
			return this.String;
		}

		/// <summary>
		/// A string representation of the color.
		/// </summary>
		[ 
		Description("A string representation of the color."),
		Category("Settings")
		]
		public virtual string String
		{
			get
			{
				string result = mColor.String;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.String = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The red intensity of the color (0 to 255).
		/// </summary>
		[ 
		Description("The red intensity of the color (0 to 255)."),
		Category("Settings")
		]
		public virtual int Red
		{
			get
			{
				int result = mColor.Red;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Red = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The green intensity of the color (0 to 255).
		/// </summary>
		[ 
		Description("The green intensity of the color (0 to 255)."),
		Category("Settings")
		]
		public virtual int Green
		{
			get
			{
				int result = mColor.Green;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Green = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The blue intensity of the color (0 to 255).
		/// </summary>
		[ 
		Description("The blue intensity of the color (0 to 255)."),
		Category("Settings")
		]
		public virtual int Blue
		{
			get
			{
				int result = mColor.Blue;
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				mColor.Blue = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The color as a System.Drawing.Color.
		/// </summary>
		[ 
		Description("The color as a System.Drawing.Color."),
		Category("Settings")
		]
		public virtual System.Drawing.Color Color
		{
			get
			{
				// Alpha is not read, so the result is always opaque. FromArgb throws if a channel
				// lies outside 0 to 255.
				return Color.FromArgb(this.Red, this.Green, this.Blue);
			}
			set
			{
				// Only the red, green and blue channels are written, and the alpha of the incoming
				// color is dropped.
				this.Red = value.R;
				this.Green = value.G;
				this.Blue = value.B;
			}
		}
	}
}
