sealed partial class WorkbookSession
{
	sealed partial class WorkbookLoader
	{
		public PageResources OpenSession(string path, ExportOptions2 options)
		{
			throw new System.NotSupportedException("Exporting from the Publisher host is not available in this build: its export call is missing.");
		}
	}
}
