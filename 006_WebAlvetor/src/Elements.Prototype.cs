/// <summary>
/// An abstract atom that carries a target, a width, a height, a label and a format. The copy
/// constructor copies all five fields. CreateCopy delegates to the subclass's Copy, and the paint
/// index is the Width value.
/// </summary>
internal abstract class BaseOperand : AtomBase
{
    public PlaceFlags Target = default;

    public ushort Width = 0;

    public string Label = null;

    public ushort Height = 0;

    public ProcessingState Format = default;

    public abstract BaseOperand Copy();

    public BaseOperand() : base()
    {
    }

    public BaseOperand(AtomBase prototype) : base(prototype)
    {
    }

    public BaseOperand(BaseOperand prototype) : base(prototype)
    {
        Target = prototype.Target;
        Width = prototype.Width;
        Label = prototype.Label;
        Height = prototype.Height;
        Format = prototype.Format;
    }

    public override ushort GetPaintIndex()
    {
        return Width;
    }

    protected override AtomBase CreateCopy()
    {
        return Copy();
    }
}
