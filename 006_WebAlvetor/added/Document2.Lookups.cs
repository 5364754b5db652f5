using System;

partial class Document2
{
    public virtual int FindNext(int id)
    {
        int r = nativeDocument.FlattenPage(id);
        GC.KeepAlive(this);
        return r;
    }

    internal int ImportInternal(ManagedImage image, bool b, bool e, bool g)
    {
        int r = ImportInternal(image.Engine, b, e, g, null, false);
        GC.KeepAlive(image);
        return r;
    }
}
