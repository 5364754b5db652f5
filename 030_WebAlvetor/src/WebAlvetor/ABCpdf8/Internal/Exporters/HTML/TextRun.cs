/*
 * Measures one run of PDF text for HTML export. It looks up the run's text object and CSS style
 * through the exporter, combines the text matrix with the page transform, and maps points built
 * from the run's total width and the font's ascent and descent through that transform to get
 * page-space edges and a baseline. Per-character offsets come from the text's widths scaled by
 * 0.01 and the run's CharSizes, multiplied by FontSize. All of the measuring happens in the
 * constructor, so the exporter must already know the run's object and style. Dispose releases the
 * combined transform.
 */
using System;
using System.Windows;
using System.Windows.Media;
using WebAlvetor.ABCpdf8.Helpers;
using WebAlvetor.ABCpdf8.Internal.Render;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.HTML
{
	internal sealed class TextRun : IDisposable
	{
		private PdfTextRun mPdfRun = null;
		private HTMLExporter mExporter;
		private TextObject mTextObject;
		private HTMLExporter.CssStyle mStyle;
		/// <summary>
		/// Owned by this run and released in Dispose. It is created from the text matrix, so no
		/// other object holds it.
		/// </summary>
		private XTransform mTransform;

		private double mLeft = 0;
		private double mRight = 0;
		private double mTop = 0;
		private double mBottom = 0;
		private double mBase = 0;

		private double mTotalWidth = 0;
		private double mTotalCharSize = 0;

		/// <summary>
		/// Zero means not yet computed. FontSize fills it on first use.
		/// </summary>
		private double mFontSize = 0;

		public TextRun(PdfTextRun inPdfRun, HTMLExporter inExporter, XTransform inPageTransform)
		{
			mPdfRun = inPdfRun;
			mExporter = inExporter;
			// Both lookups use the run's native info handle. A missing object or style throws, so
			// a constructed TextRun always has both.
			mTextObject = mExporter.GetHashableObject(mPdfRun.ManagedInfo.Info) as TextObject;
			if (mTextObject == null)
			{
				throw new InvalidOperationException("Could not retrieve object in text run.");
			}
			mStyle = mExporter.GetStyle(mPdfRun.ManagedInfo.Info);
			if (mStyle == null)
			{
				throw new InvalidOperationException("Could not retrieve style in text run.");
			}
			// The text matrix is multiplied by the page transform, so the combined transform takes
			// text space straight to page space.
			mTransform = mTextObject.Text.Matrix.NewTransform();
			mTransform.Multiply(inPageTransform);

			CalculatePos();
		}

		public void Dispose()
		{
			if (mTransform != null) mTransform.Dispose();
		}

		/// <summary>
		/// Sums the raw widths and scales the total by 0.01; for example, widths of 50 and 60 give
		/// 1.1. The second loop adds the run's CharSizes, the text's CharSpacing once per
		/// character, and the WordSpacing once for every space.
		/// </summary>
		private void CalculateCharWidths()
		{
			mTotalWidth = 0;
			for (int i = 0; i < NumChars; i++)
			{
				mTotalWidth += mTextObject.Text.Widths[i];
			}
			mTotalWidth *= 0.01;

			mTotalCharSize = 0;
			for (int i = 0; i < NumChars; i++)
			{
				mTotalCharSize += mPdfRun.CharSizes[i];
				mTotalCharSize += mTextObject.Text.CharSpacing;
				// Reads one character for each width entry, so the text must be at least as long
				// as the Widths array.
				if (mTextObject.Text.Text[i] == ' ')
				{
					mTotalCharSize += mTextObject.Text.WordSpacing;
				}
			}
		}

		private void CalculatePos()
		{
			CalculateCharWidths();
			// The origin gives the baseline, the ascent point gives the top, and the total width
			// at the descent gives the right and bottom. Left ends up as the value mapped from the
			// ascent point.
			mTransform.Map(0, 0, out mLeft, out mBase);
			mTransform.Map(0, Font.Ascent, out mLeft, out mTop);
			mTransform.Map(mTotalWidth, Font.Descent, out mRight, out mBottom);
		}

		public int NumChars
		{
			get { return mTextObject.Text.Widths.Length; }
		}

		public string Chars
		{
			get { return mTextObject.Text.Text; }
		}

		/// <summary>
		/// Scaled width minus CharSizes, in font-size units. For example, a width of 60 with a
		/// CharSizes value of 0.5 gives 0.1, which becomes 1.2 at a FontSize of 12.
		/// </summary>
		public double Pitch(int index)
		{
			if (index < 0 || index >= NumChars)
			{
				throw new ArgumentException("index"); 
			}
			double ret = (mTextObject.Text.Widths[index] * 0.01) - (mPdfRun.CharSizes[index]);
			return ret * FontSize;
		}

		/// <summary>
		/// Sums the widths of the characters before index, scales the sum, and adds CharSizes at
		/// index. Index 2 with widths 50 and 60 gives 1.1 plus CharSizes[2], times FontSize. Index
		/// must be below NumChars.
		/// </summary>
		public double WidthUpTo(int index)
		{
			if (index < 0 || index >= NumChars) 
			{
				throw new ArgumentException("index"); 
			}
			double ret = 0;
			for (int count = 0; count < index; count++)
			{
				ret += mTextObject.Text.Widths[count];
			}
			ret *= 0.01;
			ret += mPdfRun.CharSizes[index];
			return ret * FontSize;
		}

		public double FontSize
		{
			get
			{
				if (mFontSize > 0) return mFontSize;
				// A font size above 1 is used as it is. Otherwise the size comes from mapping a
				// unit vertical distance through the transform. A result of zero or less is not
				// cached, so it is recomputed on every call.
				mFontSize = mTextObject.Text.FontSize > 1 ? mTextObject.Text.FontSize : MappedDistance(1, true);
				return mFontSize;
			}
		}

		/// <summary>
		/// Maps a length of inVal along a single axis, using y when vertical is true and x
		/// otherwise.
		/// </summary>
		private double MappedDistance(double inVal, bool vertical)
		{
			if (!vertical)
			{
				return mTransform.MappedDistance(inVal, 0);
			}
			return mTransform.MappedDistance(0, inVal);
		}

		public PdfText.RenderingModeInfo RenderingMode
		{
			get { return mTextObject.Text.RenderingMode; }
		}

		public double SpaceWidth
		{
			get { return Font.SpaceWidth * FontSize; }
		}

		public double Left
		{
			get { return mLeft; }
		}

		public double Right
		{
			get { return mRight; }
		}

		public double Top
		{
			get { return mTop; }
		}

		public double Bottom
		{
			get { return mBottom; }
		}

		public double Base
		{
			get { return mBase; }
		}

		public PdfFont Font
		{
			get { return mStyle.Font; }
		}

		public uint Id
		{	
			get { return mTextObject.Id; }
		}

		public HTMLExporter.CssStyle Style
		{
			get { return mStyle; }
		}

		public PdfTextRun PdfRun
		{
			get { return mPdfRun; }
		}

		public PdfText Text	
		{
			get { return mTextObject.Text; }
		}

		public XTransform Transform	
		{
			get { return mTransform; }
		}
	}
}
