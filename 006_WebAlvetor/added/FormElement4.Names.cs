// FormElement4's entries as other code reads and writes them under other names: each name pair is the one
// field of its element type (SetField = FormFieldElement); the getter is the one Accept uses, setters store with Element.SetElement
// under that getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class FormElement4 {
	internal void SetField(FormFieldElement value) { Style = SetElement<FormFieldElement>(ManifestStrings.ResolveString(-42009233), false, null, value); }
	// AddGroup (AxisGizmo: the 3D stream it builds - views array, default view named as the first view - added once to the
	// 3D annotation) = the first Element entry after the subtype (-42009317): the class is the 3D annotation (Accept's
	// order 3DD, 3DV, 3DA (SetField), 3DB, 3DU as in the spec), and 3DD is the entry holding "a 3D stream or 3D
	// reference dictionary" (3DV, the other Element entry, holds the default view).
	internal void AddGroup(GroupElement4 value) { Header = SetElement<Element>(ManifestStrings.ResolveString(-42009317), false, global::ElementFactory.CreateElement, value); }
}
