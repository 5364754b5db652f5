/*
 * Polyline element that reads its point list from an attribute and writes it as an open path of
 * line segments. The constructor loads the attributes at once. Write skips empty lists, feeds
 * every point to a bounds tracker, and draws the path only when Render returns nonzero style
 * flags.
 */
using System.Collections.Generic;

sealed class PolylineElement : StyledElementBase
{
	private List<PointD2> points;

	public PolylineElement(ElementNode2 node) : base(node, new StyledElementBase.StyleData())
	{
		TagName = ManifestStrings.ResolveString(-42218444);
		Load();
	}

	public override void Load()
	{
		base.Load();
		if (Reader.HasAttributes)
		{
			// If the points attribute appears more than once, the last parsed value wins.
			while (Reader.MoveToNextAttribute())
			{
				if (Reader.Name == ManifestStrings.ResolveString(-42218437))
				{
					string value = Reader.Value;
					points = ValueParser.ParseEntries(value);
				}
			}
			// Returns the reader to the element after the attribute scan.
			Reader.MoveToElement();
		}
	}

	public sealed override void Write(ContentWriter writer, ContextHolder context, ScopeStack scope)
	{
		if (points == null || points.Count <= 0)
			return;

		ElementNode2.PendingState pending = scope == null ? null : AdvanceState(scope);
		writer.Concatenate();
		BoundsTracker tracker = new BoundsTracker();
		for (int m = 0; m < points.Count; m++)
		{
			PointD2 point = points[m];
			tracker.IncludePoint(point.X, point.Y);
		}
		Bounds = tracker.GetBounds();

		StyledElementBase.StyleApplyFlags flags = Render(writer);
		// Example: points (0,0), (10,5), (3,8) become MoveTo(0,0), LineTo(10,5), LineTo(3,8).
		if (flags != 0 && points.Count != 0)
		{
			PointD2 first = points[0];
			writer.MoveTo(first.X, first.Y);
			for (int i = 1; i < points.Count; i++)
			{
				PointD2 point = points[i];
				writer.LineTo(point.X, point.Y);
			}
		}
		RenderPaint(writer, flags);
		// The pending state captured from scope earlier is passed to SetPending after painting.
		if (pending != null)
			SetPending(pending);
	}
}
