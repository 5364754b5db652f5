// The flags CharacterMapBase.LoadMaps/LoadLigatureMap take.
internal abstract partial class ResourceBase
{
    [System.Flags]
    internal enum LoadFlags
    {
        Font = 1 << 0,
        IS_DEFAULT = 1 << 1,
        IS_SUBST = 1 << 2,
    }
}
