using System;
using WebAlvetor.IG.Atoms;

// Read and replace a page's data, beside FormXObject's GetBytes/SetData.
partial class PageRef
{
    internal StreamObject WriteData(byte[] data, int offset, int count, bool compress)
    {
        byte[] part = new byte[count];
        Array.Copy(data, offset, part, 0, count);
        StreamObject stream = new StreamObject(Soup, part);
        if (compress) stream.IsWellFormed(true, -1);
        ArrayAtom list = new ArrayAtom();
        list.Append(new ReferenceAtom2(stream));
        Atom.SetChild(Content, ManifestStrings.ResolveString(-42058550), list);
        GC.KeepAlive(this);
        return stream;
    }
}
