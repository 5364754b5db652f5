// Restored for the build: the block wrapper's atom (its one AtomBase, field Atom) read under other names: Source
// (ScriptDocument.ResolveValue(evaluator, wrapper) hands `wrapper.Container, wrapper.Source` to the overload taking
// (NamedChildContainer, AtomBase source, …)), ainl (DiffSet finds the wrapper of an atom by
// `ReferenceEquals(wrapper.ainl, atom)` and otherwise resolves that atom with the same container) and Region
// (NamedChildContainer collects the targets of a resolved block from `childEntry.Region`, an IClipRegion, which
// AtomBase is).
internal sealed partial class ExpressionWrapper
{
	public AtomBase Source => Atom;

	public AtomBase ainl => Atom;

	public AtomBase Region => Atom;
}
