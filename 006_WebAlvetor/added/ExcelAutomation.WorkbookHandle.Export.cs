internal sealed partial class ExcelAutomation
{
	private sealed partial class WorkbookHandle
	{
		public PageResources OpenSession(string path, ExportOptions2 options)
		{
			throw new System.NotSupportedException("Exporting from the Excel host is not available in this build: its export call is missing.");
		}
	}
}
