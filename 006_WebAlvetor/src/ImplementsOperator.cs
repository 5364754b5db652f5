/*
 * Script operator that pops a target function and a counted list of functions, then stores that
 * list on a script object read from a resolved member of the target.
 */
using FunctionObject = Expression2.FunctionObject;

sealed internal class ImplementsOperator : Operation {

	public ImplementsOperator() {}

	public override string ToString() { return ManifestStrings.ResolveString(-42061949); }
	public override OperatorKind Kind() { return OperatorKind.ImplementsOp; }
	
	/// <summary>
	/// Once the count is known, the operator keeps popping values after an earlier error until
	/// count values are taken or a pop fails, and it returns the first error. Every popped value
	/// must be a FunctionObject. A count of 0 or less returns without assigning Elements.
	/// </summary>
	public override Expression2 Accept(Evaluator2 context) { Expression2 ret, error, result, each; FunctionObject key; Expression2.ScriptObject owner, child; int count; bool onStack; ret = context.PopTwo(out error, out result); if(ret != null) return ret; ret = error.ToFlagAndCount(context, out onStack, out count); if(ret != null) return ret; owner = null; if(ret == null) { key = result as FunctionObject; if(key == null) ret = context.CreateQuotedError(false, ManifestStrings.ResolveString(-42061936)); else { ret = key.GetValue(context, key, ManifestStrings.ResolveString(-42047657), out each, out child); if(ret == null) { owner = each as Expression2.ScriptObject; if(owner == null) ret = context.CreateQuotedError(false, ManifestStrings.ResolveString(-42061936)); } } } if(count <= 0) return ret; FunctionObject[] chain = ret == null ? new FunctionObject[count] : null; for(int index = 0; index < count; index++) { Expression2 up = context.PopValue(out each); if(up != null) return ret == null ? up : ret; if(ret == null) { chain[index] = each as FunctionObject; if(chain[index] == null) ret = context.CreateQuotedError(false, ManifestStrings.ResolveString(-42061936)); } } if(ret != null) return ret; owner.Elements = chain; return null; }
}
