// Restored for the build: missing from every copy; its members follow from the callers.
// The ExportAssets record: RecordParser.ReadExportAssets fills Items with the (character id, name) pairs and stores
// it as the record's ElementHolder; the script reader takes the element of kind NameTable as a ShapeList and hands
// its Items to the name table.
internal sealed class ShapeList : ElementHolder
{
	public NamedTag[] Items;

	public override ElementKind2 Holder()
	{
		return ElementKind2.NameTable;
	}
}
