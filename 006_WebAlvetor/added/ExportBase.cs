using System.Collections.Generic;

// Restored for the build: missing from every copy; written from its callers. The base of the recognition export jobs
// (ExportWriter, ThumbnailJob), built on the renderer that starts them (`base(renderer)`, PageRenderer3): the renderer
// (read as dtq by ExportWriter, OcrTextImporter and WebLabelTask, as AppConfig by ThumbnailJob) and the queued
// contexts the renderer's FinishJob walks (dtr: Count, [n] as ContextBase; PendingTasks in ThumbnailJob). The twin
// statements show the pairing: ThumbnailJob `task.context = new VisionClient(…, AppConfig.GetTitle()); …
// PendingTasks.Add(task)` is ExportWriter's `importer.context = new VisionClient(…, this.dtq.GetTitle()); …
// this.dtr.Add(importer)`. Not written: dts, dtu/dtt/dtv (their use is not shown).
internal partial class ExportBase
{
	internal PageRenderer3 dtq;
	internal List<ContextBase> dtr = new List<ContextBase>();

	protected ExportBase(PageRenderer3 renderer)
	{
		dtq = renderer;
	}

	protected PageRenderer3 AppConfig { get { return dtq; } }
	protected List<ContextBase> PendingTasks { get { return dtr; } }
}
