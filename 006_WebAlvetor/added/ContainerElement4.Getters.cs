// ContainerElement4's element getters, which its Accept calls (under their obfuscated names) right after announcing each
// key and which the code no longer declares (the whole element layer lost these accessors): cached field of the entry's
// type (declaration order = Accept order), key = the one Accept announces before the call (this class announces its keys
// as plain text in its own code, so the getters use those texts); dictionary read with GetDictElement, arrays with
// GetArrayElement and the flags of ValueElement.CreateGroupArray; TypedArrayElement items built with
// ElementFactory.CreateElement (as the code's other TypedArrayElement getters), no factory for the sealed
// ListContainerElement, as in the other *.Getters.cs files.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement4 {
	internal DictElement<ListContainerElement> qaq() { if (Items == null) { Items = GetDictElement<ListContainerElement>("Table", false, null); } return Items; }
	internal ArrayElement<TypedArrayElement> qas() { if (Rows == null) { Rows = GetArrayElement<TypedArrayElement>("TH", false, true, false, global::ElementFactory.CreateElement); } return Rows; }
	internal ArrayElement<TypedArrayElement> qau() { if (Columns == null) { Columns = GetArrayElement<TypedArrayElement>("TBody", false, true, false, global::ElementFactory.CreateElement); } return Columns; }
	internal ArrayElement<TypedArrayElement> qaw() { if (Cells == null) { Cells = GetArrayElement<TypedArrayElement>("TFoot", false, true, false, global::ElementFactory.CreateElement); } return Cells; }
}
