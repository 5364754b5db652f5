partial class Document2
{
    internal int AppendContent(string text)
    {
        return AddWebContent(text);
    }

    internal int InsertContent(string text)
    {
        return AddWebContent(text);
    }

    private int AddWebContent(string text)
    {
        if (!string.IsNullOrEmpty(text) && text[0] == '<') return AddHtml(text);
        return AddUrl(text);
    }
}
