// The font source of a job's importers: a FontResolver over the renderer's document, kept for the job.
internal partial class ExportBase
{
	private FontResolver fontResolver;

	internal FontResolver FontSource
	{
		get
		{
			if (fontResolver == null)
			{
				fontResolver = new FontResolver(pageRenderer.Source);
			}
			return fontResolver;
		}
	}
}
