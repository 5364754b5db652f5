internal sealed partial class DiffSet
{
	public bool Render(Evaluator2 evaluator, NamedChildContainer container, AtomBase atom)
	{
		return ApplyHit(evaluator, container, atom);
	}
}
