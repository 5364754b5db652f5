using System;

internal partial class Document2
{
    public virtual int AddFont(string name)
    {
        int id = nativeDocument.AddFont(default(FontHandle), name, string.Empty, false);
        GC.KeepAlive(this);
        return id;
    }

    public virtual int AddFont(string name, TextEncoding language)
    {
        return AddFont(name, language, false);
    }

    public virtual int AddFont(string name, TextEncoding language, bool vertical)
    {
        int id = nativeDocument.AddFont(default(FontHandle), name, language.ToString(), vertical);
        GC.KeepAlive(this);
        return id;
    }

    public virtual int AddFont(string name, TextEncoding language, bool vertical, bool embed)
    {
        int id = nativeDocument.EmbedFont(default(FontHandle), name, language.ToString(), vertical, embed, false);
        GC.KeepAlive(this);
        return id;
    }
}
