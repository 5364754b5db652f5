/*
 * A path renderer that adds arrowheads to the ends of recorded subpaths. Before the base begin
 * runs, FindSubpaths splits the path at MoveTo verbs and hands each range to ProcessSubpath.
 * ProcessSubpath records an ArrowMark for each valid cap, with the direction found where the path
 * crosses a circle around the tip, and then trims the path back by each cap's inset. The
 * arrowheads list carries these marks to DrawArrowheads, which runs on end and replays each cap's
 * fill and stroke shapes into the target under a placement built from tip, angle and line width.
 */
using System;
using System.Collections.Generic;

internal sealed class LineEndDecorator : PathRenderer
{
	public ArrowShape startCap;

	public ArrowShape endCap;

	public RectangleD startBounds;

	public RectangleD endBounds;

	public double lineWidth;

	public double arrowSize;

	private string colorOperator;

	public List<LineEndDecorator.ArrowMark> arrowheads = new List<LineEndDecorator.ArrowMark>();

	public LineEndDecorator(DrawingRecorder a, ArrowShape b, ArrowShape e, double g, string i, double m) : base(a)
	{
		this.startCap = b;
		this.endCap = e;
		// The cap's extent at line width g; a null cap leaves a default rectangle, which is never
		// read because that cap is skipped.
		this.startBounds = (b == null) ? default(RectangleD) : b.ComputeBounds(g);
		this.endBounds = (e == null) ? default(RectangleD) : e.ComputeBounds(g);
		this.lineWidth = g;
		this.arrowSize = m;
		this.colorOperator = i;
		this.arrowheads = new List<LineEndDecorator.ArrowMark>();
	}

	public override void OnBegin()
	{
		// Marks are recorded and the path is trimmed before the base begin runs.
		this.FindSubpaths();
		base.OnBegin();
	}

	public override void OnEnd()
	{
		this.DrawArrowheads();
		base.OnBegin();
	}

	private void FindSubpaths()
	{
		// -1 means no subpath start is pending.
		int start = -1;
		CodeStreamCursor cursor = new CodeStreamCursor(this.path);
		do
		{
			if (cursor.GetOperatorType() == GeometryPath.PathVerb.MoveTo)
			{
				if (start >= 0)
				{
					// A new MoveTo ends the previous subpath at the element just before it.
					this.ProcessSubpath(start, cursor.Position - 1);
				}
				start = cursor.Position;
			}
			else if (cursor.HasContinuation())
			{
				// At a continuation, only a LineTo that directly follows a MoveTo is processed, up
				// to and including itself; other pending subpaths are dropped. MovePrevious and
				// MoveNext put the cursor back where it was.
				bool flag = false;
				if (cursor.GetOperatorType() == GeometryPath.PathVerb.LineTo && cursor.MovePrevious())
				{
					flag = (cursor.GetOperatorType() == GeometryPath.PathVerb.MoveTo);
					cursor.MoveNext();
				}
				if (flag && start >= 0)
				{
					this.ProcessSubpath(start, cursor.Position);
				}
				start = -1;
			}
		}
		while (cursor.MoveNext());
		// A subpath still open at the end of the path runs to the last element.
		if (start >= 0)
		{
			this.ProcessSubpath(start, cursor.Position - 1);
		}
	}

	private void ProcessSubpath(int a, int b)
	{
		// The cursor is confined to elements a through b.
		CodeStreamCursor cursor = new CodeStreamCursor(this.path, a, a, b);
		// A range with no element after its start yields no marks and no trimming.
		if (!cursor.MoveNext())
		{
			return;
		}
		if (this.startCap != null && this.startCap.HasValidScale())
		{
			Point2D tip = cursor.GetPrevious();
			// The search radius is the larger of the bounds' left and right distances from 0,
			// times arrowSize: X -3 and Width 5 give max(3, 2) = 3.
			double reach = Math.Max(Math.Abs(this.startBounds.X), Math.Abs(this.startBounds.X + this.startBounds.Width));
			Point2D basePoint = this.FindArrowBase(cursor, tip, reach * this.arrowSize, CodeStreamCursor.SeekMode.Start);
			// The angle points from the base toward the tip, along the path's direction at that
			// end.
			double angle = Math.Atan2(tip.Y - basePoint.Y, tip.X - basePoint.X);
			this.arrowheads.Add(new LineEndDecorator.ArrowMark(this.startCap, tip, angle, this.lineWidth));
		}
		if (this.endCap != null && this.endCap.HasValidScale())
		{
			cursor.SeekTo(CodeStreamCursor.SeekMode.End);
			Point2D tip2 = cursor.GetEndValue();
			double reach2 = Math.Max(Math.Abs(this.endBounds.X), Math.Abs(this.endBounds.X + this.endBounds.Width));
			Point2D basePoint2 = this.FindArrowBase(cursor, tip2, reach2 * this.arrowSize, CodeStreamCursor.SeekMode.End);
			double angle2 = Math.Atan2(tip2.Y - basePoint2.Y, tip2.X - basePoint2.X);
			this.arrowheads.Add(new LineEndDecorator.ArrowMark(this.endCap, tip2, angle2, this.lineWidth));
		}
		// Trimming runs after both marks are recorded, so the tips and angles come from the
		// untrimmed path.
		if (this.startCap != null && this.startCap.HasValidScale())
		{
			// The inset is scaled by line width, both cap scales and arrowSize: 0.5 × 2 × 1 × 1 ×
			// 3 gives 3.
			double inset = this.startCap.GetInset() * this.lineWidth * this.startCap.GetScaleX() * this.startCap.GetScaleY() * this.arrowSize;
			if (!MathUtil.IsNearMinimum(inset))
			{
				cursor.SeekTo(CodeStreamCursor.SeekMode.Start);
				cursor.MoveNext();
				this.TrimPath(cursor, cursor.GetPrevious(), inset, CodeStreamCursor.SeekMode.Start);
			}
		}
		if (this.endCap != null && this.endCap.HasValidScale())
		{
			double inset2 = this.endCap.GetInset() * this.lineWidth * this.endCap.GetScaleX() * this.endCap.GetScaleY() * this.arrowSize;
			if (!MathUtil.IsNearMinimum(inset2))
			{
				cursor.SeekTo(CodeStreamCursor.SeekMode.End);
				this.TrimPath(cursor, cursor.GetEndValue(), inset2, CodeStreamCursor.SeekMode.End);
			}
		}
	}

	private Point2D FindArrowBase(CodeStreamCursor a, Point2D b, double e, CodeStreamCursor.SeekMode g)
	{
		// Walks segments forward from the start or backward from the end until one crosses the
		// circle of radius e around the tip.
		a.SeekTo(g);
		if (g == CodeStreamCursor.SeekMode.Start)
		{
			a.MoveNext();
		}
		Point2D result = b;
		Circle circle = new Circle(b.X, b.Y, e);
		int step = (g == CodeStreamCursor.SeekMode.Start) ? 1 : -1;
		do
		{
			// If no segment crosses the circle, the result is the last segment point the walk
			// visited.
			result = (step > 0) ? a.GetEndValue() : a.GetPrevious();
			bool flag = circle.Contains(a.GetPrevious());
			bool flag2 = circle.Contains(a.GetEndValue());
			if (flag != flag2)
			{
				// A straight segment takes its first line intersection; a curve uses the curve
				// intersection with tolerance 0.001 and keeps the earlier point if none is found.
				if (a.IsDirect())
				{
					Point2D? first = null;
					Point2D? second = null;
					circle.Intersect(a.GetPrevious(), a.GetEndValue(), ref first, ref second);
					result = first.Value;
				}
				if (!a.IsIndirect())
				{
					break;
				}
				BezierCurve curve = new BezierCurve(a.GetPrevious(), a.GetCurrent(), a.GetNext(), a.GetEndValue());
				Point2D? hit = circle.Intersect(curve, g == CodeStreamCursor.SeekMode.Start, 0.001);
				result = hit.GetValueOrDefault(result);
				break;
			}
		}
		while (a.Skip(step) == step);
		return result;
	}

	private void TrimPath(CodeStreamCursor a, Point2D b, double e, CodeStreamCursor.SeekMode g)
	{
		a.SeekTo(g);
		if (g == CodeStreamCursor.SeekMode.Start)
		{
			a.MoveNext();
		}
		Circle circle = new Circle(b.X, b.Y, e);
		int step = (g == CodeStreamCursor.SeekMode.Start) ? 1 : -1;
		// The starting position is kept so the segments lying wholly inside the circle can be
		// revisited afterwards.
		int startPosition = a.Position;
		Point2D? cut = null;
		do
		{
			bool flag = circle.Contains(a.GetPrevious());
			bool flag2 = circle.Contains(a.GetEndValue());
			// A segment wholly outside the circle ends the trim.
			if (!flag && !flag2)
			{
				break;
			}
			if (flag != flag2)
			{
				if (a.IsDirect())
				{
					Point2D? second = null;
					// On a straight crossing segment, the endpoint nearer the tip is moved onto
					// the circle.
					circle.Intersect(a.GetPrevious(), a.GetEndValue(), ref cut, ref second);
					if (cut.HasValue)
					{
						if (g == CodeStreamCursor.SeekMode.Start)
						{
							a.SetPrevious(cut.Value);
						}
						else
						{
							a.SetEndValue(cut.Value);
						}
					}
				}
				if (!a.IsIndirect())
				{
					break;
				}
				BezierCurve curve = new BezierCurve(a.GetPrevious(), a.GetCurrent(), a.GetNext(), a.GetEndValue());
				double? t = circle.FindBoundary(curve, g == CodeStreamCursor.SeekMode.Start, 0.001);
				if (!t.HasValue)
				{
					break;
				}
				BezierCurve.BezierSplit split = curve.SplitAt(t.Value);
				// Keeps the part of the split curve away from the tip: the second part when
				// trimming the start, the first part when trimming the end.
				BezierCurve part = (g == CodeStreamCursor.SeekMode.Start) ? split.Second : split.First;
				a.SetPrevious(part.GetStartPoint());
				a.SetCurrent(part.GetControlPoint1());
				a.SetNext(part.GetControlPoint2());
				a.SetEndValue(part.GetEndPoint());
				cut = (g == CodeStreamCursor.SeekMode.Start) ? part.GetStartPoint() : part.GetEndPoint();
				break;
			}
		}
		while (a.Skip(step) == step);
		int endPosition = a.Position;
		// Rewinds and visits each segment before the one where the walk stopped.
		a.Position = startPosition;
		while (a.Position != endPosition)
		{
			// Segments wholly inside the circle are filled with the cut point, or with the default
			// point if no cut was found.
			a.Fill(cut.GetValueOrDefault());
			a.Skip(step);
		}
	}

	private void DrawArrowheads()
	{
		// Without a target nothing is drawn, though the marks stay in the list.
		if (this.Target == null)
		{
			return;
		}
		JoinKind join;
		foreach (LineEndDecorator.ArrowMark mark in this.arrowheads)
		{
			this.Target.EmitFirstOperator();
			AffineMatrix2 placement = mark.CreatePlacement();
			this.Target.ClampOperands(ref placement);
			// i is passed by reference to both replays of one mark and starts at 0 for each mark.
			int i = 0;
			if (mark.cap.FillShape != null)
			{
				// The fill pass writes the color operator in lowercase; the stroke pass writes it
				// as given.
				this.Target.WriteRaw2(this.colorOperator.ToLowerInvariant());
				mark.cap.FillShape.Replay(ref i, ref this.path, false, null);
				base.OnBegin();
				this.Target.BeginGroup();
			}
			if (mark.cap.StrokeShape != null)
			{
				this.Target.WriteRaw(this.colorOperator);
				this.Target.WriteSingleNumber(1.0);
				if (mark.cap.Placement.HasValue)
				{
					ColorConversionState.TryGetBlackPoint(mark.cap.Placement.Value, out join);
					this.Target.WriteLineJoin(join);
					if (join == JoinKind.Miter && mark.cap.Rotation.HasValue)
					{
						double value = mark.cap.Rotation.Value;
						// A Rotation above 1.0 is quantized, and anything at or below it becomes
						// 1.0: 4.0 gives Quantize(4.0), 0.5 gives 1.0.
						double limit = (value > 1.0) ? DrawingRecorder.Quantize(value) : 1.0;
						this.Target.WriteLineWidth(limit);
					}
				}
				mark.cap.StrokeShape.Replay(ref i, ref this.path, true, null);
				base.OnBegin();
				this.Target.BeginBlock();
			}
			this.Target.EmitSecondOperator();
		}
	}

	internal struct ArrowMark
	{
		public ArrowShape cap;

		public Point2D tip;

		public double angle;

		public double size;

		public ArrowMark(ArrowShape a, Point2D b, double e, double g)
		{
			this.cap = a;
			this.tip = b;
			this.angle = e;
			this.size = g;
		}

		public AffineMatrix2 CreatePlacement()
		{
			AffineMatrix2 result = AffineMatrix2.Identity;
			// Scales x by size × scaleX × scaleY and y by size × scaleX / scaleY, then rotates and
			// translates to the tip in that order: size 2 with scales 1 and 2 gives 4 and 1.
			result.ScaleAll(this.size * this.cap.GetScaleX() * this.cap.GetScaleY(), this.size * this.cap.GetScaleX() / this.cap.GetScaleY());
			result.RotateWithOffset(this.angle);
			result.Translate(this.tip.X, this.tip.Y);
			return result;
		}
	}
}
