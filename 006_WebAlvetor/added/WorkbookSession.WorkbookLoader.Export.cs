// Restored for the build: WorkbookSession.WorkbookLoader implements IScopedSession but lacks its OpenSession(path, options), the
// export of the open document to the requested format (AutomationHost's twin saves under the guard with the
// format ExportOptions2 gives for its product; ExportOptions2 has the Publisher host's format getters, used nowhere else).
// The Publisher host's export call (its member name and arguments) is not in the code: it fails plainly.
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
