using WebAlvetor.IG.Elements;

internal sealed partial class ReferenceElement {
	internal SectionElement2 GetInnerElement() { if (innerElement == null) { innerElement = GetElement<SectionElement2>("ElseIf", true, null); } return innerElement; }
	internal DocumentInfoElement GetOuterElement() { if (outerElement == null) { outerElement = GetElement<DocumentInfoElement>("StartProc", false, null); } return outerElement; }
}
