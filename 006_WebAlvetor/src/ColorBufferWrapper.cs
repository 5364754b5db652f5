/*
 * Keeps a Color array that mirrors an ItemWeightSet's items. The constructors copy the items in,
 * and changes to the array reach Data only when SaveToData copies them back. Weights are read and
 * written on Data directly.
 */
using System.Diagnostics;
using WebAlvetor.ImageGlue8;

internal sealed class ColorBufferWrapper
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ItemWeightSet Data;

	private Color[] colors;

	internal ColorBufferWrapper(ItemWeightSet data)
	{
		Data = data;
		LoadFromData();
	}

	public ColorBufferWrapper()
		: this(1)
	{
	}

	public ColorBufferWrapper(int count)
	{
		Data = new ItemWeightSet(count);
		LoadFromData();
	}

	private void LoadFromData()
	{
		// If there are no items, colors stays null.
		if (Data.items == null)
		{
			return;
		}
		SetColors(new Color[Data.items.Length]);
		for (int i = 0; i < GetColors().Length; i++)
		{
			GetColors()[i]._color = Data.items[i];
		}
	}

	internal void SaveToData()
	{
		if (GetColors() == null)
		{
			Data.items = null;
			return;
		}
		// A length mismatch reallocates the item array before copying.
		if (Data.items == null || GetColors().Length != Data.items.Length)
		{
			Data.items = new ColorValue[GetColors().Length];
		}
		for (int i = 0; i < GetColors().Length; i++)
		{
			Data.items[i] = GetColors()[i]._color;
		}
	}

	public Color[] GetColors()
	{
		return colors;
	}

	public void SetColors(Color[] value)
	{
		colors = value;
	}

	public double[] GetWeights()
	{
		return Data.weights;
	}

	public void SetWeights(double[] value)
	{
		Data.weights = value;
	}
}
