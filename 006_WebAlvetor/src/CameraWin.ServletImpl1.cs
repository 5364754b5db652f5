/*
 * Plain data node derived from ValueVisitorBase. It holds a definition, a list of SourceEntry
 * items and an array of PendingBatch lists, and Holder always reports ElementKind2.DefineButton2.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ElementNode5 : ValueVisitorBase {
    public MenuTrackFlags Definition;
    public List<SourceEntry> Items;
    public List<PendingBatch>[] Groups;

    public ElementNode5()
    {
    }
    [SpecialName]
    public override ElementKind2 Holder()
    {
        return ElementKind2.DefineButton2;
    }
}
