/*
 * Presents an ItemWeightSet's raw colour values as an array of Color wrappers. The constructors
 * build the array from Source.items, callers edit it, and StoreColors writes it back. The weights
 * are read and written directly on Source.
 */
using System.Diagnostics;
using Color = WebAlvetor.ImageGlue9.Color;

internal sealed class ColorArrayAdapter
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ItemWeightSet Source;
	private Color[] colors;

	internal ColorArrayAdapter(ItemWeightSet source)
	{
		Source = source;
		LoadColors();
	}

	public ColorArrayAdapter() : this(1)
	{
	}

	public ColorArrayAdapter(int count)
	{
		Source = new ItemWeightSet(count);
		LoadColors();
	}

	private void LoadColors()
	{
		if (Source.items == null) {
			return;
		}
		SetColors(new Color[Source.items.Length]);
		for (int i = 0; i < GetColors().Length; i++) {
			GetColors()[i]._color = Source.items[i];
		}
	}

	internal void StoreColors()
	{
		if (GetColors() == null) {
			Source.items = null;
			return;
		}
		// The items array is reallocated only when it is missing or has a different length;
		// otherwise it is overwritten in place.
		if (Source.items == null || GetColors().Length != Source.items.Length) {
			Source.items = new ColorValue[GetColors().Length];
		}
		for (int i = 0; i < GetColors().Length; i++) {
			Source.items[i] = GetColors()[i]._color;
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

	public double[] GetRanges()
	{
		return Source.weights;
	}

	public void SetRanges(double[] value)
	{
		Source.weights = value;
	}
}
