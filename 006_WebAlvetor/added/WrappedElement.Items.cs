// WrappedElement (the ICCBased space, [/ICCBased stream]) is an array-based colour space: its Accept announces the
// stream under a label and reads it with GetContent, which the code no longer declares: Element.GetElementAt at
// position 1 (the PDF colour-space array's stream), no reference required, not cached (no field for it); the
// stream's element type (ArrayValueElement) is sealed: no factory (lead decision 2).
using WebAlvetor.IG.Elements;

internal sealed partial class WrappedElement {
	internal ArrayValueElement GetContent() { return GetElementAt<ArrayValueElement>(1, false, null); }
}
