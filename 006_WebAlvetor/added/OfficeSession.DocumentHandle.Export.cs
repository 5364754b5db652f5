internal sealed partial class OfficeSession
{
	private sealed partial class DocumentHandle
	{
		public PageResources OpenSession(string path, ExportOptions2 options)
		{
			throw new System.NotSupportedException("Exporting from the Word host is not available in this build: its export call is missing.");
		}
	}
}
