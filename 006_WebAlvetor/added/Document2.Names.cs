using System;
internal partial class Document2
{
    public ObjectCollection Objects { get { return IndirectObjectStore; } }
    public int CurrentPageId { get { return CurrentPage; } }
    public PdfColor Color { get { return DrawColor; } }
    public PdfColor CurrentColor { get { return DrawColor; } }
    public int FontId { set { CurrentFontId = value; } }
    public string GetEntryText(int id, string type) { return GetInfo(id, type); }
    public int GetEntryInt(int id, string type) { return GetInfoInt(id, type); }
    public void FixValue(int id, string type, string value) { SetInfo(id, type, value); }
    public void Mark(int id, string type, string value) { SetInfo(id, type, value); }
}

// More names of the same members, under which their callers reach them.
internal partial class Document2
{
    public double __n6fe98f59a2616d5eb37d24dc(string text, double size, double charSpacing, double wordSpacing, bool kerning, bool bold, double maxWidth) { return LayoutText(text, size, charSpacing, wordSpacing, kerning, bold, maxWidth); }
    internal int __nbc92637b209bdb7fc1504251(ManagedImage file, bool removeMetadata, bool suspendDelegateLoad, bool fromList) { return AddImageObject(file, removeMetadata, suspendDelegateLoad, fromList); }
    internal int _AddXImageToPdf(ManagedImage file, bool removeMetadata, bool suspendDelegateLoad, bool fromList) { return AddImageObject(file, removeMetadata, suspendDelegateLoad, fromList); }
    public int __n1054646f54f012b58019396c(string content) { return AddObject(content); }
    public int CloneObject(string content) { return AddObject(content); }
    public int AddName(string content) { return AddObject(content); }
    public int __n8c38a22bc38ec009c465907f() { return AddPage(); }
    public int __n8c38a22bc38ec009c465907f(int position) { return AddPage(position); }
    public int CreatePage() { return AddPage(); }
    public int NewCanvas() { return AddPage(); }
    public int NewElement() { return AddPage(); }
    public int __n9118a7b642ec7d526bf963f7(ManagedImage image) { return AddImage(image); }
    public int AddImageDoc(Document2 source, int page, XRect2 rect) { return AddImage(source, page, rect); }
    internal int AddDocumentPages(Document2 source, int page, XRect2 rect, bool b, bool g, double? scale, bool stopIfNotAllowed) { return ImportPage(source, page, rect, b, g, scale, stopIfNotAllowed); }
    public int FillRoundRect(double radiusX, double radiusY) { return FillRect(radiusX, radiusY); }
    public int FillRectangle(double radiusX, double radiusY) { return FillRect(radiusX, radiusY); }
    public int StrokeRoundRect(double radiusX, double radiusY, bool filled) { return FrameRect(radiusX, radiusY, filled); }
    public int FrameRectangle(double radiusX, double radiusY, bool filled) { return FrameRect(radiusX, radiusY, filled); }
    public int DrawOval(bool filled) { return AddOval(filled); }
    public int DrawPath(string points, bool filled) { return AddPolygon(points, filled); }
    internal int AddPattern(ManagedImage image) { return ReadObjectAt(image); }
    internal void SetFillPattern(int id) { SetLayer(id); }
    internal int GetLayer() { int id = nativeDocument.GetCapacity(); GC.KeepAlive(this); return id; }
    internal int GetFillPattern() { return GetLayer(); }
    public int Font { set { CurrentFontId = value; } }
    public string RenderText(PageRef.TextFormat format, bool annotations) { return GetPageText(format, annotations); }
    public void Data(PixMap pixMap) { AddXObject(pixMap); }
    public void FinalizeTarget(PixMap pixMap) { AddXObject(pixMap); }

    public string ReadName(int id, string key) { return GetInfo(id, key); }
    public string ReadText(int id, string key) { return GetInfo(id, key); }
    public string GetImageContent(int id, string key) { return GetInfo(id, key); }
    public string GetMetadata(int id, string key) { return GetInfo(id, key); }
    public string GetProperty(int id, string key) { return GetInfo(id, key); }
    public string GetSavedValue(int id, string key) { return GetInfo(id, key); }
    public int ReadIndex(int id, string key) { return GetInfoInt(id, key); }
    public int ReadInt(int id, string key) { return GetInfoInt(id, key); }
    public int GetIntOption(int id, string key) { return GetInfoInt(id, key); }
    public int GetIntProperty(int id, string key) { return GetInfoInt(id, key); }
    public int GetIntValue(int id, string key) { return GetInfoInt(id, key); }
    public int GetIntegerOption(int id, string key) { return GetInfoInt(id, key); }
    public int NextNumber(int id, string key) { return GetInfoInt(id, key); }
    public bool GetFlag(int id, string key) { return ReadBool(id, key); }
    public bool GetBoolOption(int id, string key) { return ReadBool(id, key); }
    public void SetValue(int id, string key, string value) { SetInfo(id, key, value); }
    public void SetValue(int id, string key, int value) { SetInfo(id, key, value); }
    public void SetValue(int id, string key, double value) { SetInfo(id, key, value); }
    public void SetValue(int id, string key, DateTime value) { SetInfo(id, key, value); }
    public void WriteValue(int id, string key, string value) { SetInfo(id, key, value); }
    public void WriteValue(int id, string key, int value) { SetInfo(id, key, value); }
    public void SetFlag(int id, string key, bool value) { SetInfo(id, key, value); }
    public void SetOption(int id, string key, bool value) { SetInfo(id, key, value); }
    public void SetOption(int id, string key, int value) { SetInfo(id, key, value); }
    public void SetIntProperty(int id, string key, int value) { SetInfo(id, key, value); }
    public void RegisterResource(int id, string key, int value) { SetInfo(id, key, value); }
    public void SetProperty(int id, string key, string value) { SetInfo(id, key, value); }
    public void SetNewValue(int id, string key, string value) { SetInfo(id, key, value); }
    public void SetMetadata(int id, string key, string value) { SetInfo(id, key, value); }
}

// More names: Form = FormFields (the one FormDocument member; FieldCollection reads `Document.Form.Fields`);
// FontCache = the native document (TextOnPathLayout takes a NativeHandle5 as its source; Document2's one NativeHandle5);
// Clear = Reset ("Clear the previous document state, and start a new one"; ImageBitmap clears the canvas and reads
// it again); gut(n) = the page object of page number n (NullableHelper walks 1..PageCount and reports a missing
// page when null), through GetPageId(n) = NDoc_GetPageByNumber as ImageGlueHelpers walks pages; Commit(id) = Delete
// (BookmarkCollection removes a child bookmark's object through it before dropping it from its array).
internal partial class Document2
{
    public FormDocument Form { get { return FormFields; } }
    internal NativeHandle5 FontCache { get { return nativeDocument; } }
    public void Clear() { Reset(); }
    internal PageRef gut(int pageNumber)
    {
        int id = nativeDocument.GetPageId(pageNumber);
        GC.KeepAlive(this);
        return IndirectObjectStore[id] as PageRef;
    }
    public void Commit(int id) { Delete(id); }
}

// __n8b4a…(text) = AddText: OcrTextImporter draws a word either HTML-encoded inside markup (another call) "or
// otherwise as plain text" through it, and sv.ex draws a box label with it.
internal partial class Document2
{
    public int __n8b4a886d8a6a42738d0a5076(string text) { return AddText(text); }
}
