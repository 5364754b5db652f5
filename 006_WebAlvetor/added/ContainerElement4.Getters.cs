using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement4 {
	internal DictElement<ListContainerElement> GetItems() { if (Items == null) { Items = GetDictElement<ListContainerElement>("Table", false, null); } return Items; }
	internal ArrayElement<TypedArrayElement> GetRows() { if (Rows == null) { Rows = GetArrayElement<TypedArrayElement>("TH", false, true, false, global::ElementFactory.CreateElement); } return Rows; }
	internal ArrayElement<TypedArrayElement> GetColumns() { if (Columns == null) { Columns = GetArrayElement<TypedArrayElement>("TBody", false, true, false, global::ElementFactory.CreateElement); } return Columns; }
	internal ArrayElement<TypedArrayElement> GetCells() { if (Cells == null) { Cells = GetArrayElement<TypedArrayElement>("TFoot", false, true, false, global::ElementFactory.CreateElement); } return Cells; }
}
