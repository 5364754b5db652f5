using WebAlvetor.IG.Atoms;

// Restored for the build: three page members written from their callers.
// - GetScale() = GetUserUnit(): PageLayoutBuilder multiplies the page's box by it before capping each side at 1584
//   points ("a 2000 by 1000 box at scale 1"): the page's user unit, the size of a default user-space unit in multiples
//   of 1/72 inch, 1 when absent (ISO 32000-1 Table 30). GCD() likewise (judgement): Effect.FitPage magnifies the page's
//   box (CropBox ?? MediaBox) by it, after the resolution, "before the … resize", the same box-to-points scaling;
//   alternative: none shown.
// - Duplicate() -> FormXObject: FontBuilder turns each page into a glyph procedure (`FormXObject glyph =
//   pageRef.Duplicate()`); the code's one page-to-form conversion is FormPage.ToFormXObject (imageglue.net9-threadsafe.cs):
//   a new form in the same store with the page's content data, MediaBox as bounding box, and a copy of the page's
//   resources entry (-42045604), then made well formed. Written as that, for this page.
// - AppendContent(text) -> id: WriteContext writes its marked-content open/close operators onto its page scope through
//   it and returns the id; Document2.PlaceXObject appends content to a page the same way (`yc = new
//   StreamObject(IndirectObjectStore); yc.WriteText(s4); xc.qqx(yc); return yc.ObjectId;`): a new stream in the page's
//   store holding the text, appended to the page's contents.
partial class PageRef
{
    internal int AppendContent(string text)
    {
        StreamObject stream = new StreamObject(Soup);
        stream.WriteText(text);
        return qqx(stream);
    }

    internal double GetScale() { return GetUserUnit(); }

    internal double GCD() { return GetUserUnit(); }

    internal FormXObject Duplicate()
    {
        byte[] data = GetContentData();
        FormXObject form = new FormXObject(Soup);
        form.SetData(data);
        form.BoundingBox = MediaBox;
        // The entry is copied rather than shared, so later changes to the page do not alter the form.
        Atom atom = Atom.GetChild(Content, ManifestStrings.ResolveString(-42045604));
        if (atom != null)
        {
            Atom.SetChild(form.Content, ManifestStrings.ResolveString(-42045604), atom.Duplicate());
        }
        form.IsWellFormed();
        return form;
    }
}
