/*
 * Wraps native handles and turns SVG shapes into PDF content. XColor forwards each color channel
 * and its string form to a native NColor, and its finalizer deletes that color only when no owner
 * holds it. XSettings exposes two process-wide values from NSettings. ConversionUtils turns a
 * string of four space-separated numbers into doubles or a bracketed quad-point list. Group pushes
 * its attribute level while its children are parsed, restyled or drawn and releases it afterwards,
 * and Ellipse reads its centre and radii and emits four Bézier curves into the PDF content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.SVG.Attributes;

namespace WebAlvetor.ABCpdf3
{
	// ------------------------------------------------------------
	/// <summary>
	/// XColor Class.
	/// </summary>
	[Category("Component")]
	[Description("XColor Class.")]
	class XColor
	{
		/// <summary>
		/// Native color that every property below reads and writes.
		/// </summary>
		NColor mColor;
		/// <summary>
		/// Null when this wrapper created the native color and must delete it; non-null when
		/// another object owns it.
		/// </summary>
		object mOwner;

		/// <summary>
		/// Wraps an existing native color; passing the owning object leaves deletion to that owner
		/// instead of this finalizer.
		/// </summary>
		internal XColor(NColor color, object inOwner)
		{
			mColor = color;
			mOwner = inOwner;
		}
		
		/// <summary>
		/// XColor constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XColor constructor.")]
		public XColor()
		{
			// Allocates a fresh native color that this wrapper owns, since mOwner stays null.
			mColor = NColor.New();
			mOwner = null;
		}
		
		/// <summary>
		/// XColor destructor.
		/// </summary>
		[Category("Settings")]
		[Description("XColor destructor.")]
		~XColor()
		{
			// Deletes only an owned, still-live native color and then clears the handle, so a
			// borrowed color outlives its wrapper.
			if (!mColor.IsNull && mOwner == null)
			{
				mColor.Delete();
				mColor = default(NColor);
			}
			GC.KeepAlive(this);
		}
	
		/// <summary>
		/// A string representation of the color.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the color.")]
		public override string ToString()
		{
			return String;
		}
	
		/// <summary>
		/// A string representation of the color.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the color.")]
		public virtual string String
		{
			get
			{
				string ret = mColor.String;
				// Keeps the wrapper reachable until the native read returns, so the finalizer
				// cannot delete mColor during the call; every native access below follows the same
				// pattern.
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mColor.String = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The red intensity of the color [0..255].
		/// </summary>
		[Category("RGB Settings")]
		[Description("The red intensity of the color (0 to 255).")]
		public virtual int Red
		{
			get
			{
				int ret = mColor.Red;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mColor.Red = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The green intensity of the color [0..255].
		/// </summary>
		[Category("RGB Settings")]
		[Description("The green intensity of the color (0 to 255).")]
		public virtual int Green
		{
			get
			{
				int ret = mColor.Green;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mColor.Green = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The blue intensity of the color [0..255].
		/// </summary>
		[Category("RGB Settings")]
		[Description("The blue intensity of the color (0 to 255).")]
		public virtual int Blue
		{
			get
			{
				int ret = mColor.Blue;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mColor.Blue = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The gray intensity of the color [0..255].
		/// </summary>
		[Category("Grayscale Settings")]
		[Description("The gray intensity of the color (0 to 255).")]
		public virtual int Gray
		{
			get
			{
				int ret = mColor.Gray;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mColor.Gray = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The cyan intensity of the color [0..100].
		/// </summary>
		[Category("CMYK Settings")]
		[Description("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan
		{
			get
			{
				int ret = mColor.Cyan;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mColor.Cyan = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The magenta intensity of the color [0..100].
		/// </summary>
		[Category("CMYK Settings")]
		[Description("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta
		{
			get
			{
				int ret = mColor.Magenta;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mColor.Magenta = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The yellow intensity of the color [0..100].
		/// </summary>
		[Category("CMYK Settings")]
		[Description("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow
		{
			get
			{
				int ret = mColor.Yellow;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mColor.Yellow = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The black intensity of the color [0..100].
		/// </summary>
		[Category("CMYK Settings")]
		[Description("The black intensity of the color (0 to 100).")]
		public virtual int Black
		{
			get
			{
				int ret = mColor.Black;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mColor.Black = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The native color space for the color.
		/// </summary>
		[Category("Settings")]
		[Description("The native color space for the color.")]
		public virtual int ColorSpace
		{
			get
			{
				int ret = mColor.ColorSpace;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mColor.ColorSpace = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The color as a System.Drawing.Color.
		/// </summary>
		[Category("Settings")]
		[Description("The color as a System.Drawing.Color.")]
		public virtual Color Color
		{
			get
			{
				// Builds an opaque color from the three virtual channel getters; System.Drawing
				// throws ArgumentException if any channel lies outside 0 to 255.
				return Color.FromArgb(Red, Green, Blue);
			}
			set
			{
				// Writes the channels one at a time through the virtual setters, and the alpha of
				// the incoming color is dropped.
				Red = value.R;
				Green = value.G;
				Blue = value.B;
			}
		}
	}
}

namespace WebAlvetor.ABCpdf
{
	// ------------------------------------------------------------
	/// <summary>
	/// XSettings Class.
	/// </summary>
	[Category("Component")]
	[Description("XSettings Class.")]
	class XSettings
	{
		/// <summary>
		/// The current license for the software.
		/// </summary>
		[Category("Settings")]
		[Description("The current license for the software.")]
		public static string License
		{
			// Static pass-through, so a change applies to every user of NSettings in the process
			// rather than to one document.
			get { return NSettings.License; }
			set { NSettings.License = value; }
		}

		/// <summary>
		/// Like License, reads and writes the shared NSettings value directly, with no local copy.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to log errors in the Application Event Log.")]
		public static bool LogErrors
		{
			get { return NSettings.LogErrors; }
			set { NSettings.LogErrors = value; }
		}

	}
}

namespace WebAlvetor.ABCpdf8.Internal
{
	// -------------------------------------------------------------------
	static class ConversionUtils
	{
		/// <summary>
		/// Only the space character separates values; runs of spaces produce empty entries, which
		/// the split drops.
		/// </summary>
		static readonly char[] sSpace = new char[] { ' ' };

		public static double[] RectToDoubles(string rect)
		{
			// The limit of five pieces lets extra tokens show up as a fifth entry, so anything
			// other than exactly four numbers returns null; an empty string yields no entries and
			// also returns null.
			string[] strings = rect.Split(sSpace, 5, StringSplitOptions.RemoveEmptyEntries);
			if (strings.Length != 4)
			{
				return null;
			}
			double[] values = new double[4];
			try
			{
				for (int i = 0; i < 4; ++i)
				{
					// Uses the invariant culture, so a dot is the decimal separator whatever the
					// thread culture; for example "0 0 612 792" becomes {0, 0, 612, 792}.
					values[i] = double.Parse(strings[i], System.Globalization.NumberFormatInfo.InvariantInfo);
				}
			}
			catch (Exception e)
			{
				// Malformed or out-of-range numbers map to null, as a wrong token count does; any
				// other exception propagates unchanged.
				if (e is FormatException || e is OverflowException)
				{
					return null;
				}
				throw;
			}

			return values;
		}

		public static string RectToQuadPoints(string rect)
		{
			double[] values = RectToDoubles(rect);
			if (values == null || values.Length < 4)
			{
				return null;
			}

			// Normalizes the corners so the rectangle may be given in either order: y1 takes the
			// larger y and y2 the smaller.
			double x1 = Math.Min(values[0], values[2]);
			double x2 = Math.Max(values[0], values[2]);
			double y1 = Math.Max(values[1], values[3]);
			double y2 = Math.Min(values[1], values[3]);

			// Emits four corner pairs, the larger-y pair first: "10 20 30 5" gives x1=10, y1=20,
			// x2=30, y2=5 and so "[10 20 30 20 10 5 30 5]"; up to five decimals are kept and
			// trailing zeros are dropped.
			return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
				"[{0:0.#####} {1:0.#####} {2:0.#####} {1:0.#####} {0:0.#####} {3:0.#####} {2:0.#####} {3:0.#####}]",
				x1, y1, x2, y2);
		}
	}
}

namespace WebAlvetor.ABCpdf8.SVG.Elements
{
	// -------------------------------------------------------------------
	/*
	 * <g/>
	 */
	sealed class Group : Container
	{
		/// <summary>
		/// Attribute level read from this group's own element, reapplied whenever its children are
		/// restyled or drawn.
		/// </summary>
		AttributesLevel mLevel;

		public Group(SVGElement parent) : base(parent, new ReparsedStyles()) { Read(); }

		public override void Read()
		{
			// The level is captured before the children are parsed, so they inherit this group's
			// attributes while ParseContent runs; the ReleaseLevel at the end keeps the shared
			// stack balanced.
			mLevel = mDoc.Attributes.ReadLevel(mReader);

			base.Read();

			mDoc.ParseContent("g", this, mElements);

			mDoc.Attributes.ReleaseLevel();
		}

		protected override void ReparseStyleInternal(InheritedAttributes inherited, ReparsedStyles oldStyles)
		{
			// A null level means nothing is pushed, and then nothing is released afterwards, which
			// keeps pushes and releases paired.
			if (mLevel != null)
			{
				inherited.AddLevel(mLevel);
			}

			// Restyles with the level in place so the children see the group's inherited
			// attributes.
			ReparseStyleInternal(inherited, oldStyles, false);

			if (mLevel != null)
			{
				inherited.ReleaseLevel();
			}
		}

		public override void UndoReparseStyle(ReparsedStyles oldStyles)
		{
			UndoReparseStyle(oldStyles, false);
		}

		public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
			// The level is pushed before restyling and drawing, and it is released only at the
			// very end, in reverse order of setup.
			if (attributes != null && mLevel != null)
			{
				attributes.AddLevel(mLevel);
			}

			// With no attribute collection there is nothing to restyle, so prevStyles stays null
			// and the undo step below is skipped.
			ReparsedStyles prevStyles = attributes == null ? null : ReparseStyle(attributes);

			// Saving state limits the group's transform to its children; RestoreState below
			// removes it before the next sibling draws.
			content.SaveState();

			if (mMatrix != null)
				content.Transform(mMatrix);

			for (int i = 0; i < mElements.Count; ++i)
			{
				SVGElement element = mElements[i];
				// Hidden children are skipped unless the document options ask for invisible
				// elements to be drawn.
				if (element.Visible || mDoc.SVGOptions.DrawInvisible)
				{
					element.ToPDF(content, p, attributes);
				}
			}

			content.RestoreState();

			if (prevStyles != null)
			{
				UndoReparseStyle(prevStyles);
			}

			if (attributes != null && mLevel != null)
			{
				attributes.ReleaseLevel();
			}
		}
	}
	
	// -------------------------------------------------------------------
	/*
	 * <ellipse/>
	 */
	sealed class Ellipse : Graphics
	{
		/// <summary>
		/// Each length defaults to zero, so a missing attribute leaves the centre at the origin or
		/// the radius at zero.
		/// </summary>
		SVG.Attributes.LengthAttribute mCx = new SVG.Attributes.LengthAttribute(0);
		SVG.Attributes.LengthAttribute mCy = new SVG.Attributes.LengthAttribute(0);
		SVG.Attributes.LengthAttribute mRx = new SVG.Attributes.LengthAttribute(0);
		SVG.Attributes.LengthAttribute mRy = new SVG.Attributes.LengthAttribute(0);
		
		public Ellipse(SVGElement parent) : base(parent, new ReparsedStyles()) { mElementType = "ellipse"; Read(); }
		
		public override void Read()
		{
			base.Read();
			
			if (mReader.HasAttributes)
			{
				string val = "";
				while (mReader.MoveToNextAttribute())
				{
					val = mReader.Value;
					// Only the four geometry attributes are taken here; this loop ignores any
					// other names.
					switch (mReader.Name)
					{
						case "cx": mCx = SVG.Attributes.LengthAttribute.Parse(val); break;
						case "cy": mCy = SVG.Attributes.LengthAttribute.Parse(val); break;
						case "rx": mRx = SVG.Attributes.LengthAttribute.Parse(val); break;
						case "ry": mRy = SVG.Attributes.LengthAttribute.Parse(val); break;
					}
				}
				// Moves the reader back from the last attribute to the element node, so later
				// reading continues from the element.
				mReader.MoveToElement();
			}
		}
		
		public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
			ReparsedStyles prevStyles = attributes == null ? null : ReparseStyle(attributes);

			content.SaveState();

			// Horizontal lengths resolve against the box width and vertical ones against its
			// height, so percentages follow their own axis.
			double cx = mCx.ToPixels(p.BBox.Width);
			double cy = mCy.ToPixels(p.BBox.Height);
			double rx = mRx.ToPixels(p.BBox.Width);
			double ry = mRy.ToPixels(p.BBox.Height);

			// Bounding box from the centre and radii: cx=50 and rx=20 give Left 30 and Width 40.
			mBBox = new XRect();
			mBBox.Left = cx - rx;
			mBBox.Bottom = cy - ry;
			mBBox.Width = 2 * rx;
			mBBox.Height = 2 * ry;

			PaintOperation op = SetStyle(content);
			// Builds the path only when the style paints something; Paint still runs with the
			// returned operation either way.
			if (op != PaintOperation.None)
			{
				// Control-point offset as a fraction of each radius, so rx=20 puts the control
				// points 11.04 from the axis. Each of the four curves covers one quadrant, going
				// from (cx+rx, cy) through (cx, cy+ry), (cx-rx, cy) and (cx, cy-ry) and back to
				// the start.
				double kappa = 0.552;
				
				content.Move(cx + rx, cy);
				content.Bezier(cx + rx, cy + ry * kappa, cx + rx * kappa, cy + ry, cx, cy + ry);
				content.Bezier(cx - rx * kappa, cy + ry, cx - rx, cy + ry * kappa, cx - rx, cy);
				content.Bezier(cx - rx, cy - ry * kappa, cx - rx * kappa, cy - ry, cx, cy - ry);
				content.Bezier(cx + rx * kappa, cy - ry, cx + rx, cy - ry * kappa, cx + rx, cy);
			}
			Paint(content, op);

			// Restores the styles swapped in by ReparseStyle, so siblings start again from the
			// inherited styles.
			if (prevStyles != null)
			{
				UndoReparseStyle(prevStyles);
			}
		}
	}
}
