using System;

// Restored for the build: the document's font-adding calls, missing from every copy, over the NDoc entry points
// NativeHandle5 wraps as alzh (NDoc_AddFont: font, name, language, vertical) and amav (NDoc_EmbedFont: font, name,
// language, vertical, embed, unicode). PageRenderer2 calls them with a font handle and a null name; these add by name
// with a null font handle. As there, the language is the TextEncoding's name and the last EmbedFont flag is false.
// AddFont(name) follows the older copy's Doc.AddFont (030 ABCpdf/Doc.cs: native AddFont(font, "", false)).
// The names callers use (twin statements): FontResolver writes `encoding == Unicode ? __n3a7f…(name, encoding, false,
// true) : __na8a6…(name, encoding, false)` ("the first installed font … is embedded, using the Unicode path") where
// ReadOptions writes `bIsUnicode ? OpenStream(name, Unicode, false, true) : FindKey(name, Latin)` and ImageGlue7's
// Canvas `Latin ? AddStandardFont(name, language) : AddFont(name, language, false, true)`; the ReadOptions document
// adapter names the flags (name, encoding, vertical, embed); FormDocument adds the font of <-42065746> with
// AddFont(name, TextEncoding.Latin) where FontResolver uses __na8a6…(<same name>, encoding, false); ImageGlue7/9's
// FontLoad(path) call AddFont(path) where ImageGlue8's calls LoadFont(path).
internal partial class Document2
{
    public virtual int AddFont(string name)
    {
        int id = nativeDocument.alzh(default(FontHandle), name, string.Empty, false);
        GC.KeepAlive(this);
        return id;
    }

    public virtual int AddFont(string name, TextEncoding language)
    {
        return AddFont(name, language, false);
    }

    public virtual int AddFont(string name, TextEncoding language, bool vertical)
    {
        int id = nativeDocument.alzh(default(FontHandle), name, language.ToString(), vertical);
        GC.KeepAlive(this);
        return id;
    }

    public virtual int AddFont(string name, TextEncoding language, bool vertical, bool embed)
    {
        int id = nativeDocument.amav(default(FontHandle), name, language.ToString(), vertical, embed, false);
        GC.KeepAlive(this);
        return id;
    }

    public int __na8a6d4a754df978ad9bda845(string name, TextEncoding language) { return AddFont(name, language); }
    public int __na8a6d4a754df978ad9bda845(string name, TextEncoding language, bool vertical) { return AddFont(name, language, vertical); }
    public int __n3a7fe5f90b1eb6f4a991a02b(string name, TextEncoding language, bool vertical, bool embed) { return AddFont(name, language, vertical, embed); }
    public int AddStandardFont(string name, TextEncoding language) { return AddFont(name, language); }
    public int FindKey(string name) { return AddFont(name); }
    public int FindKey(string name, TextEncoding language) { return AddFont(name, language); }
    public int OpenStream(string name, TextEncoding language, bool vertical, bool embed) { return AddFont(name, language, vertical, embed); }
    public int LoadFont(string path) { return AddFont(path); }
}
