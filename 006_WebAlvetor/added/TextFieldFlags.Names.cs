// Restored for the build: RecordParser's edit-text reader and RichTextElement test the flags as HasFont/HasTextColor/
// HasMaxLength/HasLayout/IsAutoSize, which TextFieldFlags declares as GetHasFont/GetHasColor/GetHasMaxLength/
// GetHasLayout/GetAutoSize (the reader reads the font, colour, maximum length and layout fields when each is set):
// these forward to them.
// RichTextElement's flag accessors back the script text field's properties, whose accessors Expression2.5/.6 list
// in the ActionScript TextField's alphabetical order (autoSize, background, backgroundColor, border, borderColor,
// embedFonts, html, htmlText, length, maxChars, multiline, password, selectable, …, wordWrap); the fixed points:
// IsRawMode = Html (the initial text is kept as markup, font tags are read from it), IsMarkupEnabled = UseOutlines
// (the embedded-glyph path), maxChars = the max-length field, selectable = !IsUnderlined (= NoSelect),
// IsLineBreakable = WordWrap (measured within the bounds); between them IsEditable = Border (background and
// border both start from it), IsScaled = Multiline, IsWrapped = Password. RecordParser: SetRaw = SetBits,
// HasText = GetHasText (the initial text is read under it).
internal partial struct TextFieldFlags
{
    public bool HasFont() { return GetHasFont(); }
    public bool HasTextColor() { return GetHasColor(); }
    public bool HasMaxLength() { return GetHasMaxLength(); }
    public bool HasLayout() { return GetHasLayout(); }
    public bool IsAutoSize() { return GetAutoSize(); }
    public void SetRaw(ushort value) { SetBits(value); }
    public bool HasText() { return GetHasText(); }
    public bool IsRawMode() { return GetHtml(); }
    public void SetRawMode(bool value) { SetHtml(value); }
    public bool IsMarkupEnabled() { return GetUseOutlines(); }
    public void SetMarkupEnabled(bool value) { SetUseOutlines(value); }
    public bool IsEditable() { return GetBorder(); }
    public void SetEditable(bool value) { SetBorder(value); }
    public bool IsScaled() { return GetMultiline(); }
    public void SetScaled(bool value) { SetMultiline(value); }
    public bool IsWrapped() { return GetPassword(); }
    public void SetWrapped(bool value) { SetPassword(value); }
    public bool IsUnderlined() { return GetNoSelect(); }
    public void SetUnderlined(bool value) { SetNoSelect(value); }
    public bool IsLineBreakable() { return GetWordWrap(); }
    public void SetLineBreakable(bool value) { SetWordWrap(value); }
}
