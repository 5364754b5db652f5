// SectionElement3's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class SectionElement3 {
	internal ArrayElement<TextFieldElement> GetBodyItems() { if (BodyItems == null) { BodyItems = GetArrayElement<TextFieldElement>(ManifestStrings.ResolveString(-42070997), false, true, false, null); } return BodyItems; }
	internal ArrayElement<TextFieldElement> GetHeaderItems() { if (HeaderItems == null) { HeaderItems = GetArrayElement<TextFieldElement>(ManifestStrings.ResolveString(-42019528), false, true, false, null); } return HeaderItems; }
	internal ArrayElement<TextFieldElement> GetFooterItems() { if (FooterItems == null) { FooterItems = GetArrayElement<TextFieldElement>(ManifestStrings.ResolveString(-42071005), false, true, false, null); } return FooterItems; }
	internal ArrayElement<TextFieldElement> GetRowItems() { if (RowItems == null) { RowItems = GetArrayElement<TextFieldElement>(ManifestStrings.ResolveString(-42067397), false, true, false, null); } return RowItems; }
	internal ArrayElement<TextFieldElement> GetCellItems() { if (CellItems == null) { CellItems = GetArrayElement<TextFieldElement>(ManifestStrings.ResolveString(-42055035), false, true, false, null); } return CellItems; }
	internal ArrayElement<TextFieldElement> GetNoteItems() { if (NoteItems == null) { NoteItems = GetArrayElement<TextFieldElement>(ManifestStrings.ResolveString(-42045496), false, true, false, null); } return NoteItems; }
	internal AtomicArrayElement<double> GetValueSlots() { if (ValueSlots == null) { ValueSlots = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070639), true, AtomicTypes.Numbers); } return ValueSlots; }
}
