using System;

internal partial class Document2
{
    public int AddStyledText(string text)
    {
        int id = nativeDocument.AddStyledText(text, -1);
        GC.KeepAlive(this);
        return id;
    }

    public int ChainText(string text, int id)
    {
        int next = nativeDocument.AddStyledText(null, id);
        GC.KeepAlive(this);
        return next;
    }
}
