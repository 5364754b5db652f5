// Restored for the build: a public field of ChainTracker its callers set and read and the class no longer declares:
// Name (ExportSettings4 sets it to the line's page label, a string, and Drawing writes it as a line). Its Priority is
// the base CodeResolver's field (ElementDescriptor assigns the same field). Open: the default priority of labelled
// chains ("keep their default priority"; ExportSettings4 skips items with a negative one; not shown). ResolveCode() is
// the base CodeResolver's.
internal sealed partial class ChainTracker
{
	public string Name;
}
