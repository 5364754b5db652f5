/// <summary>
/// Abstract base storing an AttributeKind and a slot. The FlagTwo checks XOR the stored bit with
/// invert, so passing true reports a cleared flag; GetLabel defaults to null.
/// </summary>
internal abstract class FlagBase
{
    private readonly AttributeKind kind;
    public readonly int Slot;
    public abstract ItemState GetState();
    protected FlagBase(AttributeKind kind, int slot)
    {
        this.kind = kind;
        this.Slot = slot;
    }
    public bool IsFlagOneSet() => (this.kind & AttributeKind.FlagOne) != 0;
    public bool CheckFlagTwo(bool invert) => ((this.kind & AttributeKind.FlagTwo) != 0 ^ invert) == true;
    public bool IsFlagTwoSet(bool invert) => CheckFlagTwo(invert);
    public virtual string GetLabel() => null;
}
