using System.Collections.Generic;

internal partial class ExportBase
{
	internal PageRenderer3 pageRenderer;
	internal List<ContextBase> pendingTasks = new List<ContextBase>();

	protected ExportBase(PageRenderer3 renderer)
	{
		pageRenderer = renderer;
	}

	protected PageRenderer3 AppConfig { get { return pageRenderer; } }
	protected List<ContextBase> PendingTasks { get { return pendingTasks; } }
}
