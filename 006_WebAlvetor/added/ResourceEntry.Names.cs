// Restored for the build: ActionResolver.6 reads a resource definition's fields under other names (read only).
// containerId = firstChild: the pass code takes `containerId` when `childIndices == null` and each of childIndices
// otherwise, exactly the single-id / id-list pair TryAddChild keeps (ColorEntry.AddId: the first id, then a list holding
// all of them). contentType = font: the FontResource whose ValueType CreateRenderer switches on; ActionResolver tests
// `contentType.ValueType == PdfObjectKind.FormXObject`.
internal partial struct ResourceEntry
{
	public int containerId { get { return this.firstChild; } }
	public FontResource contentType { get { return this.font; } }
}
