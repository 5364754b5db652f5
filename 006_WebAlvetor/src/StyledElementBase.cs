internal abstract partial class StyledElementBase : ElementNode2
{
	public StyledElementBase(ElementNode2 parent, StyleData data) : base(parent, data)
	{
	}

	public StyledElementBase(XmlSceneLoader loader, StyleData data) : base(loader, data)
	{
	}

	/// <summary>
	/// Reads fill and stroke attributes from the element into the pending StyleData. Brush,
	/// opacity, width, miter and dash values change only when their attribute is present, while the
	/// fill rule, line cap and line join are always overwritten, possibly with null; visibility is
	/// then rechecked.
	/// </summary>
	public void ReadStyleAttributes()
	{
		StyleData data = (StyleData)Pending;
		StyleData.ReadFillAttributes(this, ref data.FillBrush, ref data.FillOpacity, ref data.BlendMode);
		StyleData.ReadStrokeAttributes(this, ref data.StrokeBrush, ref data.StrokeWidth, ref data.StrokeOpacity, ref data.ClipPath, ref data.MaskId, ref data.Opacity, ref data.DashArray, ref data.DashOffset);
		UpdateEnabled();
	}

	/// <summary>
	/// A disabled or invisible element is disabled and both opacities are set to 0; otherwise
	/// Enabled returns to DefaultEnabled. Because the test reads Enabled first, an element already
	/// disabled stays disabled on every later call.
	/// </summary>
	private void UpdateEnabled()
	{
		if (!Enabled || IsInvisible())
		{
			Enabled = false;
			StyleData data = (StyleData)Pending;
			data.FillOpacity = 0d;
			data.StrokeOpacity = 0d;
			return;
		}
		Enabled = DefaultEnabled;
	}

	private bool IsInvisible()
	{
		StyleData data = (StyleData)Pending;
		// A side counts as visible when its opacity is not 0 and its brush exists with either no
		// inner brush or an inner brush whose GetWidth is not 0. The unset opacity of -1 also
		// passes, so a fill with no opacity attribute keeps the element visible.
		if (data.StrokeOpacity != 0d)
		{
			ColorParser stroke = data.StrokeBrush;
			if (stroke != null && (!stroke.HasBrush() || stroke.GetBrush().GetWidth() != 0d))
				return false;
		}
		if (data.FillOpacity != 0d)
		{
			ColorParser fill = data.FillBrush;
			if (fill != null && (!fill.HasBrush() || fill.GetBrush().GetWidth() != 0d))
				return false;
		}
		return true;
	}

	public override void Load()
	{
		base.Load();
		ReadStyleAttributes();
	}

	protected override void OnAdvance(SessionState state, ElementNode2.PendingState previous)
	{
		StyleData data = (StyleData)Pending;
		StyleData inherited = (StyleData)previous;
		// Each property takes its value from the session state when it resolves there, falls back
		// to the inherited StyleData when it does not, and, for opacities, gets -1 when it
		// resolves to null.
		StyleData.ReadFillAttributesFrom(this, state, ref data.FillBrush, ref data.FillOpacity, ref data.BlendMode, inherited.FillBrush, inherited.FillOpacity, inherited.BlendMode, -1d);
		StyleData.ReadStrokeAttributesFrom(this, state, ref data.StrokeBrush, ref data.StrokeWidth, ref data.StrokeOpacity, ref data.ClipPath, ref data.MaskId, ref data.Opacity, ref data.DashArray, ref data.DashOffset, inherited.StrokeBrush, inherited.StrokeWidth, inherited.StrokeOpacity, inherited.ClipPath, inherited.MaskId, inherited.Opacity, inherited.DashArray, inherited.DashOffset, -1d);
		UpdateEnabled();
	}

	public override void SetPending(ElementNode2.PendingState state)
	{
		// Passing the current state again returns before the base call and before UpdateEnabled,
		// so nothing is recomputed.
		if (state == Pending)
			return;
		base.SetPending(state);
		UpdateEnabled();
	}

	public StyleApplyFlags Render(ContentWriter writer)
	{
		return Render(writer, StyleApplyFlags.Fill | StyleApplyFlags.Stroke, StyleApplyFlags.Fill | StyleApplyFlags.Stroke);
	}

	public StyleApplyFlags Render(ContentWriter writer, StyleApplyFlags flags, StyleApplyFlags mask)
	{
		// With no flags nothing is written, not even the local transform.
		if (flags == 0)
			return flags;
		if (LocalTransform != null)
			writer.AppendMatrix(LocalTransform);

		StyleData data = (StyleData)Pending;
		bool opacityApplied = false;

		// The mask only decides which colors are written; the line settings and opacities further
		// down test flags alone. With flags Fill|Stroke and mask Fill, no stroke color is set, yet
		// the stroke width, cap and dash are still written.
		ColorParser fill = (flags & mask & StyleApplyFlags.Fill) == 0 ? null : data.FillBrush;
		if (fill != null)
		{
			if (fill.HasPaint())
			{
				bool painted = false;
				// A paint that is not relative is always tried; a relative one needs a bounding
				// box wider and taller than 1e-06, otherwise Fill is cleared from the returned
				// flags.
				if (!fill.GetPaint().IsRelative() || BoundingBox.Width > 1e-06 && BoundingBox.Height > 1e-06)
				{
					fill.GetPaint().Initialize(GetProperties(), BoundingBox);
					ColorParser fallbackColor;
					double opacity;
					painted = writer.WritePaint(fill.GetPaint(), false, ref opacityApplied, out fallbackColor, out opacity);
					// When WritePaint gives a fallback color, that color and its opacity are used
					// instead and the side counts as painted whatever WritePaint returned.
					if (fallbackColor != null)
					{
						data.FillOpacity = opacity;
						writer.SetStrokeColor(fallbackColor.GetComponents());
						painted = true;
					}
				}
				if (!painted)
					flags &= ~StyleApplyFlags.Fill;
			}
			else if (fill.HasBrush())
			{
				// For a brush, GetLabel gives the color and GetWidth replaces the stored fill
				// opacity.
				ColorParser color = fill.GetBrush().GetLabel();
				data.FillOpacity = fill.GetBrush().GetWidth();
				writer.SetStrokeColor(color.GetComponents());
			}
			else
			{
				// A plain color writes its own components; the stored opacity is left as read.
				writer.SetStrokeColor(fill.GetComponents());
			}
		}

		// Stroke follows the same steps as fill, with true passed to WritePaint and the results
		// stored in the stroke fields.
		ColorParser stroke = (flags & mask & StyleApplyFlags.Stroke) == 0 ? null : data.StrokeBrush;
		if (stroke != null)
		{
			if (stroke.HasPaint())
			{
				bool painted = false;
				if (!stroke.GetPaint().IsRelative() || BoundingBox.Width > 1e-06 && BoundingBox.Height > 1e-06)
				{
					stroke.GetPaint().Initialize(GetProperties(), BoundingBox);
					ColorParser fallbackColor;
					double opacity;
					painted = writer.WritePaint(stroke.GetPaint(), true, ref opacityApplied, out fallbackColor, out opacity);
					if (fallbackColor != null)
					{
						data.StrokeOpacity = opacity;
						writer.SetFillColor(fallbackColor.GetComponents());
						painted = true;
					}
				}
				if (!painted)
					flags &= ~StyleApplyFlags.Stroke;
			}
			else if (stroke.HasBrush())
			{
				ColorParser color = stroke.GetBrush().GetLabel();
				data.StrokeOpacity = stroke.GetBrush().GetWidth();
				writer.SetFillColor(color.GetComponents());
			}
			else
			{
				writer.SetFillColor(stroke.GetComponents());
			}
		}

		if ((flags & StyleApplyFlags.Stroke) != 0)
		{
			if (data.StrokeWidth != null)
			{
				// Only a width above zero is written, so lengths of 0 or less write nothing.
				double width = data.StrokeWidth.ToPoints();
				if (width > 0d)
					writer.SetLineWidth(width);
			}
			if (data.ClipPath != null)
				writer.SetLineCap(data.ClipPath);
			if (data.MaskId != null)
				writer.SetLineJoin(data.MaskId);
			// Opacity holds the value read as miterLimit; parsed values below 1 are stored as -1,
			// so only limits of 1 or more reach the writer.
			if (data.Opacity > 0d)
				writer.SetMiterLimit(data.Opacity);
			if (data.DashArray != null)
			{
				// A missing dash offset becomes 0, and that value stays in the StyleData for later
				// renders.
				if (data.DashOffset == null)
					data.DashOffset = new CssLength(0);
				writer.SetDashPattern(data.DashArray, data.DashOffset);
			}
		}
		// Opacities of -1 mean unset and are skipped; 0 and above are written.
		if ((flags & StyleApplyFlags.Fill) != 0 && data.FillOpacity >= 0d)
			writer.UseLineWidth(data.FillOpacity);
		if ((flags & StyleApplyFlags.Stroke) != 0 && data.StrokeOpacity >= 0d)
			writer.UseFontSize(data.StrokeOpacity);
		// The returned flags have any side removed whose paint could not be written.
		return flags;
	}

	public void RenderPaint(ContentWriter writer, StyleApplyFlags flags)
	{
		StyleData data = (StyleData)Pending;
		// Stroke counts only when requested, a stroke brush exists and the width is either unset
		// or above zero; a width of 0 suppresses stroking.
		bool stroke = (flags & StyleApplyFlags.Stroke) != 0 && data.StrokeBrush != null && (data.StrokeWidth == null || data.StrokeWidth.ToPoints() > 0d);
		if ((flags & StyleApplyFlags.Fill) != 0 && data.FillBrush != null)
		{
			// BlendMode holds the value read as the fill rule, compared with one resolved string
			// to choose between two sets of path operators.
			if (data.BlendMode == ManifestStrings.ResolveString(-42217555))
			{
				if (stroke)
					writer.ClipAndFill();
				else
					writer.EndPath();
			}
			else if (stroke)
			{
				writer.Clip();
			}
			else
			{
				writer.FillAndStroke();
			}
		}
		else if (stroke)
		{
			writer.Stroke();
		}
		else
		{
			writer.Fill();
		}
		writer.ResetMatrix();
	}

	/// <summary>
	/// Pending style values for one element; Opacity, FillOpacity and StrokeOpacity start at -1,
	/// which the rendering code reads as unset.
	/// </summary>
	public class StyleData : ElementNode2.PendingState
	{
		public ColorParser FillBrush;
		public ColorParser StrokeBrush;
		public CssLength StrokeWidth;
		public string BlendMode;
		public string ClipPath;
		public string MaskId;
		public double Opacity;
		public CssLength[] DashArray;
		public CssLength DashOffset;
		public double FillOpacity;
		public double StrokeOpacity;

		public StyleData()
		{
			Opacity = -1d;
			FillOpacity = -1d;
			StrokeOpacity = -1d;
		}

		public override ElementNode2.PendingState CreateEmpty()
		{
			return new StyleData();
		}

		public static void ReadFillAttributes(ElementNode2 element, ref ColorParser fill, ref double opacity, ref string rule)
		{
			string value = element.ResolveAttribute(ManifestStrings.ResolveString(-42218598), ColorSpace3.Fill);
			// An absent value or the one resolved keyword leaves the current fill untouched rather
			// than clearing it.
			if (value != null && value != ManifestStrings.ResolveString(-42044248))
				fill = new ColorParser(element, null, value, ManifestStrings.ResolveString(-42218598));
			string opacityText = element.ResolveAttribute(ManifestStrings.ResolveString(-42218607), ColorSpace3.FillOpacity);
			if (opacityText != null)
				opacity = ValueParser.ParsePercent(opacityText);
			// The fill rule is overwritten even when the attribute is absent.
			rule = element.ResolveAttribute(ManifestStrings.ResolveString(-42218524), ColorSpace3.FillRule);
		}

		public static void ReadFillAttributesFrom(ElementNode2 element, SessionState state, ref ColorParser fill, ref double opacity, ref string rule, ColorParser inheritedFill, double inheritedOpacity, string inheritedRule, double defaultOpacity)
		{
			string value;
			// Here a resolved null or the keyword clears the fill, unlike ReadFillAttributes,
			// which keeps it.
			if (!state.TryResolve(ManifestStrings.ResolveString(-42218598), ColorSpace3.Fill, out value))
				fill = inheritedFill;
			else
				fill = value == null || value == ManifestStrings.ResolveString(-42044248) ? null : new ColorParser(element, state, value, ManifestStrings.ResolveString(-42218598));

			// A resolved null gives defaultOpacity; OnAdvance passes -1.
			string opacityText;
			if (!state.TryResolve(ManifestStrings.ResolveString(-42218607), ColorSpace3.FillOpacity, out opacityText))
				opacity = inheritedOpacity;
			else
				opacity = opacityText == null ? defaultOpacity : ValueParser.ParsePercent(opacityText);

			string ruleText;
			if (!state.TryResolve(ManifestStrings.ResolveString(-42218524), ColorSpace3.FillRule, out ruleText))
			{
				rule = inheritedRule;
				return;
			}
			rule = ruleText;
		}

		public static void ReadStrokeAttributes(ElementNode2 element, ref ColorParser stroke, ref CssLength width, ref double opacity, ref string lineCap, ref string lineJoin, ref double miterLimit, ref CssLength[] dashArray, ref CssLength dashOffset)
		{
			ExportSettings2 settings = element.GetContext().GetSettings();
			string value = element.ResolveAttribute(ManifestStrings.ResolveString(-42219477), ColorSpace3.Stroke);
			if (value != null && value != ManifestStrings.ResolveString(-42044248))
				stroke = new ColorParser(element, null, value, ManifestStrings.ResolveString(-42219477));

			string widthText = element.ResolveAttribute(ManifestStrings.ResolveString(-42219329), ColorSpace3.StrokeWidth);
			if (widthText != null)
				width = CssLength.Parse(widthText, settings);

			string opacityText = element.ResolveAttribute(ManifestStrings.ResolveString(-42219350), ColorSpace3.StrokeOpacity);
			if (opacityText != null)
				opacity = ValueParser.ParsePercent(opacityText);

			lineCap = element.ResolveAttribute(ManifestStrings.ResolveString(-42219399), ColorSpace3.StrokeLineCap);
			lineJoin = element.ResolveAttribute(ManifestStrings.ResolveString(-42219497), ColorSpace3.StrokeLineJoin);

			string miterText = element.ResolveAttribute(ManifestStrings.ResolveString(-42219454), ColorSpace3.StrokeMiterLimit);
			if (miterText != null)
			{
				miterLimit = ValueParser.ParseNumber(miterText);
				// Example: 0.5 becomes -1 while 4 stays 4.
				if (miterLimit < 1d)
					miterLimit = -1d;
			}

			string dashText = element.ResolveAttribute(ManifestStrings.ResolveString(-42219484), ColorSpace3.StrokeDashArray);
			// The resolved keyword leaves the dash array unchanged.
			if (dashText != null && dashText != ManifestStrings.ResolveString(-42044248))
				dashArray = ValueParser.ParseMeasurements(dashText, settings);

			string offsetText = element.ResolveAttribute(ManifestStrings.ResolveString(-42219505), ColorSpace3.StrokeDashOffset);
			if (offsetText != null)
				dashOffset = CssLength.Parse(offsetText, settings);
		}

		public static void ReadStrokeAttributesFrom(ElementNode2 element, SessionState state, ref ColorParser stroke, ref CssLength width, ref double opacity, ref string lineCap, ref string lineJoin, ref double miterLimit, ref CssLength[] dashArray, ref CssLength dashOffset, ColorParser inheritedStroke, CssLength inheritedWidth, double inheritedOpacity, string inheritedLineCap, string inheritedLineJoin, double inheritedMiterLimit, CssLength[] inheritedDashArray, CssLength inheritedDashOffset, double defaultOpacity)
		{
			ExportSettings2 settings = element.GetContext().GetSettings();

			// Each property below follows three cases: unresolved takes the inherited value,
			// resolved null takes a default (null, -1 or defaultOpacity), and any other value is
			// parsed.
			string value;
			if (!state.TryResolve(ManifestStrings.ResolveString(-42219477), ColorSpace3.Stroke, out value))
				stroke = inheritedStroke;
			else
				stroke = value == null || value == ManifestStrings.ResolveString(-42044248) ? null : new ColorParser(element, state, value, ManifestStrings.ResolveString(-42219477));

			string widthText;
			if (!state.TryResolve(ManifestStrings.ResolveString(-42219329), ColorSpace3.StrokeWidth, out widthText))
				width = inheritedWidth;
			else
				width = widthText == null ? null : CssLength.Parse(widthText, settings);

			string opacityText;
			if (!state.TryResolve(ManifestStrings.ResolveString(-42219350), ColorSpace3.StrokeOpacity, out opacityText))
				opacity = inheritedOpacity;
			else
				opacity = opacityText == null ? defaultOpacity : ValueParser.ParsePercent(opacityText);

			string capText;
			if (!state.TryResolve(ManifestStrings.ResolveString(-42219399), ColorSpace3.StrokeLineCap, out capText))
				lineCap = inheritedLineCap;
			else
				lineCap = capText;

			string joinText;
			if (!state.TryResolve(ManifestStrings.ResolveString(-42219497), ColorSpace3.StrokeLineJoin, out joinText))
				lineJoin = inheritedLineJoin;
			else
				lineJoin = joinText;

			string miterText;
			if (!state.TryResolve(ManifestStrings.ResolveString(-42219454), ColorSpace3.StrokeMiterLimit, out miterText))
			{
				miterLimit = inheritedMiterLimit;
			}
			else if (miterText == null)
			{
				// A resolved null miter limit becomes -1, the same unset value as a limit below 1.
				miterLimit = -1d;
			}
			else
			{
				miterLimit = ValueParser.ParseNumber(miterText);
				if (miterLimit < 1d)
					miterLimit = -1d;
			}

			string dashText;
			if (!state.TryResolve(ManifestStrings.ResolveString(-42219484), ColorSpace3.StrokeDashArray, out dashText))
				dashArray = inheritedDashArray;
			else
				dashArray = dashText == null || dashText == ManifestStrings.ResolveString(-42044248) ? null : ValueParser.ParseMeasurements(dashText, settings);

			string offsetText;
			if (!state.TryResolve(ManifestStrings.ResolveString(-42219505), ColorSpace3.StrokeDashOffset, out offsetText))
			{
				dashOffset = inheritedDashOffset;
				return;
			}
			dashOffset = offsetText == null ? null : CssLength.Parse(offsetText, settings);
		}
	}
}
