using System.Collections.Generic;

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
