// The edit-text record's fields are declared in the order RecordParser's edit-text reader fills them (the
// public SWF DefineEditText layout: bounds, flags, font, height, text colour, max length, align, left
// margin, right margin, indent, leading, variable name, initial text); the four layout numbers and the two
// strings now carry the reader's names (it hands the strings by ref). The others read them under other
// names: TextColor (RecordParser, RichTextElement) = Color (ImageGlue2 sets the same black default);
// RichTextElement's MarginLeft/MarginTop/MarginRight/Padding = the four layout numbers in order;
// NamedChildContainer's FieldName/FieldValue = VariableName/InitialText (RichTextElement keeps them as
// _variableName/_markupText). The align: RecordParser/RichTextElement `Alignment` = the declared `Style` (StyleInfo
// and TextAlignment are both ParagraphAlign, the SWF align codes; see added/GlobalUsings.cs).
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
