using System;
using WebAlvetor.ImageGlue.Internal;

// Restored for the build: the page text members, after the newer copy's Page (012 Page.GetTextAs / GetContentAs /
// TryParseFormat / Flatten; 015 Page2.GetText / TryParseFormat).
// - TryParseTextFormat(text, ref format) = TryParseFormat: false for null/empty (format kept), else the enum parse
//   (012 HashCombiner.TryParseEnum, here Utilities.TryParseEnum). The older copies first replace one hidden
//   substring by another; their ids in this generation are not shown, so that replacement is not written.
// - qqm(format, charInfo) = GetContentAs(format, flags): the plain-text format goes through a text extractor (012
//   TextExtractor.GetText / 015 ExportWriter.Export) that exists in no copy: NotSupportedException naming it; this
//   generation's TextFormat has no other member. qqm(text) = GetTextAs(text): parse, then the char-info form.
// - Flatten(): judgement, the document's flatten of this page (Document2.FindNext(id) = NDoc_Flatten, see
//   Document2.Lookups.cs), because the newer copies' per-page flatten method key is shown in no copy; PageRenderer2
//   calls it on the document's current page. Alternative: an NThing_InvokeMethod page operation (key not shown).
partial class PageRef
{
    internal static bool TryParseTextFormat(string text, ref TextFormat format)
    {
        if (string.IsNullOrEmpty(text)) return false;
        return Utilities.TryParseEnum<TextFormat>(text, null, ref format);
    }

    internal string qqm(TextFormat format, bool charInfo)
    {
        throw new NotSupportedException("PageRef text extraction (TextExtractor.GetText) is missing from every copy");
    }

    internal string qqm(string format)
    {
        TextFormat type = TextFormat.Text;
        TryParseTextFormat(format, ref type);
        return qqm(type, true);
    }

    internal void Flatten()
    {
        Soup.GetRootHandle().FindNext(ObjectId);
        GC.KeepAlive(this);
    }
}
