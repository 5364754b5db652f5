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
}
