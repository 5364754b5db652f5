/// <summary>
/// An Annotation2 built from a native handle and collection that creates its own ValueListElement3
/// bound to itself; GetSettings returns it.
/// </summary>
internal sealed class ParsedValueElement : Annotation2
{
    private ValueListElement3 settings;

    internal ParsedValueElement(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
    {
        SetSettings(new ValueListElement3(this));
    }

    public ValueListElement3 GetSettings()
    {
        return settings;
    }

    private void SetSettings(ValueListElement3 value)
    {
        settings = value;
    }
}
