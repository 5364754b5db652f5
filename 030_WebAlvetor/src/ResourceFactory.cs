/// <summary>
/// An indexed resource whose items pair each table entry with the color at the same index in
/// Resources. Neither the factory nor its items report being scaled.
/// </summary>
internal sealed class ResourceFactory : IndexedResource
{
    private sealed class ResourceEntry : IndexedResource.Entry, IRenderableSource, IScaledSource, IIndexedSource2
    {
        public ArgbColor Owner;

        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsScaled()
        {
            return false;
        }

        ArgbColor IRenderableSource.GetContent()
        {
            return this.Owner;
        }
    }

    public ColorPalette Resources;

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsScaled()
    {
        return false;
    }

    public override IScaledSource GetItemAt(ushort index)
    {
        // Each call builds a fresh entry, so index n gives Table.GetAt(n) together with
        // Resources.GetColor(n).
        return new ResourceFactory.ResourceEntry() {Source = this.Table.GetAt(index), Owner = this.Resources.GetColor(index)};
    }
}
