/*
 * Reads a list of points from one attribute when loaded and, when written, emits them as a single
 * closed polygon path. Write computes Bounds from every point before calling Render. It draws the
 * outline only when Render returns flags other than None, then passes those flags to RenderPaint
 * and restores any pending state taken from the scope stack.
 */
using System.Collections.Generic;

internal sealed class DashedStrokeElement : StyledElementBase
{
    private List<PointD2> points;

    public DashedStrokeElement(ElementNode2 a) : base(a, new StyledElementBase.StyleData())
    {
        TagName = ManifestStrings.ResolveString(-42218455);
        Load();
    }

    public override void Load()
    {
        base.Load();
        // If the attribute is absent, points keeps its earlier value, which is null for a new
        // element, so Write then outputs nothing.
        string value = Reader.GetAttribute(ManifestStrings.ResolveString(-42218437));
        if (value != null)
        {
            points = ValueParser.ParseEntries(value);
        }
    }

    public sealed override void Write(ContentWriter a, ContextHolder b, ScopeStack c)
    {
        if (points == null || points.Count <= 0)
        {
            return;
        }
        ElementNode2.PendingState pending = c == null ? null : AdvanceState(c);
        a.Concatenate();
        BoundsTracker tracker = new BoundsTracker();
        for (int i = 0; i < points.Count; i++)
        {
            PointD2 point = points[i];
            tracker.IncludePoint(point.X, point.Y);
        }
        Bounds = tracker.GetBounds();
        StyledElementBase.StyleApplyFlags flags = Render(a);
        if (flags != StyledElementBase.StyleApplyFlags.None)
        {
            PointD2 first = points[0];
            a.MoveTo(first.X, first.Y);
            for (int i = 1; i < points.Count; i++)
            {
                PointD2 next = points[i];
                a.LineTo(next.X, next.Y);
            }
            a.ClosePath();
        }
        RenderPaint(a, flags);
        if (pending != null)
        {
            SetPending(pending);
        }
    }
}
