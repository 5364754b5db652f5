/*
 * Carries a required flag and a level, passes its id to the base with a default ActionGroup, and
 * always creates the Offset node.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;


internal sealed class LayoutOffset : FlaggedBase {
public readonly bool IsRequired;
public readonly int Level;
internal LayoutOffset(int id, bool isRequired, int level) : base(default(ActionGroup), id) {  IsRequired = isRequired; Level = level; }
public override ActionKind2 CreateNode() { return ActionKind2.Offset; }
}
