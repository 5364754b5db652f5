// Restored for the build: missing from every copy; its members follow from the callers. Every subclass
// overrides the abstract members below. Priority: a public int field of the base (ElementDescriptor's constructor
// assigns `Priority = priority`; ExportSettings4 reads `item.Priority` on any CodeResolver and skips items whose
// priority is negative; it assigns a ChainTracker's from its running counter). ResolveCode: see its comment.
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
