// Restored for the build: missing from every copy; its members follow from the callers. Every subclass
// overrides the abstract members below.
internal abstract partial class OperatorBase
{
    public abstract ElementKind2 GetKind();
}
