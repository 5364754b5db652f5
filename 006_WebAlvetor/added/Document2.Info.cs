using System.Globalization;

internal partial class Document2
{
    public string GetInfo(int id, string type)
    {
        return nativeDocument.GetStringAttribute(id, type, null);
    }

    public int GetInfoInt(int id, string type)
    {
        int value;
        return int.TryParse(GetInfo(id, type), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    public int AddObject(string content)
    {
        return nativeDocument.AddObject(content);
    }

    // The names the callers use for the accessors above.
    public string GetEntry(int id, string type) { return GetInfo(id, type); }
    public void SetEntry(int id, string type, string value) { SetInfo(id, type, value); }
    // The int overload of the writer name: SetInfo(int).
    public void SetEntry(int id, string type, int value) { SetInfo(id, type, value); }
    public XRect2 Rect { get { return DrawRectangle; } }
}
