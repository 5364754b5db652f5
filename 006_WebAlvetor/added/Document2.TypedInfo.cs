using System;

// Restored for the build: the document's typed (id, key) info readers beside its typed SetInfo overloads
// (SetInfo(bool/long/double) go to NativeHandle5.SetBool/SetLong/SetDouble), over the native document's typed
// readers of the same info text (GetBoolAttribute/GetLongAttribute/GetDoubleAttribute): the callers read them as
// ReadLong (AtomAccessor), ReadNumber (ReadOptions' document adapter) and GetFlag/GetBoolOption (FormDocument, CGK,
// whose setters write the same keys with SetInfo(bool)).
internal partial class Document2
{
    public bool ReadBool(int id, string key)
    {
        bool value = nativeDocument.GetBoolAttribute(id, key);
        GC.KeepAlive(this);
        return value;
    }

    public long ReadLong(int id, string key)
    {
        long value = nativeDocument.GetLongAttribute(id, key);
        GC.KeepAlive(this);
        return value;
    }

    public double ReadNumber(int id, string key)
    {
        double value = nativeDocument.GetDoubleAttribute(id, key);
        GC.KeepAlive(this);
        return value;
    }
}
