using System.Diagnostics;

internal sealed class ColorPaletteWrapper
{
	[global::System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal dme Palette;
	private WebAlvetor.ImageGlue8.Color[] colors;

	internal ColorPaletteWrapper(dme palette)
	{
		Palette = palette;
		// Copies the palette entries into wrapper colours; if the palette has none, colors stays
		// null.
		LoadColors();
	}

	public ColorPaletteWrapper() : this(1)
	{
	}

	public ColorPaletteWrapper(int count)
	{
		Palette = new dme(count);
		LoadColors();
	}

	private void LoadColors()
	{
		if (Palette.aksp == null)
		{
			return;
		}

		SetColors(new WebAlvetor.ImageGlue8.Color[Palette.aksp.Length]);
		for (var i = 0; i < GetColors().Length; i++)
		{
			GetColors()[i]._color = Palette.aksp[i];
		}
	}

	internal void SaveColors()
	{ // save
		// A null colour array clears the palette, the inverse of LoadColors.
		if (GetColors() == null)
		{
			Palette.aksp = null;
		}
		else
		{
			// Reallocates only on a size change, otherwise overwrites in place.
			if (Palette.aksp == null || GetColors().Length != Palette.aksp.Length)
			{
				Palette.aksp = new Color2[GetColors().Length];
			}

			for (var i = 0; i < GetColors().Length; i++)
			{
				Palette.aksp[i] = GetColors()[i]._color;
			}
		}
	}

	public WebAlvetor.ImageGlue8.Color[] GetColors()
	{
		return colors;
	}

	public void SetColors(WebAlvetor.ImageGlue8.Color[] value)
	{
		colors = value;
	}

	public double[] GetValues()
	{
		// Returns the palette's own array, so changes to it affect the palette directly.
		return Palette.aksq;
	}

	public void SetValues(double[] values)
	{
		Palette.aksq = values;
	}
}
