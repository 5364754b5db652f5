/*
 * Copies each BoundingRect into a new RectangleF, keeping the input order; an empty sequence
 * yields an empty list.
 */
using System.Collections.Generic;
using WebAlvetor.ImageGlue8;

#pragma warning disable

internal sealed class RectangleConverter {
	
	internal static List<RectangleF> ToRectangles(IEnumerable<BoundingRect> rects) {
		List<RectangleF> result = new List<RectangleF>();
		foreach (BoundingRect rect in rects) {
			result.Add(new RectangleF(rect));
		}
		return result;
	}
}
