/*
 * Wraps one NTextStyle and exposes its text form, size, spacing, margin, justification and
 * decoration settings as properties. Each property reads or writes the wrapped style directly and
 * caches nothing. Whether this wrapper deletes the style is set by mOwner: the public constructor
 * creates a fresh style with no owner, while the internal constructor wraps an existing style on
 * behalf of an owner. Every accessor ends with GC.KeepAlive(this), so the finalizer, which can
 * delete the style, cannot run while a call on mStyle is still in progress.
 */
using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf3
{
	// **************** XTextStyle ****************
	[Category("Component"),Description("XTextStyle class.")]
	internal class XTextStyle
	{
		/// <summary>
		/// The wrapped style; every property below goes straight to this object.
		/// </summary>
		private WebAlvetor.ABCpdf8.Internal.NTextStyle mStyle;
		/// <summary>
		/// When this is non-null, another object holds the style and the finalizer leaves it alone.
		/// When it is null, this wrapper is responsible for deleting the style.
		/// </summary>
		private object mOwner;
		
		/// <summary>
		/// Passing a non-null inOwner stops this wrapper's finalizer from deleting ts while the
		/// owner may still be using it.
		/// </summary>
		internal XTextStyle(WebAlvetor.ABCpdf8.Internal.NTextStyle ts, object inOwner)
		{
			mStyle = ts;
			mOwner = inOwner;
		}

		[Category("Settings"),Description("XTextStyle constructor.")]
		public XTextStyle()
		{
			// The new style has no owner, so this instance's finalizer deletes it.
			mStyle = WebAlvetor.ABCpdf8.Internal.NTextStyle.New();
			mOwner = null;
		}

		[Category("Settings"),Description("XTextStyle destructor.")]
		~XTextStyle()
		{
			// The style is deleted only when it is non-null and has no owner. mStyle is then
			// replaced with a default-constructed NTextStyle, so no handle to the deleted style is
			// kept.
			if (!mStyle.IsNull && mOwner == null)
			{
				mStyle.Delete();
				mStyle = new WebAlvetor.ABCpdf8.Internal.NTextStyle();
			}
			GC.KeepAlive(this);
		}
	    
		[Category("Settings"),Description("A string representation of the style.")]
		public override string ToString()
		{
			// Returns the same text as the String property, so formatting and debugger views show
			// the style's text form.
			return(String);
		}
	    
		[Category("Settings"),Description("A string representation of the style.")]
		public virtual string String
		{
			get
			{
				// Reading into a local first lets KeepAlive run after the call on mStyle and
				// before the return. Every getter below follows the same order.
				string ret = mStyle.String;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				// Setters write first and call KeepAlive afterwards, so the wrapper stays
				// reachable until the write finishes.
				mStyle.String = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("The text size (points).")]
		public virtual double Size
		{
			get
			{
				double ret = mStyle.Size;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.Size = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("The first line of paragraph indent (points).")]
		public virtual double Indent
		{
			get
			{
				double ret = mStyle.Indent;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.Indent = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("The inter-character spacing (points).")]
		public virtual double CharSpacing
		{
			get
			{
				double ret = mStyle.CharSpacing;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.CharSpacing = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("The inter-word spacing (points).")]
		public virtual double WordSpacing
		{
			get
			{
				double ret = mStyle.WordSpacing;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.WordSpacing = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("The inter-line spacing (points).")]
		public virtual double LineSpacing
		{
			get
			{
				double ret = mStyle.LineSpacing;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.LineSpacing = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("The inter-paragraph spacing (points).")]
		public virtual double ParaSpacing
		{
			get
			{
				double ret = mStyle.ParaSpacing;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.ParaSpacing = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("The horizontal justification factor (0 to 1).")]
		public virtual double Justification
		{
			get
			{
				// No range check is made here. The value passes to and from mStyle unchanged.
				double ret = mStyle.Justification;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.Justification = value;
				GC.KeepAlive(this);
			}
		}
		
		[Category("Settings"),Description("Whether to apply an underline.")]
		public virtual bool Underline
		{
			get
			{
				bool ret = mStyle.Underline;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.Underline = value;
				GC.KeepAlive(this);
			}
		}
		
		[Category("Settings"),Description("Whether to apply a strikethrough.")]
		public virtual bool Strike
		{
			get
			{
				bool ret = mStyle.Strike;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.Strike = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("Whether to apply a double strikethrough.")]
		public virtual bool Strike2
		{
			get
			{
				bool ret = mStyle.Strike2;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.Strike2 = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("The width of outline to use.")]
		public virtual double Outline
		{
			get
			{
				double ret = mStyle.Outline;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.Outline = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("Whether to synthesize and apply an italic style.")]
		public virtual bool Italic
		{
			get
			{
				bool ret = mStyle.Italic;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.Italic = value;
				GC.KeepAlive(this);
			}
		}
	    
		[Category("Settings"),Description("Whether to synthesize and apply a bold style.")]
		public virtual bool Bold
		{
			get
			{
				bool ret = mStyle.Bold;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.Bold = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),Description("The paragraph indent (points).")]
		public virtual double LeftMargin
		{
			get
			{
				double ret = mStyle.LeftMargin;
				GC.KeepAlive(this);
				return(ret);
			}
			set
			{
				mStyle.LeftMargin = value;
				GC.KeepAlive(this);
			}
		}
	}
}
