// Restored for the build: the flags CharacterMapBase.LoadMaps/LoadLigatureMap take (missing from every copy).
// LoadMaps reads a fallback glyph only for IS_DEFAULT or IS_SUBST and the alternate glyph list only for IS_SUBST;
// FontObject, the one caller, loads its tables as a plain Font (its two calls said ResourceBase.ResourceType.Font). The
// values are only tested within this code (never cast from files or native calls): distinct bits.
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
