/*
 * A Cnil-group atom carrying an id plus a fixed Index; CreateNode always yields Interrupt.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class IndexedAtom : FlaggedBase {
    public readonly int Index;

    public IndexedAtom(int id, int index)
        : base(ActionGroup.Cnil, id) {
        this.Index = index;
    }

    [SpecialName]
    public override ActionKind2 CreateNode() => ActionKind2.Interrupt;
}
