// Restored for the build: the enum is missing from every copy; its members are the names the code uses. It is also
// the edit-text record's align field (RecordParser casts the record's byte to it as TextAlignment, FieldBinding keeps it
// as StyleInfo: global aliases; RichTextElement hands it to FontObject.SetAlignment): values are the public SWF
// DefineEditText Align codes (0 left, 1 right, 2 center, 3 justify). The script's and the markup's names agree by
// hidden id: FontObject's and RichTextElement's parsers map the same four ids to these members in this order.
internal enum ParagraphAlign
{
    Left = 0,
    Right = 1,
    Center = 2,
    Justify = 3,
}
