using WebAlvetor.IG.Elements;

internal sealed partial class TableElement {
	internal TableElement GetCaption() { if (Caption == null) { Caption = GetElement<TableElement>(ManifestStrings.ResolveString(-42010631), true, null); } return Caption; }
	internal TableElement GetBody() { if (Body == null) { Body = GetElement<TableElement>(ManifestStrings.ResolveString(-42024877), true, null); } return Body; }
	internal TableElement GetSummary() { if (Summary == null) { Summary = GetElement<TableElement>(ManifestStrings.ResolveString(-42070440), true, null); } return Summary; }
	internal NoteElement GetCells() { if (Cells == null) { Cells = GetElement<NoteElement>(ManifestStrings.ResolveString(-42024774), false, null); } return Cells; }
	internal ImageElement2 GetSpan() { if (Span == null) { Span = GetElement<ImageElement2>(ManifestStrings.ResolveString(-42024781), true, null); } return Span; }
	internal AtomicArrayElement<double> GetWidths() { if (Widths == null) { Widths = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42024785), true, AtomicTypes.Numbers); } return Widths; }
}
