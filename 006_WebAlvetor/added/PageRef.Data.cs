using System;
using WebAlvetor.IG.Atoms;

// Restored for the build: ImageGlue.Mono7's GetBytes/ApplyBytes read and replace a page's data beside FormXObject's
// GetBytes(true)/SetData. ReadData() = the page's content bytes (015 Page2.GetContentData, here GetContentBytes);
// WriteData(data, offset, count, compress) = 015 Page2.CreateStream(data, offset, count, compress): a new stream in the
// page's store holding the data, compressed when asked (as qqp compresses a merged stream), and made the page's only
// content (the Contents entry -42058550 replaced by a one-element list, as qqp does). 015's reuse of an identical
// single existing stream (a size optimisation) is not written.
partial class PageRef
{
    internal byte[] ReadData() { return GetContentBytes(); }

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
