internal abstract partial class CodeResolver
{
    public int Priority;

    public abstract int GetDefaultCode();
    public abstract int GetAltCode();
    public abstract int GetCode();

    /// <summary>The code an item's entry and section are keyed by: its bullet code where it has one (GetCode() is the
    /// alternate code for bullets, else 0), otherwise its default code - the choice ExportSettings4 makes in the open
    /// for an element (`elementCode = GetDefaultCode(); if bullet: elementCode = GetAltCode(); entryIndex[elementCode]`),
    /// and makes through ResolveCode() for a chain (StartSection's section id, then `entryIndex[item.ResolveCode()]`).</summary>
    public int ResolveCode()
    {
        int code = GetCode();
        return code != 0 ? code : GetDefaultCode();
    }
}
