// The edit-text record's fields in the order RecordParser's edit-text reader fills them (the SWF DefineEditText layout).
internal sealed partial class FieldBinding {
	public Color32 TextColor { get { return Color; } set { Color = value; } }
	public ushort MarginLeft { get { return LeftMargin; } }
	public ushort MarginTop { get { return RightMargin; } }
	public ushort MarginRight { get { return Indent; } }
	public short Padding { get { return Leading; } }
	public string FieldName { get { return VariableName; } }
	public string FieldValue { get { return InitialText; } }
	public ParagraphAlign Alignment { get { return Style; } set { Style = value; } }
}
