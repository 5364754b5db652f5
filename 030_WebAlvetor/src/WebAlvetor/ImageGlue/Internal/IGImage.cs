using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue.Internal.Config;

namespace WebAlvetor.ImageGlue.Internal
{
	/// <summary>
	/// Static class with methods that work on Image objects.
	/// </summary>
	internal static class IGImage
	{
		/// <summary>
		/// Encodes a palette name.
		/// </summary>
		/// <param name="inName">The name of the palette</param>
		/// <returns>An encoded palette name.</returns>
		public static string EncodePalette(string inName)
		{
			// With no colours and no data this yields only the name part, or an empty string when
			// the name is null or empty.
			return EncodePalette(inName, null);
		}

		/// <summary>
		/// Encodes a palette name and fixed color array.
		/// </summary>
		/// <param name="inName">The name of the palette</param>
		/// <param name="inFixedColors">The colors of the palette.</param>
		/// <returns>An encoded palette name.</returns>
		public static string EncodePalette(string inName, IEnumerable<XColor> inFixedColors)
		{
			return EncodePalette(inName, inFixedColors, null);
		}

		/// <summary>
		/// Encodes a palette name and fixed color array, and a data array for indexed images.
		/// </summary>
		/// <param name="inName">The name of the palette</param>
		/// <param name="inFixedColors">The colors of the palette.</param>
		/// <param name="inData">The data of the palette (required with indexed images).</param>
		/// <returns>An encoded palette name.</returns>
		public static string EncodePalette(string inName, IEnumerable<XColor> inFixedColors, byte[] inData)
		{
			// Output is a space-separated token list, e.g. "name web colors 2 c1 c2 data 3 hex
			// 0a1bff", with trailing spaces trimmed at the end.
			StringBuilder encoded = new StringBuilder();

			if (inName != null && inName.Length > 0)
			{
				encoded.AppendFormat("name {0} ", inName);
			}

			if (inFixedColors != null)
			{
				StringBuilder fixedColorsBuilder = new StringBuilder();
				int fixedColorsCount = 0;

				foreach (XColor color in inFixedColors)
				{
					fixedColorsCount += 1;
					// Each colour contributes its address string followed by a space, so the
					// sections stay separated when the data part follows.
					fixedColorsBuilder.AppendFormat("{0} ", color.mColor.AddressString);
				}

				// An enumerable that yields nothing writes no "colors" section at all, so an empty
				// list encodes the same as null.
				if (fixedColorsCount > 0)
				{
					encoded.AppendFormat("colors {0} {1}", fixedColorsCount, fixedColorsBuilder.ToString());
				}
			}

			if (inData != null)
			{
				StringBuilder dataBuilder = new StringBuilder();

				foreach (byte dataByte in inData)
				{
					// Two lowercase hex digits per byte with no separator, so three bytes 10, 27,
					// 255 become "0a1bff" and the text is always twice the byte count.
					dataBuilder.AppendFormat("{0}", dataByte.ToString("x2"));
				}

				// The byte count precedes the hex text, so a three-byte array writes "data 3 hex
				// 0a1bff". An empty array still writes "data 0 hex" once the trailing space is
				// trimmed.
				encoded.AppendFormat("data {0} hex {1}", inData.Length, dataBuilder.ToString());
			}

			return encoded.ToString().TrimEnd(' ');
		}
		/// <summary>
		/// A class used to modify the current transform and auto-rotate an
		/// image.
		/// </summary>
		internal class AutoTransformer : IDisposable
		{
			private XImage mImage;
			private Doc mDoc;
			private double[] mOrigTransformElements;
			private bool mTransformed;
			private string mOrigRect;

			/// <summary>
			/// Accepts an image and doc object (the image inside the doc) and an 
			/// IGRect telling us where to rotate the image - if the image needs
			/// rotating.
			/// </summary>
			public AutoTransformer(XImage inImage, Doc inDoc, IGRect inImageRect)
			{
				mImage = inImage;
				mDoc = inDoc;
				// The elements are captured before Rotate changes the transform, so Dispose can
				// put back exactly this state.
				mOrigTransformElements = mDoc.Transform.Elements;

				Rotate(inImageRect);
			}

			/// <summary>
			/// Transform an image rect to the rotated rect found using this
			/// AutoTransformer.
			/// </summary>
			public static IGRect MapRect(XImage inImage, IGRect inRect)
			{
                // Returns null when no auto-rotation applies, so callers must treat null as
                // meaning the rect is unchanged.
                if (inImage.Rotation != 0 && inImage.AutoRotate)
                {
                    XRect inputRect = new XRect(inRect.String);
                    XRect outputRect = new XRect();
                    XTransform transform = new XTransform();
                    // The rect is rotated about its bottom-left corner and then moved back so that
                    // this corner stays where it was.
                    transform.Rotate(inImage.Rotation, inputRect.Left, inputRect.Bottom);
                    transform.Map(inputRect, outputRect);
                    outputRect.Move(inputRect.Left - outputRect.Left, inputRect.Bottom - outputRect.Bottom);
                    return new IGRect(outputRect.String);
                }

				return null;
			}

			/// <summary>
			/// Modifies the transform on an image rect - to auto-rotate the image.
			/// </summary>
			/// <param name="inImageRect">The image rect containing the image.</param>
			private void Rotate(IGRect inImageRect)
			{
				if (mImage.Rotation != 0 && mImage.AutoRotate)
				{
                    // create a transform
                    XTransform transform = new XTransform();
                    // The rotation is negated and pivots on the top-left corner, unlike MapRect,
                    // which uses the positive angle and the bottom-left corner.
                    transform.Rotate(-mImage.Rotation, inImageRect.Left, inImageRect.Top);

                    // align the output rect
                    XRect output = new XRect();
                    transform.Map(mDoc.Rect, output);
                    // This translation pulls the rotated doc rect back onto its original top-left
                    // corner before the transform is applied to the doc.
                    transform.Translate(mDoc.Rect.Left - output.Left, mDoc.Rect.Top - output.Top);

                    // prepare the current transform
                    mDoc.Transform.PreCombine(transform);

                    // use the current transform, update mDoc.Rect.
                    mOrigRect = mDoc.Rect.String;
					transform.Invert();
                    // The inverse maps the rect into the rotated space, so that drawing into it
                    // through the new transform lands on the original area.
                    transform.Map(mDoc.Rect, mDoc.Rect);
                    
                    mTransformed = true;
				}
			}

			#region IDisposable Members
			public void Dispose()
			{
				Dispose(true);
			}

			private void Dispose(bool disposing)
			{
                if (disposing)
                {
                    if (mTransformed)
                    {
                        // The transform and rect are restored only if Rotate changed them, and
                        // the flag is cleared so that a second Dispose does nothing.
                        mDoc.Transform.Elements = mOrigTransformElements;
                        mDoc.Rect.String = mOrigRect;
                        mTransformed = false;
                    }
                }
			}
			#endregion
		}
	}
}
