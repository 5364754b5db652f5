/// <summary>
/// Reads attributes from acrv into x and y offsets, a bounding rectangle, a style map and an
/// optional frame colour and value, then draws its children inside a nested page state. Both
/// constructors run ReadAttributes, which resolves those values against the page setup and hands an
/// area to acrw. Apply later resolves the offsets against the bounds and may stroke a frame. Before
/// the first child that is drawn, it writes setup operations once. In both phases an attribute map
/// is pushed before the work and popped after it.
/// </summary>
internal sealed class ImageElement3 : CompositeNode
{
	private XmlAttributeMap attributeMap;

	private Measurement offsetX;

	private Measurement offsetY;

	private Rectangle2 bounds;

	private ColorParser frameColor;

	private StyleMap styleMap = new StyleMap();

	/// <summary>
	/// A negative value means no value attribute was read; Apply only writes it when it is zero or
	/// more.
	/// </summary>
	private double frameValue = -1.0;

	public ImageElement3(ElementBase2 owner) : base(owner, new CompositeNode.CompositeState())
	{
		ReadAttributes();
	}

	public ImageElement3(DocumentContext2 context) : base(context, new CompositeNode.CompositeState())
	{
		ReadAttributes();
	}

	public Measurement GetOffsetX()
	{
		return offsetX;
	}

	public Measurement GetOffsetY()
	{
		return offsetY;
	}

	public Rectangle2 GetBounds()
	{
		return bounds;
	}

	/// <summary>
	/// Every path leaves bounds non-null. With exactly four parsed values, entries 0 and 2 are
	/// resolved against width and entries 1 and 3 against height. Any other count, or no attribute
	/// at all, falls back to 0, 0 and the resolved offsets or the full page size. Example: a 612 by
	/// 792 page with no x, y or bounds attribute gives 0, 0, 612, 792.
	/// </summary>
	private void ParseAttributes(double width, double height)
	{
		RenderSettings settings = GetContext().wae();
		string style = acrv.GetAttribute(StringTable.adwg(1990286816));
		if (style != null)
		{
			styleMap.lpe(style);
		}
		string xText = acrv.GetAttribute(StringTable.adwg(1990520115));
		if (xText != null)
		{
			offsetX = Measurement.Parse(xText, settings);
		}
		string yText = acrv.GetAttribute(StringTable.adwg(1990520135));
		if (yText != null)
		{
			offsetY = Measurement.Parse(yText, settings);
		}
		bool hasBounds = false;
		string boundsText = acrv.GetAttribute(StringTable.adwg(1990286842));
		if (boundsText != null)
		{
			Measurement[] values = PointParser.ParseRecords(boundsText, settings);
			bounds = new Rectangle2();
			if (values.Length == 4)
			{
				bounds.__n8c8d4b069fad1034a95bc1d2(values[0].ToPoints(width), values[1].ToPoints(height), values[2].ToPoints(width), values[3].ToPoints(height));
				hasBounds = true;
			}
		}
		if (!hasBounds)
		{
			bounds = new Rectangle2();
			bounds.__n8c8d4b069fad1034a95bc1d2(0.0, 0.0, xText != null ? offsetX.ToPoints(width) : width, yText != null ? offsetY.ToPoints(height) : height);
		}
		string colorText = acrv.GetAttribute(StringTable.adwg(1990286344));
		if (colorText != null)
		{
			frameColor = new ColorParser(this, null, colorText, StringTable.adwg(1990286344));
		}
		string valueText = acrv.GetAttribute(StringTable.adwg(1990286372));
		if (valueText != null)
		{
			frameValue = PointParser.ParsePercent(valueText);
		}
	}

	/// <summary>
	/// The page setup's amzo and amzp act as width and height, the fallback for every offset. The
	/// jvv call at the start and the jvx call at the end bracket the parse on acrw.waj().
	/// </summary>
	public override void ReadAttributes()
	{
		attributeMap = acrw.waj().jvv(acrv);
		double width = acrw.wae().GetPageSetup().amzo;
		double height = acrw.wae().GetPageSetup().amzp;
		ParseAttributes(width, height);
		// The parsed bounds, copied through its string form, become the area only when acrw.waf()
		// is still null, acrw.wae() reports IsDirty and neither offset was given.
		if (acrw.waf() == null && acrw.wae().IsDirty() && offsetX == null && offsetY == null && GetBounds() != null)
		{
			acrw.wag(new Rectangle2(GetBounds().ToString()));
		}
		// If no area is set yet, each given offset is resolved against the bounds' amzo or amzp. A
		// missing offset uses the page width or height directly.
		if (acrw.waf() == null)
		{
			acrw.wae().GetPageSetup();
			Rectangle2 area = new Rectangle2();
			area.amzo = GetOffsetX() == null ? width : GetOffsetX().ToPoints(GetBounds() != null ? GetBounds().amzo : width);
			area.amzp = GetOffsetY() == null ? height : GetOffsetY().ToPoints(GetBounds() != null ? GetBounds().amzp : height);
			acrw.wag(area);
		}
		acrw.wal(StringTable.adwg(1990286392), this, children);
		acrw.waj().jvx();
	}

	/// <summary>
	/// attributeMap is registered on the context only for the length of the base walk, and the
	/// context is reset only when something was registered.
	/// </summary>
	protected override void __n1748bf201d0502ae761add1d(ParseContext2 context, ElementBase2.Cursor cursor)
	{
		if (attributeMap != null)
		{
			context.Register(attributeMap);
		}
		__n1748bf201d0502ae761add1d(context, cursor, false);
		if (attributeMap != null)
		{
			context.Reset();
		}
	}

	public override void SetTarget(ElementBase2.Cursor cursor)
	{
		RestoreState(cursor, false);
	}

	/// <summary>
	/// With args present, the order is: push attributeMap, save a cursor, draw, restore the cursor,
	/// pop the map. With args null, neither the push nor the cursor save happens.
	/// </summary>
	public sealed override void Apply(ContentStreamWriter writer, PageState page, DrawArgs args)
	{
		if (args != null && attributeMap != null)
		{
			args.jvw(attributeMap);
		}
		ElementBase2.Cursor saved = args == null ? null : Advance(args);
		// Missing offsets are filled from the page state and stored in the fields, so later calls
		// keep the first page's values.
		if (offsetX == null)
		{
			offsetX = new Measurement(page.State.amzo);
		}
		if (offsetY == null)
		{
			offsetY = new Measurement(page.State.amzp);
		}
		PageState inner = new PageState();
		// Offsets are resolved against the bounds size when bounds exist, otherwise against the
		// outer page state.
		inner.State.amzo = offsetX.ToPoints(bounds != null ? bounds.amzo : page.State.amzo);
		inner.State.amzp = offsetY.ToPoints(bounds != null ? bounds.amzp : page.State.amzp);
		if (frameColor != null)
		{
			writer.ClosePath();
			writer.SetStrokeColor(frameColor.GetComponents());
			if (frameValue >= 0.0)
			{
				writer.AppendYDestination(frameValue);
			}
			writer.PartialCurveTo(0.0, 0.0, inner.State.amzo, inner.State.amzp);
			writer.SaveState();
			writer.CloseAndStroke();
		}
		bool started = false;
		for (int index = 0; index < children.Count; index++)
		{
			ElementBase2 child = children[index];
			// A ButtonEventController child is drawn only when its active flag is set or
			// acrw.wae() reports fixed layout; any other child is always drawn.
			if (!(child is ButtonEventController) || child.GetActiveFlag() || acrw.wae().GetFixedLayout())
			{
				// PartialCurveTo, BeginText, the style transform and, for a root element only, a
				// miter limit of 4 are written once before the first drawn child. They are not
				// written at all if no child qualifies.
				if (!started)
				{
					started = true;
					writer.PartialCurveTo(0.0, 0.0, inner.State.amzo, inner.State.amzp);
					writer.BeginText();
					if (bounds != null)
					{
						Matrix2 matrix = styleMap.lpf(inner.State, bounds);
						writer.Transform(matrix);
					}
					if (Parent == null)
					{
						writer.SetMiterLimit(4.0);
					}
				}
				child.Apply(writer, inner, args);
			}
		}
		if (saved != null)
		{
			SetTarget(saved);
		}
		if (args != null && attributeMap != null)
		{
			args.jvx();
		}
	}
}
