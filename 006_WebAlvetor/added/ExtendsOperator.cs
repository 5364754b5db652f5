internal sealed class ExtendsOperator : Operation
{
	public override OperatorKind Kind()
	{
		return OperatorKind.Extends;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 subValue;
		Expression2 superValue;
		Expression2 error = evaluator.PopTwo(out subValue, out superValue);
		if (error != null)
		{
			return error;
		}
		Expression2.FunctionObject subclass = subValue as Expression2.FunctionObject;
		Expression2.FunctionObject superclass = superValue as Expression2.FunctionObject;
		if (subclass == null || superclass == null)
		{
			return null;
		}
		Expression2 prototypeValue;
		Expression2.ScriptObject holder;
		error = superclass.GetValue(evaluator, superclass, ManifestStrings.ResolveString(-42047657), out prototypeValue, out holder);
		if (error != null && !(error is Expression2.LabeledNode))
		{
			return error;
		}
		Expression2.ScriptObject superPrototype = prototypeValue as Expression2.ScriptObject;
		Expression2.ScriptObject prototype = superPrototype == null
			? new Expression2.ScriptObject(evaluator.GetEnvironment())
			: Expression2.ScriptObject.CreateChild(evaluator.GetEnvironment().CreateContext(), superPrototype, superclass);
		return subclass.SetValue(evaluator, ManifestStrings.ResolveString(-42047657), prototype);
	}
}
