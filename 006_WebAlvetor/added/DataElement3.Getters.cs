// DataElement3's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal partial class DataElement3 {
	internal MetadataElement GetMetadata() { if (Body == null) { Body = GetElement<MetadataElement>(ManifestStrings.ResolveString(-42024309), false, global::ElementFactory.CreateElement); } return Body; }
}
