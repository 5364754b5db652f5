using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement19 {
	internal SimpleElement3 GetHeader() { if (Header == null) { Header = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42024931), false, global::ElementFactory.CreateListElement); } return Header; }
	internal string GetSource() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
	// AddChild (EmbeddedFileElement: the file specification, a GoToAction, added once to a new annotation) = the one
	// SimpleElement3 entry (-42024931; CreateListElement builds a GoToAction from a dictionary).
	internal void AddChild(SimpleElement3 value) { Header = SetElement<SimpleElement3>(ManifestStrings.ResolveString(-42024931), false, null, value); }
}
