internal sealed partial class RootWrapper
{
    public RootWrapper(ResolvedTarget target)
    {
        this.root = target;
    }

    /// <summary>
    /// Resolves the stored target on every call, whereas GetWrapped returns it unresolved.
    /// </summary>
    public ResolvedTarget GetRoot()
    {
        return this.root.Resolve();
    }

    public ResolvedTarget GetWrapped()
    {
        return this.root;
    }
}
