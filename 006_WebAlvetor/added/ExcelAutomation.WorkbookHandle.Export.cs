// Restored for the build: ExcelAutomation.WorkbookHandle implements IScopedSession but lacks its OpenSession(path, options), the
// export of the open document to the requested format (AutomationHost's twin saves under the guard with the
// format ExportOptions2 gives for its product; ExportOptions2 has the Excel host's format getters, used nowhere else).
// The Excel host's export call (its member name and arguments) is not in the code: it fails plainly.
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
