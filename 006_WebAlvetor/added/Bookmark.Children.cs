// LoadChildren resolves a bookmark's comma-separated child ids against its collection.
internal partial class Bookmark
{
    internal static Bookmark[] ResolveChildren(int[] ids, ObjectCollection soup)
    {
        return ResolveAll<Bookmark>(ids, soup);
    }
}
