using System;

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
