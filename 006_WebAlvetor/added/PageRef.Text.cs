using System;
using WebAlvetor.ImageGlue.Internal;

partial class PageRef
{
    internal static bool TryParseTextFormat(string text, ref TextFormat format)
    {
        if (string.IsNullOrEmpty(text)) return false;
        return Utilities.TryParseEnum<TextFormat>(text, null, ref format);
    }

    internal string ExtractText(TextFormat format, bool charInfo)
    {
        throw new NotSupportedException("PageRef text extraction (TextExtractor.GetText) is not part of this build");
    }

    internal string ExtractText(string format)
    {
        TextFormat type = TextFormat.Text;
        TryParseTextFormat(format, ref type);
        return ExtractText(type, true);
    }

    internal void Flatten()
    {
        Soup.GetRootHandle().FindNext(ObjectId);
        GC.KeepAlive(this);
    }
}
