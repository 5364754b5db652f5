using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Represents a 2D graphics path, specified using a sequence of points and path commands.
/// </summary>
internal sealed partial class GeometryPath : IStateStack<int>
{
	/// <summary>
	/// Gets or sets a <see cref="FillRule2"/> member specifying the fill algorithm used when closing a path.
	/// </summary>
	public FillRule2 Rule;
	/// <summary>
	/// Gets or sets a list of <see cref="PathVerb"/> members specifying the command for each point in the path.
	/// </summary>
	/// <remarks>
	/// This list should have the same number of elements as <see cref="Points"/>. This
	/// collection is empty for newly created instances of the <see cref="GeometryPath"/> class.
	/// </remarks>
	public List<PathVerb> Verbs;
	/// <summary>
	/// Gets or sets a list with the coordinates of the path points.
	/// </summary>
	/// <remarks>
	/// This list should have the same number of elements as <see cref="Verbs"/>. This
	/// list is empty for newly created instances of the <see cref="GeometryPath"/> class.
	/// </remarks>
	public List<Point2D> Points;
	/// <summary>
	/// Cached bounding box of Points[0..boundsCount); GetBoundingBox returns it unchanged while
	/// boundsCount covers every point.
	/// </summary>
	private RectangleD Bounds;
	private int boundsCount;
	/// <summary>
	/// Points before prevStop have already had their Close flags settled by ToCompactBytes or
	/// Reverse, so those passes resume from here.
	/// </summary>
	private int prevStop;
	/// <summary>
	/// Points before endLines belong to finished figures (see Finish); ToCompactBytes, Decompose,
	/// Replay and Reverse treat a figure ending below this index as closed.
	/// </summary>
	private int endLines;
	/// <summary>
	/// Range [markStart, markEnd) holds the verbs that MarkLastAsBoundary flagged, so
	/// ClearBoundaryMarks only has to scan that window.
	/// </summary>
	private int markStart;
	private int markEnd;

	/// <summary>
	/// Initializes a new instance of the <see cref="GeometryPath"/> class. 
	/// </summary>
	public GeometryPath()
	{
		Initialize(FillRule2.Alternate);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="GeometryPath"/> class from a specified <see cref="GeometryPath"/>. 
	/// </summary>
	/// <param name="path">The <see cref="GeometryPath"/> to initialize this path from. The
	/// <see cref="GeometryPath"/> instance is copied to this object; they do not share
	/// references.</param>
	public GeometryPath(GeometryPath path) {
		// Deep copy: the verb and point lists are duplicated, and the cached bounds and figure
		// bookkeeping are carried over so the copy reports the same state.
		CopyFrom(ref path);
	}

	/// <summary>
	/// Determines whether the <see cref="GeometryPath"/> instance is equal to the specified <see cref="Object"/>.
	/// </summary>
	/// <param name="obj">The object to compare.</param>
	/// <returns>True if the objects are identical; otherwise, false.</returns>
	public override bool Equals(object? obj)
	{
		// Equality covers only the fill rule, verbs and points; cached bounds and figure
		// bookkeeping are ignored, so a copy with stale caches still compares equal.
		GeometryPath? other = obj as GeometryPath;
		if (other == null) return false;
		if (!Rule.Equals(other.Rule)) return false;
		if (!ValueArrays.ListEquals(Verbs, other.Verbs)) return false;
		if (!ValueArrays.ListEquals(Points, other.Points)) return false;
		return true;
	}

	/// <summary>
	/// Computes the hash code for the <see cref="GeometryPath"/> instance.
	/// </summary>
	/// <returns>The hash code for the instance.</returns>
	public override int GetHashCode()
	{
		// Hashes the same three members that Equals compares, which keeps equal paths hashing
		// equally.
		int hc = 0;
		HashCodeHelper.CombineHash(ref hc, Rule.GetHashCode());
		HashCodeHelper.CombineHash(ref hc, Verbs);
		HashCodeHelper.CombineHash(ref hc, Points);
		return hc;
	}

	/// <summary>
	/// Clears this instance and initializes it with a given fill rule.
	/// </summary>
	/// <param name="fillRule">A <see cref="FillRule2"/> member specifying the fill algorithm for the new path.</param>
	public void Initialize(FillRule2 fillRule) {
		Rule = fillRule;
		Verbs = new List<PathVerb>();
		Points = new List<Point2D>();
	}

	/// <summary>
	/// Clears this instance and copies to it a contour specified using a point sequence.
	/// </summary>
	/// <typeparam name="PointT">The type from which the path points can be constructed.</typeparam>
	/// <param name="pointSequence">An <see cref="IndexedView{PointT}"/> providing the path points.</param>
	public void InitializeFromPoints<PointT>(IndexedView<PointT> pointSequence) {
		// Builds one open figure: the first point becomes a Move and every later point a Line.
		// Index 0 is read unconditionally, so an empty sequence is not accepted.
		Verbs = new List<PathVerb>(pointSequence.GetCount());
		Points = new List<Point2D>(pointSequence.GetCount());
		Verbs.Add(PathVerb.Move);
		Points.Add(pointSequence[0]);
		for (int i = 1; i < pointSequence.GetCount(); ++i) {
			Verbs.Add(PathVerb.Line);
			Points.Add(pointSequence[i]);
		}
	}

	/// <summary>
	/// Clears this instance and copies to it a contour given as a point sequence with the corresponding command codes.
	/// </summary>
	/// <typeparam name="PointT">The type from which the path points can be constructed.</typeparam>
	/// <param name="pointSequence">An <see cref="IndexedView{PointT}"/> providing the path points.</param>
	/// <param name="commands">An <see cref="IList{T}"/> providing the path commands (one for each point).</param>
	/// <param name="fillRule">The fill rule for the path.</param>
	/// <exception cref="ArgumentException"/>
	public void InitializeFromVerbs<PointT>(IndexedView<PointT> pointSequence, IList<byte> commands, FillRule2 fillRule) {
		// Each command byte describes one point, so the two inputs must have the same length.
		if (pointSequence.GetCount() != commands.Count) throw new ArgumentException();
		Verbs = new List<PathVerb>(commands.Count);
		// For each parsed command, add it to the path.
		if (commands.Count > 0)
		{
			int index = 0;
			bool parsing = true;
			// Each pass of the outer loop parses one figure: an implicit Move, then Line or Curve
			// verbs until a Close flag, a non-drawing verb or the end of the input.
			while (parsing && index < commands.Count)
			{
				if (++index >= commands.Count)
				{
					Verbs.Clear();
					break;
				}
				Verbs.Add(PathVerb.Move);
				PathVerb cmd;
				bool inFigure = true;
				do
				{
					cmd = (PathVerb)commands[index];
					switch (cmd & PathVerb.TypeMask)
					{
						case PathVerb.Line:
							// Only the Close, Marked and type bits are kept, so any other bits in
							// the input byte are dropped.
							Verbs.Add(cmd & (PathVerb.Close | PathVerb.Marked | PathVerb.TypeMask));
							++index;
							break;
						case PathVerb.Curve:
							// A cubic curve takes three consecutive points, so fewer than three
							// remaining commands cannot form one.
							if (index + 3 > commands.Count)
							{
								// too few parameters for a curve command, assume this is corrupted
								// therefore all the remaining path commands are considered ignored
								Verbs.Clear();
								parsing = false;
								inFigure = false;
								break;
							}
							Verbs.Add(PathVerb.Curve);
							cmd = (PathVerb)commands[++index];
							if ((cmd & PathVerb.TypeMask) == PathVerb.Curve)
							{
								Verbs.Add(PathVerb.Curve);
								cmd = (PathVerb)commands[++index];
							}
							if ((cmd & PathVerb.TypeMask) != PathVerb.Curve)
							{
								// too few parameters for a curve command, assume this is corrupted
								// therefore all the remaining path commands are considered ignored
								Verbs.Clear();
								parsing = false;
								inFigure = false;
								break;
							}
							// The third curve verb carries the figure's Close and Marked flags;
							// the first two are stored as plain Curve.
							Verbs.Add(cmd & (PathVerb.Close | PathVerb.Marked | PathVerb.TypeMask));
							++index;
							break;
						default:
							inFigure = false;
							break;
					}
				} while (inFigure && index < commands.Count && (cmd & PathVerb.Close) == 0);
			}
		}
		// Points are copied only as far as the verbs that survived parsing, so a discarded tail is
		// dropped from both lists and they stay the same length.
		Points = new List<Point2D>(Verbs.Count);
		for (int i = 0; i < Verbs.Count; ++i) Points.Add(pointSequence[i]);
		Rule = fillRule;
	}

	/// <summary>
	/// Clears this instance and copies the content of another path to it.
	/// </summary>
	/// <param name="path">The path to copy.</param>
	public void CopyFrom([In] ref GeometryPath path) {
		Rule = path.Rule;
		Bounds = path.Bounds;
		// GetRange copies the list, so later edits to either path do not show through in the
		// other.
		Verbs = path.Verbs.GetRange(0, path.Verbs.Count);
		Points = path.Points.GetRange(0, path.Points.Count);
		boundsCount = path.boundsCount;
		prevStop = path.prevStop;
		endLines = path.endLines;
		markStart = path.markStart;
		markEnd = path.markEnd;
	}

	/// <summary>
	/// Removes all points and commands from the path.
	/// </summary>
	public void Clear() {
		// Clear also restores the default fill rule and drops the cached bounds and figure
		// markers, so the next bounds query recomputes from the first point.
		Rule = FillRule2.Alternate;
		Bounds = default(RectangleD);
		Verbs.Clear();
		Points.Clear();
		boundsCount = 0;
		prevStop = 0;
		endLines = 0;
		markStart = 0;
		markEnd = 0;
	}

	/// <summary>
	/// Appends the commands and points of another path.
	/// </summary>
	/// <param name="path">The path to append.</param>
	public void Append(GeometryPath path) {
		// Verbs and points are appended without touching the figure bookkeeping, so the appended
		// figures count as unfinished here.
		Verbs.AddRange(path.Verbs);
		Points.AddRange(path.Points);
	}

	/// <summary>
	/// Checks if the path contains fewer than two points.
	/// </summary>
	/// <returns>True if there are fewer than two points; otherwise, false.</returns>
	public bool IsDegenerate() {
		return Points.Count < 2;
	}

	/// <summary>
	/// Gets the number of points defining the path.
	/// </summary>
	/// <returns>The number of points.</returns>
	public int CountPoints() {
		return Points.Count;
	}

	/// <summary>
	/// Gets the last point of the path.
	/// </summary>
	/// <returns>The last point of the path.</returns>
	public Point2D LastPoint() {
		if (Points.Count <= 0) {
			// An empty path reports the default point, which is then used as the start of the next
			// curve or arc.
			return default(Point2D);
		}
		return Points[Points.Count - 1];
	}

	/// <summary>
	/// Gets the command of the last point of the path.
	/// </summary>
	/// <returns>The command applied to the last point of the path.</returns>
	public PathVerb LastVerb() {
		if (Verbs.Count <= 0) {
			// An empty path reports Move, so callers treat "no verbs" the same as "a figure has
			// not started".
			return PathVerb.Move;
		}
		return Verbs[Verbs.Count - 1];
	}

	/// <summary>
	/// Computes the bounding box of the path.
	/// </summary>
	/// <returns>The bounding box enclosing the path.</returns>
	public RectangleD GetBounds()
	{
		// A default matrix together with hasTransform=false selects the cached, untransformed
		// bounds path.
		AffineMatrix2 transform = default(AffineMatrix2);
		return GetBoundingBox(ref transform, false);
	}

	/// <summary>
	/// Gets the bounding box of the path after applying a transformation matrix.
	/// </summary>
	/// <param name="transform">The transformation matrix.</param>
	/// <returns>The bounding box enclosing the transformed path.</returns>
	public RectangleD GetTransformedBounds([In] ref AffineMatrix2 transform)
	{
		// hasTransform is the negation of IsFlipped(), so the transform is applied only when
		// IsFlipped() returns false. The transformed result always starts from empty and is never
		// cached.
		return GetBoundingBox(ref transform, !transform.IsFlipped());
	}

	private RectangleD GetBoundingBox([In] ref AffineMatrix2 transform, bool hasTransform)
	{
		// Fast path: the cache already covers every point.
		if (!hasTransform && boundsCount >= Points.Count)
		{
			return Bounds;
		}
		RectangleD bounds;
		int start;
		if (!hasTransform)
		{
			// Untransformed bounds are extended incrementally, starting from the cached rectangle
			// at the first point it does not cover.
			bounds = Bounds;
			start = boundsCount;
		}
		else
		{
			bounds = default(RectangleD);
			start = 0;
		}
		// The transformed case must start at index 0, because cached bounds are in untransformed
		// space.
		AccumulateBounds(Verbs, Points, ref bounds, start, ref transform, hasTransform);
		if (!hasTransform)
		{
			Bounds = bounds;
			boundsCount = start;
		}
		return bounds;
	}

	/// <summary>
	/// Grows bounds over points[index..]. A Line extends the box by its end point, first adding the
	/// preceding point when that point is pending; a whole Curve contributes its exact Bezier
	/// bounds. Any other verb, and a curve with too few points left, leaves the next start point
	/// pending.
	/// </summary>
	internal static void AccumulateBounds(List<PathVerb> verbs, List<Point2D> points, ref RectangleD bounds, int index, [In] ref AffineMatrix2 transform, bool hasTransform)
	{
		// 0: no point yet, 1: pending start point, 2: current point known
		int state = 0;
		Point2D current = default(Point2D);
		while (index < points.Count)
		{
			switch (verbs[index] & PathVerb.TypeMask)
			{
				case PathVerb.Line:
					// state 1 means the previous point (typically a Move) has not been added yet;
					// it is added now as this line's start.
					if (state == 1)
					{
						current = points[index - 1];
						if (hasTransform)
						{
							transform.TransformPointF(current, out current);
						}
						AdjustPointBounds(ref bounds, index - 1, current);
					}
					current = points[index];
					if (hasTransform)
					{
						transform.TransformPointF(current, out current);
					}
					AdjustPointBounds(ref bounds, index, current);
					state = 2;
					index++;
					break;
				case PathVerb.Curve:
					// A curve needs three points (two controls and an end); a truncated curve is
					// skipped one verb at a time.
					if (index + 3 <= points.Count)
					{
						// The start point is the tracked current point when one is known, so a
						// transformed current point is not transformed twice; otherwise the raw
						// previous point is used and is transformed below.
						BezierCurve curve = new BezierCurve(state == 2 ? current : points[index - 1], points[index], points[index + 1], points[index + 2]);
						if (hasTransform)
						{
							if (state != 2)
							{
								curve.TransformStartPoint(ref transform);
							}
							curve.TransformControlPoint1(ref transform);
							curve.TransformControlPoint2(ref transform);
							curve.TransformEndPoint(ref transform);
						}
						RectangleD curveBounds = curve.GetBounds();
						// A curve at the very start of the list replaces the rectangle instead of
						// merging into a default one.
						if (index - 1 <= 0)
						{
							bounds = curveBounds;
						}
						else
						{
							bounds.ClipTo(in curveBounds);
						}
						current = curve.GetEndPoint();
						state = 2;
						index += 3;
					}
					else
					{
						state = 1;
						index++;
					}
					break;
				default:
					state = 1;
					index++;
					break;
			}
		}
	}

	private static void AdjustPointBounds(ref RectangleD bounds, int index, Point2D point)
	{
		// Index 0 resets the box to the point, so the default rectangle's origin never leaks into
		// the bounds.
		if (index <= 0)
		{
			bounds.Reset(point);
			return;
		}
		bounds.Extend(point);
	}

	/// <summary>
	/// Gets the path commands as bytes, closing each finished figure.
	/// </summary>
	/// <returns>An array with one command byte per point.</returns>
	public byte[] ToCompactBytes()
	{
		// One byte per point. Figures completed since the last call get their final verb's Close
		// flag set, both in the result and in Verbs itself.
		byte[] result = new byte[Points.Count];
		int u = 0; // current
		int stop = prevStop;
		// The barrier keeps the read of prevStop ordered before the reads of Verbs that follow.
		System.Threading.Thread.MemoryBarrier(); // get annotation of data been added after the last marking
		// Verbs below prevStop were settled by an earlier call and are copied as they are.
		while (u < stop) { result[u] = (byte)Verbs[u]; ++u; }
		if (u < endLines)
		{
			PathVerb prevCommands = Verbs[u];
			while ((++u) < endLines)
			{
				PathVerb commands = Verbs[u];
				// close the previous figure when a new one starts
				if ((commands & PathVerb.TypeMask) == PathVerb.Move && (prevCommands & PathVerb.Close) == 0)
				{
					Verbs[u - 1] = prevCommands = prevCommands | PathVerb.Close;
				}
				result[u - 1] = (byte)prevCommands;
				prevCommands = commands;
			}
			// ensure last command has the close flag set
			if ((prevCommands & PathVerb.Close) == 0)
			{
				Verbs[u - 1] = prevCommands = prevCommands | PathVerb.Close;
			}
			result[u - 1] = (byte)prevCommands;
			// Close flags are written before prevStop advances, so a reader that sees the new
			// prevStop also sees the flags.
			System.Threading.Thread.MemoryBarrier(); // mark until which data is annotated
			prevStop = endLines;
		}
		// Points after endLines are in an unfinished figure and keep their verbs unchanged.
		while (u < Points.Count) { result[u] = (byte)Verbs[u]; ++u; }
		return result;
	}

	private PathVerb GetNextType(int index)
	{
		// Past the last point the next verb counts as Move, which makes the final figure look
		// terminated.
		if (index + 1 >= Points.Count)
		{
			return PathVerb.Move;
		}
		return Verbs[index + 1];
	}

	private bool GetNextType(int index, out PathVerb nextType)
	{
		nextType = GetNextType(index);
		// True when the point at index belongs to a finished figure and the next verb starts a new
		// figure, meaning this point ends a figure.
		return index < endLines && (nextType & PathVerb.TypeMask) == PathVerb.Move;
	}

	/// <summary>
	/// Iterates the path and calls methods of the specified callback interface in response to moves, lines
	/// and curves.
	/// </summary>
	/// <typeparam name="ContextT">Type of the context forwarded by the iterator during each iteration.</typeparam>
	/// <typeparam name="PathT">The type receiving the path commands.</typeparam>
	/// <param name="context">Reference to the context.</param>
	/// <param name="dst">Reference to the object receiving the path commands.</param>
	/// <param name="doClose">Whether closed figures are reported as closing commands.</param>
	/// <param name="transform">An optional transformation applied to the points.</param>
	public void Replay<ContextT, PathT>(ref ContextT context, ref PathT dst, bool doClose, AffineMatrix2? transform) where PathT : IStateStack<ContextT>
	{
		// Feeds every figure to dst. A Move is pushed only when drawing verbs follow it; lines go
		// to TryPush and curves to TryMerge. A segment that ends a figure goes to TryPop or
		// TryReplace when doClose is set. Verbs[0] is read unconditionally, so the path must not
		// be empty.
		int i;
		Point2D point;
		AffineMatrix2 matrix;
		PathVerb nextType;
		// A curve is passed in an AffineMatrix: Origin, XAxis and YAxis carry the first control
		// point, the second control point and the end point.
		AffineMatrix segment = default(AffineMatrix);
		PathVerb prevType = Verbs[0];
		i = 0;
		while (i < Points.Count)
		{
			// The Marked bit is masked off so that marked verbs match the same cases as unmarked
			// ones.
			PathVerb kind = prevType & (PathVerb.Close | PathVerb.TypeMask);
			switch (kind)
			{
				case PathVerb.Move:
				case PathVerb.Close:
					GetNextType(i, out nextType);
					// A Move followed directly by another Move starts nothing, so it is skipped
					// instead of being pushed.
					if ((nextType & PathVerb.TypeMask) != PathVerb.Move)
					{
						point = Points[i];
						if (transform.HasValue)
						{
							matrix = transform.Value;
							matrix.TransformPointF(point, out point);
						}
						dst.Push(ref context, point);
					}
					i++;
					break;
				case PathVerb.Line:
				case PathVerb.Line | PathVerb.Close:
				{
					// A line ends its figure when an explicit Close flag is set or when it is the
					// last point of a finished figure.
					bool lineCloses = GetNextType(i, out nextType) || kind == (PathVerb.Line | PathVerb.Close);
					point = Points[i];
					if (transform.HasValue)
					{
						matrix = transform.Value;
						matrix.TransformPointF(point, out point);
					}
					if (lineCloses && doClose && (nextType & PathVerb.TypeMask) == PathVerb.Move)
					{
						dst.TryPop(ref context, point);
					}
					else
					{
						dst.TryPush(ref context, point);
					}
					i++;
					break;
				}
				case PathVerb.Curve:
				case PathVerb.Curve | PathVerb.Close:
				{
					// A truncated curve at the end is skipped one point at a time.
					if (i + 3 > Points.Count)
					{
						nextType = GetNextType(i);
						i++;
						break;
					}
					// The Close flag may sit on any of the three curve verbs, so all three are
					// checked.
					bool curveCloses = GetNextType(i + 2, out nextType) || kind == (PathVerb.Curve | PathVerb.Close) || (GetNextType(i + 1) & PathVerb.Close) != 0;
					segment.Origin = Points[i];
					segment.XAxis = Points[i + 1];
					segment.YAxis = Points[i + 2];
					if (transform.HasValue)
					{
						matrix = transform.Value;
						matrix.TransformPointF(segment.Origin, out segment.Origin);
						matrix = transform.Value;
						matrix.TransformPointF(segment.XAxis, out segment.XAxis);
						matrix = transform.Value;
						matrix.TransformPointF(segment.YAxis, out segment.YAxis);
					}
					if (curveCloses && doClose && (nextType & PathVerb.TypeMask) == PathVerb.Move)
					{
						dst.TryReplace(ref context, ref segment);
					}
					else
					{
						dst.TryMerge(ref context, ref segment);
					}
					i += 3;
					break;
				}
				default:
					nextType = GetNextType(i);
					i++;
					break;
			}
			// prevType holds the verb of the point at the new index i, so each case sees its own
			// verb without indexing again.
			prevType = nextType;
		}
	}

	/// <summary>
	/// Produces a standalone copy of the verbs and points. Finished figures get explicit Close
	/// flags, Marked bits are stripped and points are transformed when IsFlipped() is false. This
	/// object is not modified, and the result is always true.
	/// </summary>
	internal bool Decompose([In] ref AffineMatrix2 transform, out List<PathVerb> verbs, out List<Point2D> points, out bool modified)
	{
		modified = false;
		verbs = new List<PathVerb>(Verbs.Count);
		points = new List<Point2D>(Points.Count);
		PathVerb verb, next;
		Point2D point;
		bool hasTransform = !transform.IsFlipped();
		verb = Verbs[0];
		for (int i = 0; i < Points.Count; i++)
		{
			next = i + 1 < Points.Count ? Verbs[i + 1] : PathVerb.Move;
			// Same rule as GetNextType: the last point of a finished figure carries Close in the
			// copy.
			if (i < endLines && (next & PathVerb.TypeMask) == PathVerb.Move)
			{
				verb |= PathVerb.Close;
			}
			verbs.Add(verb & ~PathVerb.Marked);
			if (hasTransform)
			{
				point = Points[i];
				transform.TransformPointF(point, out point);
				points.Add(point);
			}
			else
			{
				points.Add(Points[i]);
			}
			verb = next;
		}
		return true;
	}

	/// <summary>
	/// Reverses the direction of the path.
	/// </summary>
	public void Reverse()
	{
		if (Points.Count <= 0)
		{
			return;
		}
		// Before reversing, every finished figure is given explicit Close flags so that figure
		// ends survive the reversal.
		if (endLines > 0)
		{
			if (endLines < Points.Count || prevStop > 0)
			{
				if (prevStop < endLines)
				{
					int index = prevStop;
					PathVerb previous = Verbs[index];
					while (++index < endLines)
					{
						PathVerb current = Verbs[index];
						if ((current & PathVerb.TypeMask) == PathVerb.Move && (previous & PathVerb.Close) == 0)
						{
							Verbs[index - 1] = previous | PathVerb.Close;
						}
						previous = current;
					}
					if ((previous & PathVerb.Close) == 0)
					{
						Verbs[index - 1] = previous | PathVerb.Close;
					}
				}
				// If an unfinished figure remains, endLines is reset, because after reversal the
				// unfinished points sit at the front.
				if (endLines < Points.Count)
				{
					endLines = 0;
				}
				prevStop = endLines;
			}
		}
		// After reversing, each figure's Close flag must move from its old last verb to its new
		// last verb; the loop below walks figure by figure, clears Close and Marked, and restores
		// Close at the end.
		Verbs.Reverse(1, Points.Count - 1);
		int position = 1;
		while (position < Points.Count)
		{
			PathVerb first = Verbs[position];
			bool followFigure = true;
			switch (first)
			{
				case PathVerb.Line:
					position++;
					break;
				case PathVerb.Line | PathVerb.Marked:
					Verbs[position] = first & ~PathVerb.Marked;
					position++;
					break;
				case PathVerb.Line | PathVerb.Close:
					if ((GetNextType(position) & PathVerb.TypeMask) == PathVerb.Move)
					{
						position++;
						followFigure = false;
						break;
					}
					Verbs[position] = first & ~PathVerb.Close;
					position++;
					break;
				case PathVerb.Line | PathVerb.Close | PathVerb.Marked:
					if ((GetNextType(position) & PathVerb.TypeMask) == PathVerb.Move)
					{
						Verbs[position] = first & ~PathVerb.Marked;
						position++;
						followFigure = false;
						break;
					}
					Verbs[position] = first & ~(PathVerb.Close | PathVerb.Marked);
					position++;
					break;
				case PathVerb.Curve:
					position += 3;
					break;
				case PathVerb.Curve | PathVerb.Marked:
					Verbs[position] = first & ~PathVerb.Marked;
					position += 3;
					break;
				case PathVerb.Curve | PathVerb.Close:
					Verbs[position] = first & ~PathVerb.Close;
					position += 3;
					break;
				case PathVerb.Curve | PathVerb.Close | PathVerb.Marked:
					Verbs[position] = first & ~(PathVerb.Close | PathVerb.Marked);
					position += 3;
					break;
				default:
					position++;
					followFigure = false;
					break;
			}
			if (!followFigure)
			{
				continue;
			}
			bool inFigure = true;
			while (inFigure && position < Points.Count)
			{
				PathVerb verb = Verbs[position];
				switch (verb)
				{
					case PathVerb.Line:
						position++;
						break;
					case PathVerb.Line | PathVerb.Marked:
						Verbs[position] = verb & ~PathVerb.Marked;
						position++;
						break;
					case PathVerb.Curve:
						position += 3;
						break;
					case PathVerb.Curve | PathVerb.Marked:
						Verbs[position] = verb & ~PathVerb.Marked;
						position += 3;
						break;
					case PathVerb.Line | PathVerb.Close:
					case PathVerb.Line | PathVerb.Close | PathVerb.Marked:
						Verbs[position] = verb & ~(PathVerb.Close | PathVerb.Marked);
						position++;
						break;
					case PathVerb.Curve | PathVerb.Close:
					case PathVerb.Curve | PathVerb.Close | PathVerb.Marked:
						Verbs[position] = verb & ~(PathVerb.Close | PathVerb.Marked);
						position += 3;
						break;
					default:
						inFigure = false;
						break;
				}
			}
			// The figure was closed before reversal, so its new final verb is given the Close
			// flag.
			if ((first & PathVerb.Close) != 0)
			{
				Verbs[position - 1] |= PathVerb.Close;
			}
			position++;
		}
		// Reversal clears the Marked bits, so the mark window is emptied.
		markEnd = 0;
		markStart = 0;
		Points.Reverse();
		// Reversal does not change the box, but a cache that covers only some points now covers
		// the wrong indices, so it is discarded.
		if (boundsCount < Points.Count)
		{
			boundsCount = 0;
		}
	}

	/// <summary>
	/// Marks the last point of the path as a boundary.
	/// </summary>
	public void MarkLastAsBoundary()
	{
		if (Points.Count > 0)
		{
			int last = Points.Count - 1;
			Verbs[last] |= PathVerb.Marked;
			// A new window is started only when the previous one was cleared (markStart caught up
			// to markEnd); otherwise the window grows.
			if (markStart >= markEnd)
			{
				markStart = last;
			}
			markEnd = Points.Count;
		}
	}

	/// <summary>
	/// Removes the boundary marks set since the last call.
	/// </summary>
	public void ClearBoundaryMarks()
	{
		// Only verbs inside the current mark window are scanned, not the whole path.
		for (int i = markStart; i < markEnd; i++)
		{
			PathVerb verb = Verbs[i];
			if ((verb & PathVerb.Marked) != 0)
			{
				Verbs[i] = verb & ~PathVerb.Marked;
			}
		}
		markStart = markEnd;
	}

	/// <summary>
	/// Applies a transformation matrix to all the path points.
	/// </summary>
	/// <param name="transform">The transformation matrix.</param>
	public void Transform([In] ref AffineMatrix2 transform)
	{
		TransformFrom(ref transform, 0);
	}

	/// <summary>
	/// Applies a transformation matrix to the path points starting at a given index.
	/// </summary>
	/// <param name="transform">The transformation matrix.</param>
	/// <param name="start">The index of the first point to transform.</param>
	public void TransformFrom([In] ref AffineMatrix2 transform, int start)
	{
		// Points only; the cached bounds are not updated here.
		for (int i = start; i < Points.Count; i++)
		{
			Point2D point = Points[i];
			transform.TransformPointF(point, out point);
			Points[i] = point;
		}
	}

	/// <summary>
	/// Ends the current figure and marks all points added so far as finished.
	/// </summary>
	public void Finish()
	{
		// Closes the open figure and records every point so far as finished; calling it again
		// without new points does nothing.
		if (Points.Count > endLines)
		{
			MarkLastSegmentEnd();
			endLines = Points.Count;
		}
	}

	/// <summary>
	/// Sets the close flag on the last segment if it is not finished yet.
	/// </summary>
	public void MarkLastSegmentEnd()
	{
		if (Points.Count > endLines)
		{
			int last = Points.Count - 1;
			PathVerb verb = Verbs[last];
			// A trailing Move has nothing to close, and an already closed verb is left as it is.
			if ((verb & PathVerb.TypeMask) != PathVerb.Move && (verb & PathVerb.Close) == 0)
			{
				Verbs[last] = verb | PathVerb.Close;
			}
		}
	}

	/// <summary>
	/// Starts a new figure if the current one contains segments.
	/// </summary>
	public void StartNewFigure()
	{
		// Adds a Move verb without a point; AddMoveTo and AddMergedLine later supply the point
		// when they find this dangling Move.
		if (Verbs.Count > endLines)
		{
			int last = Verbs.Count - 1;
			PathVerb verb = Verbs[last];
			if ((verb & PathVerb.TypeMask) != PathVerb.Move && (verb & PathVerb.Close) == 0)
			{
				Verbs.Add(PathVerb.Move);
			}
		}
	}

	/// <summary>
	/// Adds a move command, replacing a preceding move command.
	/// </summary>
	/// <param name="point">A move destination point.</param>
	public void AddMoveTo(Point2D point) {
		// Consecutive moves collapse into one, so only the last move target is kept.
		if (Verbs.Count > 0)
		{
			int last = Verbs.Count - 1;
			if ((Verbs[last] & PathVerb.TypeMask) == PathVerb.Move)
			{
				// The Move verb has no point yet (see StartNewFigure), so the point is appended to
				// pair with it.
				if (last >= Points.Count)
				{
					Points.Add(point);
					return;
				}
				Points[last] = point;
				return;
			}
		}
		Verbs.Add(PathVerb.Move);
		Points.Add(point);
	}

	/// <summary>
	/// Adds a line unless it ends at the current point; starts a figure where none is open.
	/// </summary>
	/// <param name="point">The line destination point.</param>
	public void AddMergedLine(Point2D point)
	{
		int last = Verbs.Count - 1;
		// When no figure is open (everything is finished or the last verb is closed), the point
		// starts a new figure as a Move instead of drawing a line.
		if (Verbs.Count <= endLines || (Verbs[last] & PathVerb.Close) != 0)
		{
			Verbs.Add(PathVerb.Move);
			Points.Add(point);
			return;
		}
		if ((Verbs[last] & PathVerb.TypeMask) == PathVerb.Move)
		{
			if (last >= Points.Count)
			{
				Points.Add(point);
			}
			else
			{
				Points[last] = point;
			}
		}
		// A line that would end at the current point is dropped, which avoids zero-length
		// segments.
		if (!Points[Points.Count - 1].ApproxEquals(point))
		{
			Verbs.Add(PathVerb.Line);
			Points.Add(point);
		}
	}

	/// <summary>
	/// Adds a line command.
	/// </summary>
	/// <param name="point">The line destination point.</param>
	public void AddLine(Point2D point)
	{
		Verbs.Add(PathVerb.Line);
		Points.Add(point);
	}

	/// <summary>
	/// Adds a quadratic curve, converted to a cubic curve.
	/// </summary>
	/// <param name="control">The control point.</param>
	/// <param name="end">The end point.</param>
	public void AddQuadratic(Point2D control, Point2D end)
	{
		// A quadratic is stored as a cubic; the two control points are derived from the current
		// point, the quadratic control point and the end point.
		Verbs.Add(PathVerb.Curve);
		Verbs.Add(PathVerb.Curve);
		Verbs.Add(PathVerb.Curve);
		// LastPoint is read before anything is added, so it is still the curve's start point.
		Points.Add(BezierCurve.GetOneThirdPoint(LastPoint(), control));
		Points.Add(BezierCurve.GetOneThirdPoint(end, control));
		Points.Add(end);
	}

	/// <summary>
	/// Adds a cubic curve.
	/// </summary>
	/// <param name="control1">The first control point.</param>
	/// <param name="control2">The second control point.</param>
	/// <param name="end">The end point.</param>
	public void AddCubic(Point2D control1, Point2D control2, Point2D end)
	{
		Verbs.Add(PathVerb.Curve);
		Verbs.Add(PathVerb.Curve);
		Verbs.Add(PathVerb.Curve);
		Points.Add(control1);
		Points.Add(control2);
		Points.Add(end);
	}

	/// <summary>
	/// Adds a line that closes the current figure.
	/// </summary>
	/// <param name="point">The line destination point.</param>
	public void AddClosingLine(Point2D point)
	{
		Verbs.Add(PathVerb.Line | PathVerb.Close);
		Points.Add(point);
	}

	/// <summary>
	/// Implements IStateStack so that Replay and the Append* helpers can build into a GeometryPath.
	/// The int context is not used.
	/// </summary>
	void IStateStack<int>.Push(ref int context, Point2D point)
	{
		AddMoveTo(point);
	}

	void IStateStack<int>.Pop(ref int context, Point2D point)
	{
		AddMergedLine(point);
	}

	bool IStateStack<int>.TryPush(ref int context, Point2D point)
	{
		AddLine(point);
		return true;
	}

	bool IStateStack<int>.TryPop(ref int context, Point2D point)
	{
		AddClosingLine(point);
		return true;
	}

	bool IStateStack<int>.TryMerge(ref int context, [In] ref AffineMatrix segment)
	{
		AddCubic(segment.Origin, segment.XAxis, segment.YAxis);
		return true;
	}

	/// <summary>
	/// Same as TryMerge, but the curve's final verb carries Close, which ends the figure.
	/// </summary>
	bool IStateStack<int>.TryReplace(ref int context, [In] ref AffineMatrix segment)
	{
		Verbs.Add(PathVerb.Curve);
		Verbs.Add(PathVerb.Curve);
		Verbs.Add(PathVerb.Curve | PathVerb.Close);
		Points.Add(segment.Origin);
		Points.Add(segment.XAxis);
		Points.Add(segment.YAxis);
		return true;
	}

	/// <summary>
	/// Adds an elliptical arc from the current point to a given end point.
	/// </summary>
	/// <param name="radiusX">The horizontal radius.</param>
	/// <param name="radiusY">The vertical radius.</param>
	/// <param name="rotation">The rotation of the ellipse in radians.</param>
	/// <param name="flags">The arc selection flags.</param>
	/// <param name="end">The arc end point.</param>
	public void ArcTo(double radiusX, double radiusY, double rotation, ArcFlags flags, Point2D end)
	{
		// Endpoint arc: the arc runs from the current point to end on an ellipse with the given
		// radii and rotation, and the flags choose one of the candidate arcs.
		double factor;
		Point2D start = LastPoint();
		// Start and end coincide, so the arc degenerates to a zero-length cubic.
		if (MathUtil.IsNearMinimum(start.X - end.X) && MathUtil.IsNearMinimum(start.Y - end.Y))
		{
			AddCubic(start, end, end);
			return;
		}
		// Negative radii are treated by their magnitude.
		if (radiusX < 0d)
		{
			radiusX = -radiusX;
		}
		if (radiusY < 0d)
		{
			radiusY = -radiusY;
		}
		double startAngle, endAngle;
		double cosPhi = 1d;
		double sinPhi = 0d;
		Point2D from = start;
		Point2D to = end;
		// A circle looks the same at any rotation, so the rotation is applied only when the radii
		// differ.
		if (!MathUtil.IsNearMinimum(rotation) && !MathUtil.IsNearMinimum(radiusX - radiusY))
		{
			cosPhi = Math.Cos(rotation);
			sinPhi = Math.Sin(rotation);
			from.X = cosPhi * start.X + sinPhi * start.Y;
			from.Y = cosPhi * start.Y - sinPhi * start.X;
			to.X = cosPhi * end.X + sinPhi * end.Y;
			to.Y = cosPhi * end.Y - sinPhi * end.X;
		}
		Point2D center;
		double dx = (to.X - from.X) / radiusX;
		double dy = (to.Y - from.Y) / radiusY;
		factor = dx * dx + dy * dy;
		// The radii are too small to reach the end point, so they are scaled up until they just
		// fit. Example: dx²+dy² = 9 gives a scale of 1.5 and puts the center at the chord midpoint
		// (factor 0).
		if (factor > 4d)
		{
			factor = Math.Sqrt(factor) / 2d;
			radiusX *= factor;
			radiusY *= factor;
			factor = 0d;
		}
		else
		{
			factor = Math.Sqrt(1d / factor - 0.25);
			// When the large-arc and sweep flags are equal, the center lies on the other side of
			// the chord.
			if (((flags & ArcFlags.LargeArc) != 0) == ((flags & ArcFlags.Sweep) != 0))
			{
				factor = -factor;
			}
		}
		center = new Point2D((from.X + to.X) / 2d - factor * dy, (from.Y + to.Y) / 2d + factor * dx);
		startAngle = Math.Atan2(from.Y / radiusY - center.Y, from.X / radiusX - center.X);
		endAngle = Math.Atan2(to.Y / radiusY - center.Y, to.X / radiusX - center.X);
		// If the angle order disagrees with the sweep direction, one angle is shifted by 2π so
		// that the arc runs the requested way.
		if (((flags & ArcFlags.Sweep) != 0) != (startAngle <= endAngle))
		{
			if (Math.Abs(startAngle) <= Math.Abs(endAngle))
			{
				if (startAngle <= endAngle)
				{
					endAngle -= Math.PI * 2.0;
				}
				else
				{
					endAngle += Math.PI * 2.0;
				}
			}
			else if (startAngle <= endAngle)
			{
				startAngle += Math.PI * 2.0;
			}
			else
			{
				startAngle -= Math.PI * 2.0;
			}
		}
		int context = 0;
		AppendArcSegments<int, GeometryPath>(ref context, this, false, center, radiusX, radiusY, startAngle, endAngle, start, end, cosPhi, sinPhi);
	}

	/// <summary>
	/// Emits the arc as cubic pieces of at most a quarter turn each. Example: a sweep of π gives
	/// ceil(π·2/π) = 2 pieces. The first control point is offset from start and the last from end,
	/// so the arc meets those points exactly.
	/// </summary>
	private static void AppendArcSegments<ContextT, PathT>(ref ContextT context, PathT path, bool doClose, Point2D center, double radiusX, double radiusY, double startAngle, double endAngle, Point2D start, Point2D end, double cosPhi, double sinPhi) where PathT : IStateStack<ContextT>
	{
		double dx, dy;
		bool rotated;
		double handle;
		int segments = 0;
		if (MathUtil.IsGreaterThanEpsilon(endAngle - startAngle))
		{
			segments = (int)Math.Ceiling((endAngle - startAngle) * 2d / Math.PI);
		}
		else if (MathUtil.IsGreaterThanEpsilon(startAngle - endAngle))
		{
			segments = (int)Math.Ceiling((startAngle - endAngle) * 2d / Math.PI);
		}
		double step;
		Point2D point;
		double cos, sin;
		AffineMatrix segment = default(AffineMatrix);
		// A sweep within epsilon of zero becomes a single straight cubic from start to end.
		if (segments <= 0)
		{
			segment.Origin = start;
			segment.XAxis = end;
			segment.YAxis = end;
			path.TryMerge(ref context, ref segment);
			return;
		}
		step = (endAngle - startAngle) / segments;
		// Standard control-handle length for a circular arc. Example: a quarter turn (step π/2)
		// gives 4(1−cos π/4)/(3 sin π/4) ≈ 0.5523 of the radius.
		handle = 4d * (1d - Math.Cos(step / 2d)) / (3d * Math.Sin(step / 2d));
		// When there is no rotation, the rotation arithmetic is skipped entirely.
		rotated = cosPhi != 1d || !(sinPhi == 0d);
		dx = radiusX * handle * -Math.Sin(startAngle);
		dy = radiusY * handle * Math.Cos(startAngle);
		segment.Origin.X = start.X + (!rotated ? dx : cosPhi * dx - sinPhi * dy);
		segment.Origin.Y = start.Y + (!rotated ? dy : cosPhi * dy + sinPhi * dx);
		for (int i = 1; i < segments; i++)
		{
			cos = Math.Cos(startAngle + i * step);
			sin = Math.Sin(startAngle + i * step);
			dx = radiusX * cos;
			dy = radiusY * sin;
			segment.YAxis.X = center.X + (!rotated ? dx : cosPhi * dx - sinPhi * dy);
			segment.YAxis.Y = center.Y + (!rotated ? dy : cosPhi * dy + sinPhi * dx);
			dx = radiusX * handle * sin;
			dy = radiusY * handle * -cos;
			point = segment.YAxis;
			segment.XAxis.X = point.X + (!rotated ? dx : cosPhi * dx - sinPhi * dy);
			segment.XAxis.Y = point.Y + (!rotated ? dy : cosPhi * dy + sinPhi * dx);
			path.TryMerge(ref context, ref segment);
			// The next piece's first control point mirrors this piece's second control point
			// through the shared point, which keeps the tangent continuous.
			segment.Origin.X = point.X - (!rotated ? dx : cosPhi * dx - sinPhi * dy);
			segment.Origin.Y = point.Y - (!rotated ? dy : cosPhi * dy + sinPhi * dx);
		}
		segment.YAxis = end;
		dx = radiusX * handle * Math.Sin(endAngle);
		dy = radiusY * handle * -Math.Cos(endAngle);
		segment.XAxis.X = end.X + (!rotated ? dx : cosPhi * dx - sinPhi * dy);
		segment.XAxis.Y = end.Y + (!rotated ? dy : cosPhi * dy + sinPhi * dx);
		if (doClose)
		{
			path.TryReplace(ref context, ref segment);
			return;
		}
		path.TryMerge(ref context, ref segment);
	}

	/// <summary>
	/// Adds a cardinal spline through a range of points, starting at the current point.
	/// </summary>
	/// <typeparam name="PointT">The type from which the path points can be constructed.</typeparam>
	/// <param name="pointSequence">The spline points.</param>
	/// <param name="offset">The index of the first point.</param>
	/// <param name="count">The number of points.</param>
	/// <param name="tension">The spline tension.</param>
	public void AddCardinalSpline<PointT>(IndexedView<PointT> pointSequence, int offset, int count, double tension)
	{
		int context = 0;
		AppendCardinalSpline<int, GeometryPath, PointT>(ref context, this, LastPoint(), pointSequence, offset, count, tension);
	}

	/// <summary>
	/// Cardinal spline from src through the pointCount points. Interior tangents are tension·(next
	/// − previous)/6 on each side of a point; the end segments use a third of the chord. An empty
	/// range adds nothing and returns false.
	/// </summary>
	internal static bool AppendCardinalSpline<ContextT, PathT, PointT>(ref ContextT context, PathT dst, Point2D src, IndexedView<PointT> pointSequence, int pointIndex, int pointCount, double tension) where PathT : IStateStack<ContextT>
	{
		if (pointCount <= 0)
		{
			return false;
		}
		Point2D nextPoint = pointSequence[pointIndex];
		int subIndex;
		double xDist, yDist;
		AffineMatrix temp = default(AffineMatrix);
		temp.Origin.X = src.X + tension * (nextPoint.X - src.X) / 3d;
		temp.Origin.Y = src.Y + tension * (nextPoint.Y - src.Y) / 3d;
		for (subIndex = pointIndex + 1; subIndex < pointIndex + pointCount; ++subIndex)
		{
			xDist = src.X;
			yDist = src.Y;
			temp.YAxis = (src = nextPoint);
			nextPoint = pointSequence[subIndex];
			xDist = tension * (nextPoint.X - xDist) / 6d;
			yDist = tension * (nextPoint.Y - yDist) / 6d;
			temp.XAxis.X = src.X - xDist;
			temp.XAxis.Y = src.Y - yDist;
			dst.TryMerge(ref context, ref temp);
			temp.Origin.X = src.X + xDist;
			temp.Origin.Y = src.Y + yDist;
		}
		temp.XAxis.X = nextPoint.X + tension * (src.X - nextPoint.X) / 3d;
		temp.XAxis.Y = nextPoint.Y + tension * (src.Y - nextPoint.Y) / 3d;
		temp.YAxis = nextPoint;
		dst.TryMerge(ref context, ref temp);
		return true;
	}

	/// <summary>
	/// Adds a closed cardinal spline through a point sequence.
	/// </summary>
	/// <typeparam name="PointT">The type from which the path points can be constructed.</typeparam>
	/// <param name="pointSequence">The spline points.</param>
	/// <param name="smoothness">The spline tension.</param>
	public void AddClosedCardinalSpline<PointT>(IndexedView<PointT> pointSequence, double smoothness) {
		int i = 0;
		AppendClosedCardinalSpline<int, GeometryPath, PointT>(ref i, this, true, pointSequence, smoothness);
	}

	internal static bool AppendClosedCardinalSpline<ContextT, PathT, PointT>(ref ContextT context, PathT path, bool doClose, IndexedView<PointT> pointSequence, double smoothness) where PathT : IStateStack<ContextT> {
		// At least three points are needed for a closed spline; with fewer, nothing is added.
		if (pointSequence.GetCount() <= 2) return false;

		Point2D current = pointSequence[0];     // current point
		Point2D next; // next point
		int i;
		double xDist, yDist;

		// The last point serves as the predecessor of point 0, so the tangent at the start wraps
		// around the closed loop.
		Point2D prev = pointSequence[pointSequence.GetCount() - 1]; // previous point
		next = pointSequence[1];

		path.Push(ref context, current);
		double ccp2x = smoothness * (next.X - prev.X) / 6.0;
		double ccp2y = smoothness * (next.Y - prev.Y) / 6.0;

		AffineMatrix temp = default(AffineMatrix);
		temp.Origin.X = current.X + ccp2x;
		temp.Origin.Y = current.Y + ccp2y;
		for (i = 2; i <= pointSequence.GetCount(); ++i)
		{
			xDist = current.X;
			yDist = current.Y;

			temp.YAxis = current = next;

			// On the final pass next wraps around to point 0, so that pass adds the segment to the
			// last point and leaves next on point 0 for the closing segment.
			next = pointSequence[i % pointSequence.GetCount()];

			xDist = smoothness * (next.X - xDist) / 6.0;
			yDist = smoothness * (next.Y - yDist) / 6.0;

			temp.XAxis.X = current.X - xDist;
			temp.XAxis.Y = current.Y - yDist;
			path.TryMerge(ref context, ref temp);

			temp.Origin.X = current.X + xDist;
			temp.Origin.Y = current.Y + yDist;
		}

		// The closing segment ends with the same tangent (ccp2) that started the figure, so the
		// joint is smooth.
		temp.XAxis.X = next.X - ccp2x;
		temp.XAxis.Y = next.Y - ccp2y;
		temp.YAxis = next;
		if (doClose)
		{
			path.TryReplace(ref context, ref temp);
		}
		else
		{
			path.TryMerge(ref context, ref temp);
		}
		return true;
	}

	/// <summary>
	/// Adds a closed rectangle.
	/// </summary>
	/// <param name="rect">The rectangle to add.</param>
	public void AddRectangle(in RectangleD rect) {
		// An empty rectangle adds nothing. Otherwise it adds a Move and three points, and
		// AddClosingLine closes the figure back toward the start.
		if (rect.IsEmpty()) {
			return;
		}
		var pt = new Point2D(rect.X, rect.Y);
		AddMoveTo(pt);
		pt.X += rect.Width;
		AddLine(pt);
		pt.Y += rect.Height;
		AddLine(pt);
		pt.X = rect.X;
		AddClosingLine(pt);
	}

	/// <summary>
	/// Adds a closed rectangle given as position and size.
	/// </summary>
	/// <param name="rect">The rectangle to add.</param>
	public void AddRectangle(Margins rect) {
		// Right and Bottom are used as width and height offsets from Left and Top, so a
		// non-positive size adds nothing.
		if (rect.Right <= 0 || rect.Bottom <= 0) {
			return;
		}
		var pt = new Point2D(rect.Left, rect.Top);
		AddMoveTo(pt);
		pt.X += rect.Right;
		AddLine(pt);
		pt.Y += rect.Bottom;
		AddLine(pt);
		pt.X = rect.Left;
		AddClosingLine(pt);
	}

	/// <summary>
	/// Adds a closed ellipse inscribed in a rectangle.
	/// </summary>
	/// <param name="rect">The bounding rectangle of the ellipse.</param>
	public void AddEllipse(in RectangleD rect)
	{
		int context = 0;
		AppendEllipse<int, GeometryPath>(ref context, this, true, in rect);
	}

	/// <summary>
	/// Four cubic quadrants, starting at the right-middle point and running through bottom, left
	/// and top. An empty rectangle adds nothing and returns false.
	/// </summary>
	internal static bool AppendEllipse<ContextT, PathT>(ref ContextT context, PathT path, bool doClose, in RectangleD rect) where PathT : IStateStack<ContextT>
	{
		double middleY, middleX, right, kappaX, kappaY, bottom;
		if (rect.IsEmpty())
		{
			return false;
		}
		right = rect.X + rect.Width;
		middleY = rect.Y + rect.Height / 2d;
		path.Push(ref context, new Point2D(right, middleY));
		bottom = rect.Y + rect.Height;
		middleX = rect.X + rect.Width / 2d;
		// 0.2761423749154 is half of the quarter-circle handle ratio (≈0.5523), because the factor
		// multiplies the full width rather than the radius. Example: width 100 gives handles 27.6
		// long.
		kappaX = 0.2761423749154 * rect.Width;
		kappaY = 0.2761423749154 * rect.Height;
		AffineMatrix segment = default(AffineMatrix);
		segment.Origin = new Point2D(right, middleY + kappaY);
		segment.XAxis = new Point2D(middleX + kappaX, bottom);
		segment.YAxis = new Point2D(middleX, bottom);
		path.TryMerge(ref context, ref segment);
		segment.Origin = new Point2D(middleX - kappaX, bottom);
		segment.XAxis = new Point2D(rect.X, middleY + kappaY);
		segment.YAxis = new Point2D(rect.X, middleY);
		path.TryMerge(ref context, ref segment);
		segment.Origin = new Point2D(rect.X, middleY - kappaY);
		segment.XAxis = new Point2D(middleX - kappaX, rect.Y);
		segment.YAxis = new Point2D(middleX, rect.Y);
		path.TryMerge(ref context, ref segment);
		segment.Origin = new Point2D(middleX + kappaX, rect.Y);
		segment.XAxis = new Point2D(right, middleY - kappaY);
		segment.YAxis = new Point2D(right, middleY);
		if (doClose)
		{
			path.TryReplace(ref context, ref segment);
		}
		else
		{
			path.TryMerge(ref context, ref segment);
		}
		return true;
	}

	/// <summary>
	/// Rounded rectangle built from four corner cubics joined by straight edges; the radii are
	/// capped at half the width and height so the corners cannot overlap.
	/// </summary>
	internal static bool AppendRoundedRectangle<ContextT, PathT>(ref ContextT context, ref PathT path, in RectangleD rect, ref Point2D3 radius) where PathT : IStateStack<ContextT>
	{
		// Approximate handle ratio for a quarter-circle cubic.
		const double kappa = 0.552;
		double rx = Math.Min(radius.X, rect.Width / 2d);
		double ry = Math.Min(radius.Y, rect.Height / 2d);
		double x = rect.X;
		double y = rect.Y;
		double width = rect.Width - 2d * rx;
		double height = rect.Height - 2d * ry;
		path.Push(ref context, new Point2D(x + width, y + ry));
		Point2D point;
		AffineMatrix segment = default(AffineMatrix);
		segment.Origin = new Point2D(x + width, y + ry * (1d - kappa));
		segment.XAxis = new Point2D(x + width - rx * (1d - kappa), y);
		segment.YAxis = new Point2D(x + width - rx, y);
		path.TryMerge(ref context, ref segment);
		point = new Point2D(x + rx, y);
		path.TryPush(ref context, point);
		segment.Origin = new Point2D(x + rx * (1d - kappa), y);
		segment.XAxis = new Point2D(x, y + ry * (1d - kappa));
		segment.YAxis = new Point2D(x, y + ry);
		path.TryMerge(ref context, ref segment);
		point = new Point2D(x, y + height - ry);
		path.TryPush(ref context, point);
		segment.Origin = new Point2D(x, y + height - ry * (1d - kappa));
		segment.XAxis = new Point2D(x + rx * kappa, y + height);
		segment.YAxis = new Point2D(x + rx, y + height);
		path.TryMerge(ref context, ref segment);
		point = new Point2D(x + width - rx, y + height);
		path.TryPush(ref context, point);
		segment.Origin = new Point2D(x + width - rx * (1d - kappa), y + height);
		segment.XAxis = new Point2D(x + width, y + height - ry * kappa);
		segment.YAxis = new Point2D(x + width, y + height - ry);
		path.TryMerge(ref context, ref segment);
		point = new Point2D(x + width, y + ry);
		path.TryPop(ref context, point);
		return true;
	}

	/// <summary>
	/// Adds an arc of the ellipse inscribed in a rectangle.
	/// </summary>
	/// <param name="rect">The bounding rectangle of the ellipse.</param>
	/// <param name="startAngle">The start angle in radians.</param>
	/// <param name="sweepAngle">The sweep angle in radians.</param>
	public void AddEllipticArc(in RectangleD rect, double startAngle, double sweepAngle)
	{
		int context = 0;
		AppendEllipticArc<int, GeometryPath>(ref context, this, in rect, startAngle, sweepAngle);
	}

	internal static bool AppendEllipticArc<ContextT, PathT>(ref ContextT context, PathT path, in RectangleD rect, double startAngle, double sweepAngle) where PathT : IStateStack<ContextT>
	{
		double radiusX, radiusY;
		Point2D center;
		double turns;
		Point2D start;
		if (rect.IsEmpty())
		{
			return false;
		}
		radiusX = rect.Width / 2d;
		radiusY = rect.Height / 2d;
		center = new Point2D(rect.X + radiusX, rect.Y + radiusY);
		// turns records how many whole turns the requested sweep covers, so that recomputing the
		// angles below does not lose them.
		turns = Math.Floor(sweepAngle / (Math.PI * 2.0));
		double endAngle = sweepAngle + startAngle;
		// For a non-circular ellipse, the angles are taken as angles of the point on the ellipse,
		// which differ from the parametric angles used to place points, so they are converted.
		if (!MathUtil.IsNearMinimum(radiusX - radiusY))
		{
			startAngle = Math.Atan2(radiusX * Math.Sin(startAngle), radiusY * Math.Cos(startAngle));
			endAngle = Math.Atan2(radiusX * Math.Sin(endAngle), radiusY * Math.Cos(endAngle));
			double actualTurns = Math.Floor((endAngle - startAngle) / (Math.PI * 2.0));
			if (actualTurns != turns)
			{
				endAngle += (turns - actualTurns) * (Math.PI * 2.0);
			}
		}
		start = new Point2D(center.X + radiusX * Math.Cos(startAngle), center.Y + radiusY * Math.Sin(startAngle));
		// Pop runs AddMergedLine on this path, so the arc is joined to the current figure by a
		// line, or starts a figure when none is open.
		path.Pop(ref context, start);
		AppendArcSegments<ContextT, PathT>(ref context, path, false, center, radiusX, radiusY, startAngle, endAngle, start, new Point2D(center.X + radiusX * Math.Cos(endAngle), center.Y + radiusY * Math.Sin(endAngle)), 1d, 0d);
		return true;
	}

	/// <summary>
	/// Adds a closed pie slice of the ellipse inscribed in a rectangle.
	/// </summary>
	/// <param name="rect">The bounding rectangle of the ellipse.</param>
	/// <param name="startAngle">The start angle in radians.</param>
	/// <param name="sweepAngle">The sweep angle in radians.</param>
	public void AddPie(in RectangleD rect, double startAngle, double sweepAngle)
	{
		int context = 0;
		AppendPie<int, GeometryPath>(ref context, this, true, in rect, startAngle, sweepAngle);
	}

	internal static bool AppendPie<ContextT, PathT>(ref ContextT context, PathT path, bool doClose, in RectangleD rect, double startAngle, double sweepAngle) where PathT : IStateStack<ContextT>
	{
		double radiusX, radiusY;
		Point2D center;
		double turns;
		Point2D start;
		if (rect.IsEmpty())
		{
			return false;
		}
		radiusX = rect.Width / 2d;
		radiusY = rect.Height / 2d;
		center = new Point2D(rect.X + radiusX, rect.Y + radiusY);
		turns = Math.Floor(sweepAngle / (Math.PI * 2.0));
		double endAngle = sweepAngle + startAngle;
		if (!MathUtil.IsNearMinimum(radiusX - radiusY))
		{
			startAngle = Math.Atan2(radiusX * Math.Sin(startAngle), radiusY * Math.Cos(startAngle));
			endAngle = Math.Atan2(radiusX * Math.Sin(endAngle), radiusY * Math.Cos(endAngle));
			double actualTurns = Math.Floor((endAngle - startAngle) / (Math.PI * 2.0));
			if (actualTurns != turns)
			{
				endAngle += (turns - actualTurns) * (Math.PI * 2.0);
			}
		}
		// A pie starts at the center, runs a line to the arc start, then follows the arc; with
		// doClose set the arc's last piece closes the figure back to the center.
		path.Push(ref context, center);
		start = new Point2D(center.X + radiusX * Math.Cos(startAngle), center.Y + radiusY * Math.Sin(startAngle));
		path.TryPush(ref context, start);
		AppendArcSegments<ContextT, PathT>(ref context, path, doClose, center, radiusX, radiusY, startAngle, endAngle, start, new Point2D(center.X + radiusX * Math.Cos(endAngle), center.Y + radiusY * Math.Sin(endAngle)), 1d, 0d);
		return true;
	}

	/// <summary>
	/// Appends another path, optionally transformed.
	/// </summary>
	/// <param name="path">The path to append.</param>
	/// <param name="transform">An optional transformation matrix.</param>
	public void AppendPath(GeometryPath path, AffineMatrix2? transform)
	{
		int context = 0;
		GeometryPath target = this;
		// Replay is called with doClose set, so figure ends in the source are reproduced as
		// closing verbs here.
		path.Replay<int, GeometryPath>(ref context, ref target, true, transform);
	}

	/// <summary>
	/// Checks whether a point lies inside the path.
	/// </summary>
	/// <param name="point">The point to test.</param>
	/// <returns>True if the point is inside; otherwise, false.</returns>
	public bool ContainsPoint(Point2D point)
	{
		// The cheap bounds test runs first, so the full crossing count is done only for points
		// inside the box.
		return GetBounds().ContainsPoint(point) && ContainsPointByRule(point, Rule, Verbs, Points, endLines);
	}

	/// <summary>
	/// Tests each figure on its own and returns true as soon as any figure contains the point. A
	/// figure ends at a verb with the Close flag; the finished argument is not read.
	/// </summary>
	public static bool ContainsPointByRule(Point2D point, FillRule2 rule, List<PathVerb> verbs, List<Point2D> points, int finished)
	{
		if (verbs.Count != points.Count)
		{
			throw new ArgumentException();
		}
		int start = 0;
		while (start < verbs.Count)
		{
			int end = start;
			// A figure that is never closed before the end stops the search, so points in it and
			// in any later figure are reported as outside.
			while ((verbs[end] & PathVerb.Close) == 0)
			{
				end++;
				if (end >= verbs.Count)
				{
					return false;
				}
			}
			if (PolygonWinding.IsInsideRange(point, points, verbs, start, end - start + 1, rule == FillRule2.Winding))
			{
				return true;
			}
			start = end + 1;
		}
		return false;
	}

	/// <summary>
	/// Replaces the path with the outline of its stroke.
	/// </summary>
	/// <param name="style">The stroke style.</param>
	public void OutlineStroke(StrokeStyle style)
	{
		// Replaces the path with a fillable outline of its stroke. Each segment is offset by ±half
		// the width along its normal; the loop walks forward on one side, then backward on the
		// other, adding joins between segments.
		int pointIndex;
		List<Point2D> points, offsets;
		GeometryPath outline;
		LineEndDecorator? decorator = null;
		Point2D previous;
		Point2D offset;
		double width = style.Width;
		List<Tuple<int, int>> figures;
		List<PathVerb> verbs;
		bool hasStartCap = ColorConversionState.TryGetIntent(style.StartCap, out CapKind startKind);
		bool hasEndCap = ColorConversionState.TryGetIntent(style.EndCap, out CapKind endKind);
		bool hasMarkers = style.StartMarker != null || style.EndMarker != null;
		// When the caps are not simple matching kinds, or markers are present, the path is first
		// routed through a LineEndDecorator, which supplies the shapes placed at the line ends.
		if (!hasStartCap || !hasEndCap || !(startKind == endKind) || hasMarkers)
		{
			ArrowShape? startShape = style.StartMarker;
			ArrowShape? endShape = style.EndMarker;
			double scale = 1d;
			if (startShape == null)
			{
				if (startKind != CapKind.Flat || !hasStartCap)
				{
					startShape = ArrowShape.CreateShape(style.StartCap, scale);
				}
			}
			if (endShape == null)
			{
				if (endKind != CapKind.Flat || !hasEndCap)
				{
					endShape = ArrowShape.CreateShape(style.EndCap, scale);
				}
			}
			decorator = new LineEndDecorator(null, startShape, endShape, width, string.Empty, 1d);
			int context = 0;
			Replay<int, GeometryPath>(ref context, ref decorator.path, true, default(AffineMatrix2?));
			if (startShape != null && startShape.StrokeShape != null)
			{
				// The stroke shapes are copied before they are outlined below, so the caller's
				// shapes are not altered.
				startShape.StrokeShape = new GeometryPath(startShape.StrokeShape);
			}
			if (endShape != null && endShape.StrokeShape != null)
			{
				endShape.StrokeShape = new GeometryPath(endShape.StrokeShape);
			}
			decorator.OnBegin();
			// This path is rebuilt from the decorator's output before the offset pass reads Verbs
			// and Points.
			Initialize(FillRule2.Alternate);
			decorator.AppendPathTo(this);
		}
		figures = new List<Tuple<int, int>>();
		points = new List<Point2D>();
		offsets = new List<Point2D>();
		verbs = new List<PathVerb>();
		for (int m = 0; m < Verbs.Count; m++)
		{
			bool closes = (Verbs[m] & PathVerb.Close) != 0;
			PathVerb kind = Verbs[m] & PathVerb.TypeMask;
			previous = m <= 0 ? default(Point2D) : Points[m - 1];
			switch (kind)
			{
				case PathVerb.Move:
					// Each figure records where its verbs and points start in the flattened lists.
					figures.Add(new Tuple<int, int>(verbs.Count, points.Count));
					verbs.Add(kind);
					break;
				case PathVerb.Line:
					// Each line is stored as its two endpoints, each paired with the same normal
					// offset.
					offset = GetHalfWidthNormal(previous, Points[m], width);
					offsets.Add(offset);
					offsets.Add(offset);
					points.Add(previous);
					points.Add(Points[m]);
					verbs.Add(kind);
					break;
				case PathVerb.Curve:
					offset = GetHalfWidthNormal(previous, Points[m], width);
					offsets.Add(offset);
					offsets.Add(offset);
					points.Add(previous);
					points.Add(Points[m]);
					// Only the first and last control legs get their own normals; the curve is
					// offset by moving its points, not computed exactly.
					offset = GetHalfWidthNormal(Points[m + 1], Points[m + 2], width);
					offsets.Add(offset);
					offsets.Add(offset);
					points.Add(Points[m + 1]);
					points.Add(Points[m + 2]);
					verbs.Add(kind);
					m += 2;
					break;
			}
			// A closed figure with more than a Move and one segment gets an explicit segment back
			// to its first point when it is not already there, and a Close marker that the join
			// pass reads.
			if (closes && verbs.Count - figures[figures.Count - 1].Item1 > 2)
			{
				Point2D first = points[figures[figures.Count - 1].Item2];
				previous = points[points.Count - 1];
				if (!first.ApproxEquals(previous))
				{
					offset = GetHalfWidthNormal(previous, first, width);
					offsets.Add(offset);
					offsets.Add(offset);
					points.Add(previous);
					points.Add(first);
					verbs.Add(PathVerb.Line);
				}
				verbs.Add(PathVerb.Close);
			}
		}
		outline = new GeometryPath();
		for (int figure = 0; figure < figures.Count; figure++)
		{
			pointIndex = figures[figure].Item2;
			int firstVerb = figures[figure].Item1;
			// A figure's verbs run up to the verb before the next figure's Move, or to the end for
			// the last figure.
			int lastVerb = figure != figures.Count - 1 ? figures[figure + 1].Item1 - 1 : verbs.Count - 1;
			Point2D startPoint = default(Point2D);
			Point2D startOffset = default(Point2D);
			Point2D segmentEnd;
			for (int v = firstVerb; v <= lastVerb; v++)
			{
				switch (verbs[v])
				{
					case PathVerb.Move:
						startPoint = points[pointIndex];
						startOffset = offsets[pointIndex];
						outline.StartNewFigure();
						outline.AddMoveTo(points[pointIndex] + offsets[pointIndex]);
						break;
					case PathVerb.Line:
						outline.AddJoin(points[pointIndex] + offsets[pointIndex], points[pointIndex], style.Join, style.MiterLimit);
						pointIndex++;
						segmentEnd = points[pointIndex] + offsets[pointIndex];
						// The segment end is skipped when the join already ended there with a
						// line.
						if (outline.LastVerb() != PathVerb.Line || outline.LastPoint() != segmentEnd)
						{
							outline.AddLine(segmentEnd);
						}
						pointIndex++;
						break;
					case PathVerb.Curve:
						outline.AddJoin(points[pointIndex] + offsets[pointIndex], points[pointIndex], style.Join, style.MiterLimit);
						pointIndex++;
						outline.AddCubic(points[pointIndex] + offsets[pointIndex], points[pointIndex + 1] + offsets[pointIndex + 1], points[pointIndex + 2] + offsets[pointIndex + 2]);
						pointIndex += 3;
						break;
					case PathVerb.Close:
						outline.AddJoin(startPoint + startOffset, pointIndex <= 0 ? default(Point2D) : points[pointIndex - 1], style.Join, style.MiterLimit);
						break;
				}
			}
			// pointIndex now points at the last stored point, where the reverse walk along the
			// other side begins.
			pointIndex--;
			Point2D endPoint = pointIndex <= 0 ? default(Point2D) : points[pointIndex];
			Point2D endOffset = pointIndex <= 0 ? default(Point2D) : offsets[pointIndex];
			// Walking the verbs backwards with negated offsets traces the opposite side of the
			// stroke, so both sides form one outline.
			for (int v = lastVerb; v >= firstVerb; v--)
			{
				switch (verbs[v])
				{
					case PathVerb.Close:
						outline.MarkLastSegmentEnd();
						outline.AddMoveTo(startPoint - startOffset);
						outline.AddJoin(endPoint - endOffset, points[pointIndex], style.Join, style.MiterLimit);
						break;
					case PathVerb.Move:
						outline.AddJoin(points[pointIndex + 1] + offsets[pointIndex + 1], points[pointIndex + 1], style.Join, style.MiterLimit);
						outline.MarkLastSegmentEnd();
						break;
					case PathVerb.Line:
						outline.AddJoin(points[pointIndex] - offsets[pointIndex], points[pointIndex], style.Join, style.MiterLimit);
						pointIndex--;
						segmentEnd = points[pointIndex] - offsets[pointIndex];
						if (outline.LastVerb() != PathVerb.Line || outline.LastPoint() != segmentEnd)
						{
							outline.AddLine(points[pointIndex] - offsets[pointIndex]);
						}
						pointIndex--;
						break;
					case PathVerb.Curve:
						outline.AddJoin(points[pointIndex] - offsets[pointIndex], points[pointIndex], style.Join, style.MiterLimit);
						pointIndex--;
						outline.AddCubic(points[pointIndex] - offsets[pointIndex], points[pointIndex - 1] - offsets[pointIndex - 1], points[pointIndex - 2] - offsets[pointIndex - 2]);
						pointIndex -= 3;
						break;
				}
			}
		}
		if (decorator != null)
		{
			bool startStroke = decorator.startCap != null && decorator.startCap.StrokeShape != null;
			bool endStroke = decorator.endCap != null && decorator.endCap.StrokeShape != null;
			if (startStroke || endStroke)
			{
				StrokeStyle capStyle = default(StrokeStyle);
				capStyle.ResetWidth(1d);
				capStyle.Join = style.Join;
				capStyle.MiterLimit = style.MiterLimit;
				if (startStroke)
				{
					decorator.startCap!.StrokeShape!.OutlineStroke(capStyle);
				}
				if (endStroke)
				{
					decorator.endCap!.StrokeShape!.OutlineStroke(capStyle);
				}
			}
			foreach (LineEndDecorator.ArrowMark mark in decorator.arrowheads)
			{
				if (mark.cap.FillShape != null)
				{
					outline.AppendPath(mark.cap.FillShape, mark.CreatePlacement());
				}
				if (mark.cap.StrokeShape != null)
				{
					outline.AppendPath(mark.cap.StrokeShape, mark.CreatePlacement());
				}
			}
		}
		// Overlapping parts of the outline must not cancel each other, so the result is filled
		// with the nonzero rule.
		Rule = FillRule2.Winding;
		Points = outline.Points;
		Verbs = outline.Verbs;
		// The points have all changed, so the cached bounds are dropped.
		boundsCount = 0;
	}

	/// <summary>
	/// Returns half the width along the segment's normal. Because cos(π/2−a)=sin a, this is
	/// (w/2·sin a, −w/2·cos a). Example: a segment along +x with width 4 gives (0, −2).
	/// </summary>
	private static Point2D GetHalfWidthNormal(Point2D from, Point2D to, double width)
	{
		double angle = Math.Atan2(to.Y - from.Y, to.X - from.X);
		return new Point2D(width * Math.Cos(Math.PI / 2.0 - angle) * 0.5, -width * Math.Sin(Math.PI / 2.0 - angle) * 0.5);
	}

	private void AddJoin(Point2D point, Point2D pivot, JoinStyle join, double miterLimit)
	{
		// When the outline already ends at the join point, no join is needed.
		Point2D last = LastPoint();
		if (last == point)
		{
			return;
		}
		switch (join)
		{
			case JoinStyle.Bevel:
				AddLine(point);
				return;
			case JoinStyle.Miter:
			case JoinStyle.MiterClipped:
			{
				LineEquation incoming = LineEquation.FromPoints(pivot, last);
				LineEquation outgoing = LineEquation.FromPoints(pivot, point);
				// A miter corner is added only while its size stays within the limit; beyond that
				// the join falls back to a straight bevel line.
				if (LineEquation.GetCircleRadius(incoming, outgoing) <= miterLimit)
				{
					Point2D? corner = LineEquation.Intersect(incoming, outgoing);
					if (corner.HasValue)
					{
						AddLine(corner.Value);
					}
				}
				AddLine(point);
				return;
			}
			case JoinStyle.Round:
			{
				LineEquation from = new LineEquation(pivot, last);
				LineEquation to = new LineEquation(pivot, point);
				double startAngle = MathUtil.NormalizeAngleTwoPi(from.GetAngle());
				double endAngle = MathUtil.NormalizeAngleTwoPi(to.GetAngle());
				// The sweep is kept positive so the round join always runs in the same direction
				// around the pivot.
				if (endAngle < startAngle)
				{
					endAngle += Math.PI * 2.0;
				}
				double sweepAngle = endAngle - startAngle;
				double radius = Point2D.Distance(pivot, point);
				RectangleD circle = new RectangleD(pivot.X - radius, pivot.Y - radius, radius * 2d, radius * 2d);
				AddEllipticArc(in circle, startAngle, sweepAngle);
				return;
			}
		}
	}

	/// <summary>
	/// Subdivides the curves of the path, optionally replacing them with lines.
	/// </summary>
	/// <param name="tolerance">The flatness tolerance.</param>
	/// <param name="asLines">Whether curves are replaced with lines.</param>
	public void FlattenCurves(double tolerance, bool asLines)
	{
		// Rebuilds the path so that curves flatter than tolerance are kept as they are (or reduced
		// to a single line), while others are subdivided. A curve at index 0 has no start point
		// and is copied unchanged.
		int index;
		List<PathVerb> verbs = new List<PathVerb>();
		List<Point2D> points = new List<Point2D>();
		index = 0;
		while (index < Points.Count)
		{
			if ((Verbs[index] & PathVerb.TypeMask) == PathVerb.Curve && index != 0 && index + 3 <= Points.Count)
			{
				// The Close flag may sit on any of the curve's three verbs; it is moved to the
				// last verb emitted for the curve.
				bool closes = (Verbs[index] & PathVerb.Close) != 0 || (Verbs[index + 1] & PathVerb.Close) != 0 || (Verbs[index + 2] & PathVerb.Close) != 0;
				BezierCurve curve = new BezierCurve(Points[index - 1], Points[index], Points[index + 1], Points[index + 2]);
				if (curve.ComputeFlatness() >= tolerance)
				{
					List<BezierCurve> parts = curve.Subdivide(tolerance);
					for (int i = 0; i < parts.Count; i++)
					{
						BezierCurve part = parts[i];
						if (asLines)
						{
							verbs.Add(PathVerb.Line);
							// Each subdivided part becomes one line to its end point; the part's
							// start is the previous emitted point.
							points.Add(part.GetEndPoint());
						}
						else
						{
							verbs.Add(PathVerb.Curve);
							verbs.Add(PathVerb.Curve);
							verbs.Add(PathVerb.Curve);
							points.Add(part.GetControlPoint1());
							points.Add(part.GetControlPoint2());
							points.Add(part.GetEndPoint());
						}
					}
				}
				else if (asLines)
				{
					verbs.Add(PathVerb.Line);
					points.Add(curve.GetEndPoint());
				}
				else
				{
					verbs.Add(PathVerb.Curve);
					verbs.Add(PathVerb.Curve);
					verbs.Add(PathVerb.Curve);
					points.Add(Points[index]);
					points.Add(Points[index + 1]);
					points.Add(Points[index + 2]);
				}
				if (closes)
				{
					verbs[verbs.Count - 1] |= PathVerb.Close;
				}
				index += 3;
			}
			else
			{
				verbs.Add(Verbs[index]);
				points.Add(Points[index]);
				index++;
			}
		}
		Verbs = verbs;
		Points = points;
	}

	internal static class PolygonWinding
	{
		public static bool IsInside(Point2D point, List<Point2D> points, List<PathVerb> verbs, bool nonZero)
		{
			return IsInsideRange(point, points, verbs, 0, points.Count, nonZero);
		}

		/// <summary>
		/// Counts signed crossings of a ray from the point toward +x over points[offset ..
		/// offset+count), wrapping from the last point back to the first. Non-zero mode needs
		/// winding ≠ 0; otherwise an odd winding is needed.
		/// </summary>
		public static bool IsInsideRange(Point2D point, List<Point2D> points, List<PathVerb> verbs, int offset, int count, bool nonZero)
		{
			if (points == null || count < 2)
			{
				return false;
			}
			if (verbs == null || verbs.Count != points.Count || offset < 0 || offset + count > points.Count)
			{
				throw new ArgumentException();
			}
			int winding = 0;
			for (int i = 0; i < count; i++)
			{
				PathVerb verb = verbs[i % count + offset];
				PathVerb next = verbs[(i + 1) % count + offset];
				// A closing verb is treated as a line to the following point, which wraps to the
				// first point of the range.
				if ((verb & PathVerb.Close) != 0)
				{
					next = PathVerb.Line;
					verb = PathVerb.Line;
				}
				else
				{
					verb &= PathVerb.TypeMask;
					next &= PathVerb.TypeMask;
					if (next == PathVerb.Move)
					{
						next = PathVerb.Line;
					}
					// A Move takes on the kind of the verb after it, so the edge from a Move into
					// a curve is handled as that curve.
					if (verb == PathVerb.Move)
					{
						verb = next;
					}
				}
				if (verb == PathVerb.Line && next == PathVerb.Line)
				{
					winding += CountLineCrossing(point, points[i % count + offset], points[(i + 1) % count + offset]);
				}
				else if (verb == PathVerb.Curve)
				{
					winding += CountCurveCrossing(point, points[i % count + offset], points[(i + 1) % count + offset], points[(i + 2) % count + offset], points[(i + 3) % count + offset]);
					// A curve uses four points starting at i, so the loop skips the two controls.
					i += 2;
				}
			}
			return winding != 0 && ((winding & 1) != 0 || nonZero);
		}

		private static int CountLineCrossing(Point2D point, Point2D start, Point2D end)
		{
			start -= point;
			end -= point;
			// Both ends on the same side of the ray's horizontal line means no crossing.
			if (start.Y * end.Y > 0d)
			{
				return 0;
			}
			// Horizontal edges never cross the horizontal ray, and skipping them avoids dividing
			// by zero below.
			if (Math.Abs(start.Y - end.Y) < 1e-12f)
			{
				return 0;
			}
			// This is the x where the edge meets the ray's line, relative to the point; only
			// crossings to the right count, with +1 when the edge runs upward in y and −1 when it
			// runs downward.
			if ((start.X * end.Y - end.X * start.Y) / (end.Y - start.Y) > 0d)
			{
				if (start.Y < 0d && end.Y >= 0d)
				{
					return 1;
				}
				if (start.Y >= 0d && end.Y < 0d)
				{
					return -1;
				}
			}
			return 0;
		}

		private static int CountCurveCrossing(Point2D point, Point2D start, Point2D control1, Point2D control2, Point2D end)
		{
			int winding = 0;
			BezierCurve curve = new BezierCurve(start, control1, control2, end);
			// Curves are approximated by line pieces at a fixed 0.25 flatness before crossings are
			// counted.
			if (curve.ComputeFlatness() >= 0.25)
			{
				List<BezierCurve> parts = curve.Subdivide(0.25);
				for (int i = 0; i < parts.Count; i++)
				{
					BezierCurve part = parts[i];
					winding += CountLineCrossing(point, part.GetStartPoint(), part.GetEndPoint());
				}
			}
			else
			{
				winding += CountLineCrossing(point, curve.GetStartPoint(), curve.GetEndPoint());
			}
			return winding;
		}
	}
}
