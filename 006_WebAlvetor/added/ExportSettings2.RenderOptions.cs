// ImageGlueHelpers.RenderPage hands its transparent flag, base URL and scale to the scene loader's settings through
// SetTransparent/SetBaseUrl/SetScale. None of them is one of the settings' existing values (the two bools are the
// viewBox-viewport switch and the reader's option, the one string the default font family TextStyle2 reads, the dpi a
// resolution): kept as settings of their own, as RenderPage gives them; nothing shown reads them back.
internal sealed partial class ExportSettings2
{
	private bool transparent;

	private string baseUrl;

	private double scale = 1.0;

	public void SetTransparent(bool value)
	{
		transparent = value;
	}

	public void SetBaseUrl(string value)
	{
		baseUrl = value;
	}

	public void SetScale(double value)
	{
		scale = value;
	}
}
