/*
 * Base class for non-morph gradient fills that holds a matrix, the flags and the colour stop
 * records, and exposes them through the gradient interface.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	internal abstract class SwfGradientFillStyle : SwfFillStyle, ISwfFillStyle, ISwfGradientFillStyle, ISwfMorphFillStyle {
		public ISwfMatrix Matrix;
		public SwfGradientFlags GradientFlags;
		public SwfGradientRecord[] Records;
		protected SwfGradientFillStyle() { }

		ISwfMatrix ISwfGradientFillStyle.Matrix { get { return Matrix; } }
		SwfGradientFlags ISwfGradientFillStyle.GradientFlags { get { return GradientFlags; } }
		/// <summary>
		/// Hands out the array itself as the list, so changes to its elements show through, and
		/// because an array is fixed size, Add or Remove on it throws.
		/// </summary>
		IList<SwfGradientRecord> ISwfGradientFillStyle.Records { get { return Records; } }
	}
}
