// The transparent flag, base URL and scale ImageGlueHelpers.RenderPage hands the scene loader's settings.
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
