/*
 * Identity key wrapping a Color32; two keys are equal when they are the same object or both
 * BoundKeys holding equal colours.
 */
#pragma warning disable

internal sealed class BoundKey : IdentityBase
{
    private Color32 inner;

    public BoundKey(Color32 inner)
    {
        this.inner = inner;
    }

    public override bool IsEqualTo(IdentityBase other)
    {
        if ((object)other == (object)this)
            return true;
        BoundKey key = other as BoundKey;
        return key != null && key.inner == inner;
    }

    public Color32 GetInner()
    {
        return inner;
    }
}
