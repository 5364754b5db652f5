using System;
using System.Collections.Generic;

#nullable enable

sealed partial class GradientElement3 : ContainerElement13
{
	double startX;

	double startY;

	double endX;

	double endY;

	/// <summary>
	/// Load overwrites all five lengths. These initial values matter only if it is not called.
	/// </summary>
	CssLength? startXLength = (CssLength)0;

	CssLength? startYLength = (CssLength)0;

	CssLength? endXLength = (CssLength)0;

	CssLength? endYLength = (CssLength)0;

	CssLength? scaleLength = (CssLength)1;

	double scale = 1;

	public GradientElement3(string id, ElementNode2 element) : base(element, new LayoutData())
	{
		referenceId = id;
		Load();
	}

	public double GetStartX()
	{
		return startX;
	}

	public double GetStartY()
	{
		return startY;
	}

	public double GetEndX()
	{
		return endX;
	}

	public double GetEndY()
	{
		return endY;
	}

	public double GetScale()
	{
		return scale;
	}

	protected override ContainerElement13? ResolveReference()
	{
		// aiax ensures values are inherited from the referenced gradient only once. This method
		// always returns null.
		if (active)
			return null;
		GradientElement3? referenced = base.ResolveReference() as GradientElement3;
		if (referenced is not null)
		{
			// Only lengths still null are inherited. If the reference lacks one, end x defaults to
			// 1 and the rest to 0.
			if (startXLength is null)
				startXLength = referenced.startXLength ?? new CssLength(0);
			if (startYLength is null)
				startYLength = referenced.startYLength ?? new CssLength(0);
			if (endXLength is null)
				endXLength = referenced.endXLength ?? new CssLength(1);
			if (endYLength is null)
				endYLength = referenced.endYLength ?? new CssLength(0);
			if (scaleLength is null)
				scaleLength = referenced.scaleLength ?? new CssLength(0);
		}
		active = true;
		return null;
	}

	public override void Load()
	{
		ExportSettings2 settings = GetContext().GetSettings();
		string? value = Reader.GetAttribute(ManifestStrings.ResolveString(-42245991));
		if (value is not null)
			startXLength = CssLength.Parse(value, settings);
		else
			startXLength = new CssLength(ManifestStrings.ResolveString(-42218489), settings);
		value = Reader.GetAttribute(ManifestStrings.ResolveString(-42245994));
		if (value is not null)
			startYLength = CssLength.Parse(value, settings);
		else
			startYLength = new CssLength(ManifestStrings.ResolveString(-42218489), settings);
		value = Reader.GetAttribute(ManifestStrings.ResolveString(-42218467));
		if (value is not null)
			endXLength = CssLength.Parse(value, settings);
		else
			endXLength = startXLength;
		value = Reader.GetAttribute(ManifestStrings.ResolveString(-42218390));
		if (value is not null)
			endYLength = CssLength.Parse(value, settings);
		else
			endYLength = startYLength;
		value = Reader.GetAttribute(ManifestStrings.ResolveString(-42044199));
		if (value is not null)
			scaleLength = CssLength.Parse(value, settings);
		else
			scaleLength = new CssLength(ManifestStrings.ResolveString(-42218489), settings);
		// The base Load runs after these attributes are read.
		base.Load();
	}

	public override List<ScaledBox> GetNormalizedBoxes()
	{
		ScaledBox current;
		List<ScaledBox> result = new List<ScaledBox>();
		// With no stops the result is empty. A single stop is returned unchanged.
		if (Boxes.Count is 1)
			result.Add(Boxes[0]);
		if (Boxes.Count <= 1)
			return result;
		double offset;
		double spread = 1;
		bool addPending;
		double clamped;
		if (IsRelative())
		{
			scale = scaleLength!.ToPoints(1);
			startX = startXLength!.ToPoints(1);
			startY = startYLength!.ToPoints(1);
			endX = endXLength!.ToPoints(1);
			endY = endYLength!.ToPoints(1);
			// In relative units, lengths are measured against 1.
			spread = 2 / scale;
		}
		else
		{
			// In absolute units, scale is measured against the diagonal divided by sqrt(2). A 300
			// by 400 box gives 500 / sqrt(2), about 353.6.
			scale = scaleLength!.ToPoints(Math.Sqrt(Context.GetViewport().Width * Context.GetViewport().Width + Context.GetViewport().Height * Context.GetViewport().Height) / Math.Sqrt(2));
			startX = startXLength!.ToPoints(Context.GetViewport().Width);
			startY = startYLength!.ToPoints(Context.GetViewport().Height);
			endX = endXLength!.ToPoints(Context.GetViewport().Width);
			endY = endYLength!.ToPoints(Context.GetViewport().Height);
			XRect2 rect = Context.GetViewport();
			double leftMax = Math.Max(Distance(startX, startY, rect.Left, rect.Bottom), Distance(startX, startY, rect.Left, rect.Top));
			double rightMax = Math.Max(Distance(startX, startY, rect.Right, rect.Bottom), Distance(startX, startY, rect.Right, rect.Top));
			// Spread is the distance from the start to the farthest corner, divided by scale.
			spread = Math.Max(leftMax, rightMax) / scale;
		}
		// When the farthest corner lies beyond the radius, the radius grows by spread and offsets
		// shrink by the same factor, so the colors keep their positions. With a spread of 2, a
		// stop at 0.5 moves to 0.25.
		if (spread > 1)
			scale *= spread;
		else
			spread = 1;
		current = Boxes[0];
		// The first stop is always placed at offset 0.
		if (current.GetScale() != 0)
			current = current.WithScale(0);
		addPending = true;
		for (int i = 0; i < Boxes.Count; i++)
		{
			clamped = Math.Min(1, Boxes[i].GetScale());
			offset = clamped / spread;
			// A stop that does not advance by more than 0.001 replaces the current stop at the
			// current offset. It is added only once a later stop advances.
			if (offset < current.GetScale() + 0.001)
			{
				current = Boxes[i].GetScale() == current.GetScale() ? Boxes[i] : Boxes[i].WithScale(current.GetScale());
				addPending = true;
				continue;
			}
			if (addPending)
				result.Add(current);
			// Offsets above 0.999 snap to 1, and the loop ends once 1 is reached.
			if (offset > 0.999)
				offset = 1;
			current = Boxes[i].GetScale() == offset ? Boxes[i] : Boxes[i].WithScale(offset);
			result.Add(current);
			addPending = false;
			if (offset >= 1)
				break;
			if (clamped >= 1)
			{
				if (i + 1 >= Boxes.Count)
					break;
				current = Boxes[Boxes.Count - 1];
				if (current.GetScale() == offset)
					break;
				current = current.WithScale(offset);
				break;
			}
		}
		// When the last stop ends below 1, a copy at 1 is added so the stops cover 0 to 1.
		if (current.GetScale() < 1)
		{
			if (addPending)
				result.Add(current);
			result.Add(current.WithScale(1));
		}
		return result;
	}
}
