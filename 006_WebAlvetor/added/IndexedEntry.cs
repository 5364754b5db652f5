internal abstract partial class IndexedEntry : CoreBase
{
    public ushort Index;
}
