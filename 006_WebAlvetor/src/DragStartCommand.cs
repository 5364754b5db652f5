/// <summary>
/// Evaluates a start-drag operation: pops a constrain flag, a lock-center flag and a target, pops a
/// rectangle as well when constrained, resolves the target to a node and passes all of it to the
/// evaluator's HandleEvent.
/// </summary>
internal sealed class DragStartCommand : Operation
{
	public DragStartCommand()
	{
	}

	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42059685);
	}

	public override OperatorKind Kind()
	{ return OperatorKind.StartDrag; }

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 constrain, lockCenter, target;
		Expression2 error = evaluator.PopThree(out constrain, out lockCenter, out target);
		if (error != null)
			return error;

		bool constrained = constrain.ToBool();
		Bounds3 bounds;
		if (!constrained)
		{
			bounds = default(Bounds3);
		}
		else
		{
			error = evaluator.PopRectangle(out bounds);
			if (error != null)
				return error;
		}

		SequenceNode node;
		error = evaluator.ResolveObject(target, out node);
		if (error != null)
			return error;
		// A target that resolves to no node ends the operation without an error.
		if (node == null)
			return null;

		evaluator.HandleEvent(node, lockCenter.ToBool(), constrained, ref bounds);
		return null;
	}
}
