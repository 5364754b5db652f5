/*
 * Holds a fixed SWF shape path: a style, a start point and an ordered list of straight or curved
 * edges, each ending at a point. It implements the morph-path interfaces so that morph consumers
 * can use it too, and every accessor that takes a ratio ignores it and returns the fixed
 * coordinates.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;

namespace WebAlvetor.FlashEngine {
	// SWF Path

	internal sealed class SwfPath : ISwfMorphPath<SwfFillStyle, SwfLineStyle, SwfPath.Edge, Point> {

		public SwfStyle<SwfFillStyle, SwfLineStyle> Style;

		public Point StartPoint;
		/// <summary>
		/// Reads the last edge's end, so an empty Edges list makes the indexer throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public Point EndPoint { get { return this.Edges[this.Edges.Count - 1].EndPoint; } }
		public List<Edge> Edges;

		public abstract class Edge : ISwfMorphEdge<Point> {

			public Point EndPoint;

			Point ISwfMorphEdge<Point>.EndPoint { get { return this.EndPoint; } set { this.EndPoint = value; } }
			/// <summary>
			/// The ratio is ignored, and the integer point widens to PointF through
			/// System.Drawing's implicit conversion.
			/// </summary>
			PointF ISwfMorphEdge<Point>.GetEndPoint(ushort ratio) { return this.EndPoint; }

			/// <summary>
			/// Lets callers tell lines from curves without type checks; only Curve reports false.
			/// </summary>
			public abstract bool Straight { get; }

		}

		public sealed class Curve : Edge, ISwfMorphFullCurve<Point, Point> {

			public Point ControlPoint;

			Point ISwfMorphFullCurve<Point, Point>.ControlPoint { get { return this.ControlPoint; } set { this.ControlPoint = value; } }
			PointF ISwfMorphFullCurve<Point, Point>.GetControlPoint(ushort ratio) { return this.ControlPoint; }
			/// <summary>
			/// The start point argument is not used; the stored control point comes back unchanged.
			/// </summary>
			Point ISwfMorphCurve<Point, Point>.GetControlPoint(Point startPoint) { return this.ControlPoint; }
			PointF ISwfMorphCurve<Point, Point>.GetControlPoint(ushort ratio, Point startPoint) { return this.ControlPoint; }

			public override bool Straight { get { return false; } }

		}

		public sealed class Line : Edge {

			public override bool Straight { get { return true; } }

		}

		SwfStyle<SwfFillStyle, SwfLineStyle> ISwfMorphPath<SwfFillStyle, SwfLineStyle, Edge, Point>.Style { get { return this.Style; } }
		Point ISwfMorphPath<SwfFillStyle, SwfLineStyle, Edge, Point>.StartPoint { get { return this.StartPoint; } }
		PointF ISwfMorphPath<SwfFillStyle, SwfLineStyle, Edge, Point>.GetStartPoint(ushort ratio) { return this.StartPoint; }
		PointF ISwfMorphPath<SwfFillStyle, SwfLineStyle, Edge, Point>.GetEndPoint(ushort ratio) { return this.EndPoint; }
		List<Edge> ISwfMorphPath<SwfFillStyle, SwfLineStyle, Edge, Point>.Edges { get { return this.Edges; } }

	}

}
