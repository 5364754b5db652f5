/*
 * Reads position, size and corner radii from an element's attributes and draws a rectangle,
 * rounding its corners with cubic curves when radii apply. Load runs from the constructor, so the
 * lengths are set before Write converts them to points against the context store's width and
 * height.
 */
using WebAlvetor.ImageGlue.Internal;

internal sealed class RoundedRectangle : StyledElementBase {

	public RoundedRectangle(ElementNode2 parent) : base(parent, new StyledElementBase.StyleData()) {
		TagName = ManifestStrings.ResolveString(-42298132);
		Load();
	}
	/// <summary>
	/// Unknown attributes are ignored; MoveToElement returns the reader from the attributes to the
	/// element so that later reading continues from there.
	/// </summary>
	public override void Load() {
		base.Load();
		if (Reader.HasAttributes) {
			ExportSettings2 settings = GetContext().GetSettings();
			string value = string.Empty;
			while (Reader.MoveToNextAttribute()) {
				value = Reader.Value;
				switch (Reader.Name) {
					case "left":
						leftLength = CssLength.Parse(value, settings);
						break;
					case "bottom":
						bottomLength = CssLength.Parse(value, settings);
						break;
					case "width":
						widthLength = CssLength.Parse(value, settings);
						break;
					case "height":
						heightLength = CssLength.Parse(value, settings);
						break;
					case "rx":
						radiusX = CssLength.Parse(value, settings);
						break;
					case "ry":
						radiusY = CssLength.Parse(value, settings);
						break;
					default:
						break;
				}
			}
			Reader.MoveToElement();
		}
	}

	public sealed override void Write(ContentWriter writer, ContextHolder context, ScopeStack scope) {

		// With a null scope, no pending state is taken or restored.
		ElementNode2.PendingState state = scope == null ? null : AdvanceState(scope);
		writer.Concatenate();

		Bounds = new XRect2();
		// Horizontal values resolve against the store's width and vertical ones against its
		// height.
		Bounds.Left = leftLength.ToPoints(context.Store.Width);
		Bounds.Bottom = bottomLength.ToPoints(context.Store.Height);
		Bounds.Width = widthLength.ToPoints(context.Store.Width);
		Bounds.Height = heightLength.ToPoints(context.Store.Height);

		// Render's flags decide whether any outline is emitted; RenderPaint still receives the
		// flags when they are 0.
		var flags = Render(writer);
		if (flags != 0) {
			double x = Bounds.Left;
			double y = Bounds.Bottom;
			double width, height, rx, ry;
			width = Bounds.Width;
			height = Bounds.Height;
			rx = 0.0;
			ry = 0.0;
			// Absent radii stay null; if only one is given, both radii use it, measured against
			// its own axis.
			if (radiusX is not null || radiusY is not null) {
				if (radiusX is null) {
					rx = ry = radiusY.ToPoints(context.Store.Height);
				} else if (radiusY is null) {
					rx = ry = radiusX.ToPoints(context.Store.Width);
				} else {
					rx = radiusX.ToPoints(context.Store.Width);
					ry = radiusY.ToPoints(context.Store.Height);
				}
				// Radii are capped at half the side, so a width of 100 with rx 80 gives rx 50.
				if (rx * 2.0 > width) {
					rx = width / 2.0;
				}
				if (ry * 2.0 > height) {
					ry = height / 2.0;
				}
			}

			// When RuntimeSettings.IsValid accepts both radii, a plain rectangle is appended;
			// otherwise the outline is built corner by corner.
			if (RuntimeSettings.IsValid(rx) && RuntimeSettings.IsValid(ry)) {
				writer.AppendRectangle(x, y, width, height);
			} else {
				// Starts on the right edge and goes round through the bottom, left and top edges.
				// Each corner's control points sit 0.552 of the radius from the arc ends along the
				// edges, approximating a quarter ellipse.
				writer.MoveTo(x + width, y + ry);
				writer.CurveTo(x + width, y + ry * (1.0 - 0.552), x + width - rx * (1.0 - 0.552), y, x + width - rx, y); writer.LineTo(x + rx, y);
				writer.CurveTo(x + rx * (1.0 - 0.552), y, x, y + ry * (1.0 - 0.552), x, y + ry); writer.LineTo(x, y + height - ry);
				writer.CurveTo(x, y + height - ry * (1.0 - 0.552), x + rx * (1.0 - 0.552), y + height, x + rx, y + height); writer.LineTo(x + width - rx, y + height);
				writer.CurveTo(x + width - rx * (1.0 - 0.552), y + height, x + width, y + height - ry * (1.0 - 0.552), x + width, y + height - ry); writer.LineTo(x + width, y + ry);
			}

		}

		RenderPaint(writer, flags);

		if (state != null) {
			SetPending(state);
		}
	}
	CssLength leftLength = new CssLength(0), bottomLength = new CssLength(0), widthLength = new CssLength(0), heightLength = new CssLength(0);
	/// <summary>
	/// Null until the matching attribute is read, unlike the other lengths, which default to 0.
	/// </summary>
	CssLength radiusX, radiusY;
}
