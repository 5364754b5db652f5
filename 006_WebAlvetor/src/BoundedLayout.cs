using System;

internal sealed class BoundedLayout : StyledElementBase
{
    private CssLength x1 = new CssLength(0);

    private CssLength y1 = new CssLength(0);

    private CssLength x2 = new CssLength(0);

    private CssLength y2 = new CssLength(0);

    public BoundedLayout(ElementNode2 a)
        : base(a, new StyledElementBase.StyleData())
    {
        TagName = ManifestStrings.ResolveString(-42243857);
        Load();
    }

    /// <summary>
    /// Attributes are read in order and any later duplicate replaces an earlier one; unknown names
    /// are ignored and unset coordinates stay zero.
    /// </summary>
    public override void Load()
    {
        base.Load();
        if (Reader.HasAttributes)
        {
            ExportSettings2 settings = GetContext().GetSettings();
            string text = string.Empty;
            while (Reader.MoveToNextAttribute())
            {
                text = Reader.Value;
                string name = Reader.Name;
                // The inverted test means a match on the first name skips the else chain and sets
                // x1.
                if (!(name == ManifestStrings.ResolveString(-42217591)))
                {
                    if (name == ManifestStrings.ResolveString(-42217594))
                    {
                        y1 = CssLength.Parse(text, settings);
                    }
                    else if (name == ManifestStrings.ResolveString(-42062511))
                    {
                        x2 = CssLength.Parse(text, settings);
                    }
                    else if (name == ManifestStrings.ResolveString(-42217569))
                    {
                        y2 = CssLength.Parse(text, settings);
                    }
                    continue;
                }
                x1 = CssLength.Parse(text, settings);
            }
            // Returns the reader to the element so the reading that follows starts from the
            // element, not its last attribute.
            Reader.MoveToElement();
        }
    }

    /// <summary>
    /// Horizontal values resolve against the store width and vertical ones against its height
    /// before drawing.
    /// </summary>
    public sealed override void Write(ContentWriter a, ContextHolder b, ScopeStack e)
    {
        ElementNode2.PendingState pending = ((e == null) ? null : AdvanceState(e));
        a.Concatenate();
        double num = x1.ToPoints(b.Store.Width);
        double num2 = y1.ToPoints(b.Store.Height);
        double num3 = x2.ToPoints(b.Store.Width);
        double num4 = y2.ToPoints(b.Store.Height);
        BoundingBox = new XRect2();
        // The box is normalised for either direction: (10,50) to (30,20) gives left 10, bottom 20,
        // width 20, height 30.
        BoundingBox.Left = Math.Min(num, num3);
        BoundingBox.Bottom = Math.Min(num2, num4);
        BoundingBox.Width = Math.Abs(num - num3);
        BoundingBox.Height = Math.Abs(num2 - num4);
        StyledElementBase.StyleApplyFlags flags = Render(a);
        // The path is only built when rendering reports style flags; paint is applied either way.
        if (flags != 0)
        {
            a.MoveTo(num, num2);
            a.LineTo(num3, num4);
        }
        RenderPaint(a, flags);
        if (pending != null)
        {
            SetPending(pending);
        }
    }
}
