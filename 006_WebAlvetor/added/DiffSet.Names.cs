// Restored for the build: the text field's removeMovieClip (Expression2.6) calls `set.Render(evaluator, parent, owner)`
// where the sprite's identical statement (Expression2.4) calls `set.ApplyHit(evaluator, parent, owner)`, the one member
// of that parameter list (see NamedChildContainer.Names.cs).
internal sealed partial class DiffSet
{
	public bool Render(Evaluator2 evaluator, NamedChildContainer container, AtomBase atom)
	{
		return ApplyHit(evaluator, container, atom);
	}
}
