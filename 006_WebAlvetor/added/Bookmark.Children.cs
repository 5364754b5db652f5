// Restored for the build: Bookmark.LoadChildren resolves its comma-separated child ids against its collection with
// ResolveChildren(ids, Soup); the older copy's Bookmark does the same with its MakeArray(ids, objects) =
// MakeArray<Bookmark> (030 ABCpdf8 Objects/Bookmark.cs), which is 006's IndirectObject.ResolveAll<ObjT>.
internal partial class Bookmark
{
    internal static Bookmark[] ResolveChildren(int[] ids, ObjectCollection soup)
    {
        return ResolveAll<Bookmark>(ids, soup);
    }
}
