using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf4
{
	/// <summary>
	/// A style used to control text formatting.
	/// </summary>
	[Description("XTextStyle class."), Category("Component")]
	internal class XTextStyle : IDisposable
	{
		/// <summary>
		/// Handle to the native style; a null handle means it has already been released.
		/// </summary>
		NTextStyle		mStyle;
		/// <summary>
		/// When non-null, another object owns the native style and deletes it, so Dispose only lets
		/// go of the handle.
		/// </summary>
		object			mOwner;	//If non-null, the owner is responsible for deletion

		/// <summary>
		/// Wraps an existing native style. Pass a non-null owner when that owner handles deletion,
		/// or null to let this wrapper delete it.
		/// </summary>
		internal XTextStyle(NTextStyle ts, object inOwner) { mStyle = ts; mOwner = inOwner; }

		#region API

		/// <summary>
		/// Creates a new XTextStyle object.
		/// </summary>
		[Description("XTextStyle constructor."), Category("Settings")]
		public XTextStyle()
		{
			// Unlike the ABCpdf5 class, this constructor does not check for a null handle, so a
			// failed creation only shows up later, when the style is used.
			mStyle = NTextStyle.New();
			// A standalone style owns its native object, so Dispose deletes it.
			mOwner = null;
		}
		/// <summary>
		/// Destructor.
		/// </summary>
		[Description("XTextStyle destructor."), Category("Settings")]
		~XTextStyle() { Dispose(false); }
		/// <summary>
		/// Releases all resources used by this object.
		/// </summary>
		[Description("Dispose of the XTextStyle."), Category("Settings")]
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this);}
		/// <summary>
		/// Releases all resources used by this object.
		/// </summary>
		[Description("Dispose of the XTextStyle."), Category("Settings")]
		protected virtual void Dispose(bool disposing)
		{
			// Checking for a null handle makes repeated Dispose calls, and the finalizer after
			// Dispose, do nothing more.
			if (!mStyle.IsNull)
			{
				// A style with an owner is left for the owner to delete, so it is never freed
				// twice.
				if (mOwner == null)
					mStyle.Delete();
				// The empty handle marks this style as released for any later IsNull check.
				mStyle = new NTextStyle();
			}
			// Clearing the owner means a repeated Dispose cannot depend on it.
			mOwner = null;
			// Keeps the wrapper reachable until the native calls finish, so the finalizer cannot
			// run in the middle of them.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the XTextStyle.
		/// </summary>
		[Description("A string representation of the style."), Category("Settings")]
		public override string ToString() { return String; }

		/// <summary>
		/// Determines the appearance of the text (default is "").
		/// </summary>
		/// <remarks>
		/// See Text Appearance in the ABCpdf documentation for details on
		/// how to form a string.
		/// </remarks>
		[Description("A string representation of the style."), Category("Settings")]
		public virtual string String { get { string result = mStyle.String; GC.KeepAlive(this); return result; } set { mStyle.String = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines the font size to be used (default is 20).
		/// </summary>
		/// <remarks>
		/// Sizes are in points.
		/// </remarks>
		[Description("The text size (points)."), Category("Settings")]
		public virtual double Size { get { double result = mStyle.Size; GC.KeepAlive(this); return result; } set { mStyle.Size = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines the indent for the first line of each paragraph (default is 0).
		/// </summary>
		/// <remarks>
		/// Indents are in points.
		/// </remarks>
		[Description("The first line of paragraph indent (points)."), Category("Settings")]
		public virtual double Indent { get { double result = mStyle.Indent; GC.KeepAlive(this); return result; } set { mStyle.Indent = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines the inter-character spacing (default is 0).
		/// </summary>
		/// <remarks>
		/// Spacing is in points.
		/// </remarks>
		[Description("The inter-character spacing (points)."), Category("Settings")]
		public virtual double CharSpacing { get { double result = mStyle.CharSpacing; GC.KeepAlive(this); return result; } set { mStyle.CharSpacing = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines the inter-word spacing (default is 0).
		/// </summary>
		/// <remarks>
		/// Spacing is in points.
		/// </remarks>
		[Description("The inter-word spacing (points)."), Category("Settings")]
		public virtual double WordSpacing { get { double result = mStyle.WordSpacing; GC.KeepAlive(this); return result; } set { mStyle.WordSpacing = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines the inter-line spacing (default is 0).
		/// </summary>
		/// <remarks>
		/// Spacing is in points.
		/// </remarks>
		[Description("The inter-line spacing (points)."), Category("Settings")]
		public virtual double LineSpacing { get { double result = mStyle.LineSpacing; GC.KeepAlive(this); return result; } set { mStyle.LineSpacing = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines the inter-paragraph spacing (default is 0).
		/// </summary>
		/// <remarks>
		/// Spacing is in points.
		/// </remarks>
		[Description("The inter-paragraph spacing (points)."), Category("Settings")]
		public virtual double ParaSpacing { get { double result = mStyle.ParaSpacing; GC.KeepAlive(this); return result; } set { mStyle.ParaSpacing = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines whether and how to justify multi-line paragraphs.
		/// </summary>
		/// <remarks>	
		/// Zero indicates no justification while 0.5 indicates half
		/// justification.
		/// </remarks>
		[Description("The horizontal justification factor (0 to 1)."), Category("Settings")]
		public virtual double Justification { get { double result = mStyle.Justification; GC.KeepAlive(this); return result; } set { mStyle.Justification = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines whether to apply an underline (default is false).
		/// </summary>
		[Description("Whether to apply an underline."), Category("Settings")]
		public virtual bool Underline { get { bool result = mStyle.Underline; GC.KeepAlive(this); return result; } set { mStyle.Underline = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines whether to apply a strikethrough (default is false).
		/// </summary>
		[Description("Whether to apply a strikethrough."), Category("Settings")]
		public virtual bool Strike { get { bool result = mStyle.Strike; GC.KeepAlive(this); return result; } set { mStyle.Strike = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines whether to apply a double strikethrough (default is false).
		/// </summary>
		[Description("Whether to apply a double strikethrough."), Category("Settings")]
		public virtual bool Strike2 { get { bool result = mStyle.Strike2; GC.KeepAlive(this); return result; } set { mStyle.Strike2 = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines the width of outline to use, or zero to disable (default is 0).
		/// </summary>
		[Description("The width of outline to use."), Category("Settings")]
		public virtual double Outline { get { double result = mStyle.Outline; GC.KeepAlive(this); return result; } set { mStyle.Outline = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines whether to synthesize and apply an italic style.
		/// </summary>
		/// <remarks>
		/// Italicizes the text with a shear operation if required.
		/// All content is also italicized.
		/// </remarks>
		[Description("Whether to synthesize and apply an italic style."), Category("Settings")]
		public virtual bool Italic { get { bool result = mStyle.Italic; GC.KeepAlive(this); return result; } set { mStyle.Italic = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines whether to synthesize and apply a bold style.
		/// </summary>
		/// <remarks>
		/// Applies a stroke operation to the text if required.
		/// All content is also bolded.
		/// </remarks>
		[Description("Whether to synthesize and apply a bold style."), Category("Settings")]
		public virtual bool Bold { get { bool result = mStyle.Bold; GC.KeepAlive(this); return result; } set { mStyle.Bold = value; GC.KeepAlive(this); } }
		/// <summary>
		/// Determines the indent to apply to left-aligned text.
		/// </summary>
		[Description("The paragraph indent (points)."), Category("Settings")]
		public virtual double LeftMargin { get { double result = mStyle.LeftMargin; GC.KeepAlive(this); return result; } set { mStyle.LeftMargin = value; GC.KeepAlive(this); } }

		#endregion
	}
}
