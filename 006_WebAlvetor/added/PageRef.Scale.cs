using WebAlvetor.IG.Atoms;

partial class PageRef
{
    internal int AppendContent(string text)
    {
        StreamObject stream = new StreamObject(Soup);
        stream.WriteText(text);
        return AddContentStream(stream);
    }

    internal FormXObject Duplicate()
    {
        byte[] data = GetContentBytes();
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
