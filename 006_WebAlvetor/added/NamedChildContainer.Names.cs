// Restored for the build: a container's members read under other names.
// - GetDiffSet() / GetImageRenderer(): its one DiffSet, GetChildSet() (StatefulNode returns its tracker there). The
//   script's removeMovieClip for a sprite (Expression2.4) and for a text field (Expression2.6) are the same statement
//   (parent present, owner clipped, depth strictly between 16384 and 1064960) ending in
//   `GetParent().GetDiffSet().ApplyHit(evaluator, parent, owner)` and `GetParent().GetImageRenderer().Render(evaluator,
//   parent, owner)`: the same set, and Render is ApplyHit (DiffSet.Names.cs).
// - CreateSession(): ExpressionWrapper's session comes from its container; the container's one ScriptDocument is
//   GetStyle() (StatefulNode returns its layer set's owner document there).
// - GetScriptValue(): the root/parent registers of a script frame hold the clip's script object: the container's
//   Context, GetContext() (the object its FindTarget/ApplyTarget look members up in).
internal abstract partial class NamedChildContainer
{
	public DiffSet GetDiffSet() { return GetChildSet(); }

	public DiffSet GetImageRenderer() { return GetChildSet(); }

	public ScriptDocument CreateSession() { return GetStyle(); }

	public Expression2.ScriptObject GetScriptValue() { return GetContext(); }
}
