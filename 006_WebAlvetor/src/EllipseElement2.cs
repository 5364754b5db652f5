/*
 * Reads a circle's center and radius from attributes and writes it as a closed path. Load parses
 * three attributes into lengths; Write resolves them against the store size, sets Bounds as the
 * enclosing square, and adds four curves only when Render returns flags other than None.
 */
using System;

internal sealed class EllipseElement2 : StyledElementBase
{
	private CssLength centerX = new CssLength(0);
	private CssLength centerY = new CssLength(0);
	private CssLength radius = new CssLength(0);

	public EllipseElement2(ElementNode2 node) : base(node, new StyledElementBase.StyleData())
	{
		TagName = ManifestStrings.ResolveString(-41996857);
		Load();
	}

	public override void Load()
	{
		base.Load();
		if (Reader.HasAttributes)
		{
			ExportSettings2 settings = GetContext().GetSettings();
			string value = string.Empty;
			// Unrecognized attributes are skipped and missing ones keep the zero default;
			// MoveToElement then returns the reader to the element node.
			while (Reader.MoveToNextAttribute())
			{
				value = Reader.Value;
				string name = Reader.Name;
				if (name == ManifestStrings.ResolveString(-42245991))
				{
					centerX = CssLength.Parse(value, settings);
				}
				else if (name == ManifestStrings.ResolveString(-42245994))
				{
					centerY = CssLength.Parse(value, settings);
				}
				else if (name == ManifestStrings.ResolveString(-42044199))
				{
					radius = CssLength.Parse(value, settings);
				}
			}
			Reader.MoveToElement();
		}
	}

	public sealed override void Write(ContentWriter writer, ContextHolder context, ScopeStack scope)
	{
		ElementNode2.PendingState pending = scope == null ? null : AdvanceState(scope);
		writer.Concatenate();
		double x = centerX.ToPoints(context.Store.Width);
		double y = centerY.ToPoints(context.Store.Height);
		// The radius reference is the diagonal over √2: a 300 by 400 store gives 500/√2, about
		// 353.6.
		double r = radius.ToPoints(Math.Sqrt(context.Store.Width * context.Store.Width + context.Store.Height * context.Store.Height) / Math.Sqrt(2d));
		Bounds = new XRect2();
		Bounds.Left = x - r;
		Bounds.Bottom = y - r;
		Bounds.Width = 2d * r;
		Bounds.Height = 2d * r;
		StyledElementBase.StyleApplyFlags flags = Render(writer);
		if (flags != StyledElementBase.StyleApplyFlags.None)
		{
			writer.MoveTo(x + r, y);
			// Control offsets of 0.552·r approximate each quarter circle, tracing right, top,
			// left, bottom and back.
			writer.CurveTo(x + r, y + r * 0.552, x + r * 0.552, y + r, x, y + r);
			writer.CurveTo(x - r * 0.552, y + r, x - r, y + r * 0.552, x - r, y);
			writer.CurveTo(x - r, y - r * 0.552, x - r * 0.552, y - r, x, y - r);
			writer.CurveTo(x + r * 0.552, y - r, x + r, y - r * 0.552, x + r, y);
		}
		RenderPaint(writer, flags);
		if (pending != null)
		{
			SetPending(pending);
		}
	}
}
