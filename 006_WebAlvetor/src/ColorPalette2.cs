/*
 * Fills a fixed 216-entry palette: a 6×6×6 RGB cube stepping each channel through 255, 204, 153,
 * 102, 51, 0, so white comes first and black last.
 */
using WebAlvetor.IG.Atoms;

internal sealed class ColorPalette2
{
	private RgbColor[] colors;

	public ColorPalette2()
	{
		SetColors(new RgbColor[216]);
		int num = 6;
		int num2 = 0;
		for (int i = num - 1; i >= 0; i--)
		{
			for (int j = num - 1; j >= 0; j--)
			{
				for (int k = num - 1; k >= 0; k--)
				{
					// i*255/5 is exact for i in 0..5, e.g. i = 3 gives 765/5 = 153.
					int r = i * 255 / (num - 1);
					int g = j * 255 / (num - 1);
					int b = k * 255 / (num - 1);
					GetColors()[num2++] = RgbColor.FromRgb(r, g, b);
				}
			}
		}
	}

	public RgbColor[] GetColors()
	{
		return colors;
	}

	private void SetColors(RgbColor[] value)
	{
		colors = value;
	}
}
