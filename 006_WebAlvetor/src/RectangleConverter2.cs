/*
 * Builds a new list of ImageGlue9 RectangleF values, one per input RectangleD and in the same
 * order. An empty sequence gives an empty list.
 */
using System.Collections.Generic;

internal sealed class RectangleConverter2 {
	#region public methods

	internal static System.Collections.Generic.List<WebAlvetor.ImageGlue9.RectangleF> ToRectangles(System.Collections.Generic.IEnumerable<RectangleD> rectangles) {
		System.Collections.Generic.List<WebAlvetor.ImageGlue9.RectangleF> result;
		result = new System.Collections.Generic.List<WebAlvetor.ImageGlue9.RectangleF>();
		foreach (RectangleD rectangle in rectangles) result.Add(new WebAlvetor.ImageGlue9.RectangleF(rectangle));
		return result;
	}
	#endregion
}
