internal abstract partial class OperatorBase
{
    public abstract ElementKind2 GetKind();
}
