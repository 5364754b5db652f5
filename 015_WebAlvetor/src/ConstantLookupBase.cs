/// <summary>
/// Abstract fill source whose subclasses supply a fill type and indexed child nodes.
/// </summary>
internal abstract class ConstantLookupBase : IFillSource
{
    public abstract FillType GetFillType();
    public abstract IPartNode GetChild(ushort index);
}
