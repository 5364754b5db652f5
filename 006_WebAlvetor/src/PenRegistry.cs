/*
 * A list of ColorStyle pens kept free of duplicate descriptions. Both add methods build a style
 * and return the index of an existing pen with the same Description, or append it and return its
 * new index. No pen is ever removed, so an index stays valid. GetPen returns null outside the
 * range.
 */
using System;
using System.Collections.Generic;

internal sealed class PenRegistry
{
	private List<ColorStyle> pens;

	private AnchorPoint defaultPen;

	public PenRegistry()
	{
		this.pens = new List<ColorStyle>();
		this.defaultPen = new AnchorPoint(1.0, 1000.0, new ColorRgba(0.8, 0.8, 0.8, 1.0));
	}

	public AnchorPoint GetDefaultPen()
	{
		// A new AnchorPoint is built from the stored default on each call.
		return new AnchorPoint(this.defaultPen);
	}

	public int AddPenByColor(ColorRgba a, int b, AnchorPoint e, bool g)
	{
		ColorStyle style = new ColorStyle(a, b, e, g);
		int num = this.IndexOfPen(style.Description);
		// Adding a pen whose description matches an earlier one returns the earlier index; the new
		// style is discarded.
		if (num == -1)
		{
			num = this.pens.Count;
			this.pens.Add(style);
		}
		return num;
	}

	public int AddPenByIndex(int a, int b, AnchorPoint e, bool g)
	{
		ColorStyle style = new ColorStyle(a, b, e, g);
		int num = this.IndexOfPen(style.Description);
		if (num == -1)
		{
			num = this.pens.Count;
			this.pens.Add(style);
		}
		return num;
	}

	public ColorStyle GetPen(int a)
	{
		if (a >= 0 && a < this.pens.Count)
		{
			return this.pens[a];
		}
		return null;
	}

	public int IndexOfPen(string a)
	{
		for (int i = 0; i < this.pens.Count; i++)
		{
			if (this.pens[i].Description == a)
			{
				return i;
			}
		}
		return -1;
	}

	public bool ContainsPen(string a)
	{
		foreach (ColorStyle style in this.pens)
		{
			if ((style.Description == a))
				return true;
		}
		return false;
	}

	public int GetCount()
	{
		return this.pens.Count;
	}
}
