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
