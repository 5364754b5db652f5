/// <summary>
/// Keeps a Color array in step with the ColorValue3 array held by a PairedArrays source.
/// Construction copies each source value into the _color of a new array entry and leaves the array
/// null when the source has none. SyncToSource copies the values back, and weights are read and
/// written directly on the source.
/// </summary>
internal sealed class ColorPalette2
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal PairedArrays Source;

	private WebAlvetor.ImageGlue8.Color[] colors;

	internal ColorPalette2(PairedArrays source)
	{
		Source = source;
		SyncFromSource();
	}

	public ColorPalette2()
		: this(1)
	{
	}

	public ColorPalette2(int count)
	{
		Source = new PairedArrays(count);
		SyncFromSource();
	}

	private void SyncFromSource()
	{
		if (Source.abfl != null)
		{
			SetColors(new WebAlvetor.ImageGlue8.Color[Source.abfl.Length]);
			for (int i = 0; i < Colors().Length; i++)
			{
				Colors()[i]._color = Source.abfl[i];
			}
		}
	}

	internal void SyncToSource()
	{
		if (Colors() == null)
		{
			Source.abfl = null;
			return;
		}
		// The source array is reallocated only when it is missing or its length differs; a null
		// Colors() nulls it instead.
		if (Source.abfl == null || Colors().Length != Source.abfl.Length)
		{
			Source.abfl = new ColorValue3[Colors().Length];
		}
		for (int i = 0; i < Colors().Length; i++)
		{
			Source.abfl[i] = Colors()[i]._color;
		}
	}

	public WebAlvetor.ImageGlue8.Color[] Colors()
	{
		return colors;
	}

	public void SetColors(WebAlvetor.ImageGlue8.Color[] value)
	{
		colors = value;
	}

	public double[] Weights()
	{
		return Source.Weights;
	}

	public void SetWeights(double[] value)
	{
		Source.Weights = value;
	}
}
