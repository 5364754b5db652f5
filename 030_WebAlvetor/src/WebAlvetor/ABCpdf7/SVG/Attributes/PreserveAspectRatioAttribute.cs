/*
 * Holds an SVG preserveAspectRatio setting and builds the matrix that maps a viewBox into a target
 * box. ParseValue keeps the first known keyword found in the attribute text, and GetTransform uses
 * the stored keyword to pick a uniform scale and an alignment offset.
 */
using System;
using System.Drawing.Drawing2D;

namespace WebAlvetor.ABCpdf7.SVG.Attributes
{
	internal class PreserveAspectRatioAttribute
	{
		/// <summary>
		/// Search order matters: "none" is tested first, and ParseValue keeps the first entry found
		/// anywhere in the text.
		/// </summary>
		protected static string[] mValues = 
			{
				"none", 
				"xMinYMin", "xMidYMin", "xMaxYMin",
				"xMaxYMax", "xMaxYMid", "xMidYMax", "xMidYMid",
				"xMinYMax", "xMinYMid"
			};

		/// <summary>
		/// Used when ParseValue is never called or finds no known keyword.
		/// </summary>
		private string mValue = "xMidYMid";

		public PreserveAspectRatioAttribute()
		{
		}

		/// <summary>
		/// Matches by substring, so text such as "xMidYMid slice" still selects "xMidYMid". A null
		/// string throws a NullReferenceException from IndexOf.
		/// </summary>
		public void ParseValue(string s)
		{
			for (int t = 0 ; t < mValues.Length ; ++t)
			{
				if (s.IndexOf(mValues[t]) >= 0)
				{
					mValue = mValues[t];
					return;
				}
			}
		}

		public Matrix GetTransform(XRect bbox, XRect viewBox)
		{
			Matrix matrix = new Matrix(1, 0, 0, 1, 0,0);

			float scale = 1;
			// The smaller of the two ratios is chosen, so the whole viewBox fits inside bbox. For
			// example, bbox 200x100 with viewBox 100x100 gives ratios 2 and 1, so scale is 1.
			if (bbox.Width / viewBox.Width <= bbox.Height/viewBox.Height)
				scale = (float)(bbox.Width / viewBox.Width);
			else
				scale = (float)(bbox.Height/viewBox.Height);

			switch (mValue)
			{
				// Scales x and y separately so the viewBox fills bbox exactly, then moves the
				// viewBox's left and bottom edges to the origin.
				case "none": matrix = new Matrix((float)bbox.Width / (float)viewBox.Width, 0, 0, (float)bbox.Height / (float)viewBox.Height, -(float)viewBox.Left * ((float)bbox.Width / (float)viewBox.Width), -(float)viewBox.Bottom * ((float)bbox.Height / (float)viewBox.Height)); break;
				case "xMinYMin": matrix = new Matrix((float)scale, 0,0, (float)scale, (float)(-viewBox.Left*scale),(float)(-viewBox.Bottom*scale)); break;
				case "xMidYMin": matrix = new Matrix((float)scale, 0, 0, (float)scale, (float)(-viewBox.Left * scale + (-viewBox.Width * scale + bbox.Width)/2), (float)(-viewBox.Bottom*scale)); break;
				case "xMaxYMin": matrix = new Matrix((float)scale, 0, 0, (float)scale, (float)(-viewBox.Left * scale - viewBox.Width * scale + bbox.Width), (float)(-viewBox.Bottom * scale)); break;

				case "xMinYMid": matrix = new Matrix((float)scale, 0, 0, (float)scale, (float)(-viewBox.Left * scale), (float)(-viewBox.Bottom*scale + (-viewBox.Height * scale + bbox.Height) / 2)); break;
				// The spare space is split evenly on each axis. With the example above and
				// Left=Bottom=0, x offset = (-100+200)/2 = 50 and y offset = (-100+100)/2 = 0.
				case "xMidYMid": matrix = new Matrix((float)scale, 0, 0, (float)scale, (float)(-viewBox.Left * scale + (-viewBox.Width * scale + bbox.Width) / 2), (float)(-viewBox.Bottom * scale + (-viewBox.Height * scale + bbox.Height) / 2)); break;
				case "xMaxYMid": matrix = new Matrix((float)scale, 0, 0, (float)scale, (float)(-viewBox.Left * scale - viewBox.Width * scale + bbox.Width), (float)(-viewBox.Bottom * scale + (-viewBox.Height * scale + bbox.Height) / 2)); break;

				case "xMinYMax": matrix = new Matrix((float)scale, 0, 0, (float)scale, (float)(-viewBox.Left * scale), (float)(-viewBox.Bottom * scale - viewBox.Height * scale + bbox.Height)); break;
				case "xMidYMax": matrix = new Matrix((float)scale, 0, 0, (float)scale, (float)(-viewBox.Left * scale + (-viewBox.Width * scale + bbox.Width) / 2), (float)(-viewBox.Bottom * scale - viewBox.Height * scale + bbox.Height)); break;
				case "xMaxYMax": matrix = new Matrix((float)scale, 0, 0, (float)scale, (float)(-viewBox.Left * scale - viewBox.Width * scale + bbox.Width), (float)(-viewBox.Bottom * scale - viewBox.Height * scale + bbox.Height)); break;

				default: break;
			}

			return matrix;
		}
	}
}
