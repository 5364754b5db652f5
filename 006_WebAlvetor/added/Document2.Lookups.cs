using System;

partial class Document2
{
    public virtual int FindNext(int id)
    {
        int r = nativeDocument.FlattenPage(id);
        GC.KeepAlive(this);
        return r;
    }

    public bool HasInfo(int id, string key) { return ReadBool(id, key); }

    internal int ImportInternal(ManagedImage image, bool b, bool e, bool g)
    {
        int r = ImportInternal(image.Engine, b, e, g, null, false);
        GC.KeepAlive(image);
        return r;
    }

    internal NativeHandle5 Catalog { get { return nativeDocument; } }

    public int FindFont(string name, TextEncoding encoding) { return AddFont(name, encoding); }

    public int GetKeyIndex(string text) { return AddObject(text); }

    public int GetObjectId(string text) { return AddObject(text); }
}
