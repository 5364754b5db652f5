internal sealed partial class RenderOptions
{
    public Slot<IndirectObject> GetResource()
    {
        return GetEntries();
    }

    public Slot<IndirectObject> GetRootObject()
    {
        return GetEntries();
    }

    public AffineMatrix3 GetMatrix()
    {
        return GetBaseLayer();
    }
}
