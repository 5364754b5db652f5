/*
 * Script operator that yields the character count of its string argument; Evaluate defers to a
 * static helper that needs no instance.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue;

internal sealed class StringLengthFunction : OperatorBase
{
	
	public override String ToString()
	{
		return "StringLength";

	}

	

	public override OperatorKind Kind() { return OperatorKind.StringLength; }

	#region Extract

	

	public override ScriptValue Evaluate(EvalContext b)
	{
		return EvaluateLength(b);
	}

	public static ScriptValue EvaluateLength(EvalContext b)
	{

		String __input;
		ScriptValue __result = b.usg(out __input);
 
		// A non-null value from usg goes through ury and __input is not used; otherwise the
		// length, 5 for "hello", goes through urs.
		if (__result!=null) return b.ury(__result);
		return b.urs(__input.Length);}

	#endregion //Extract
}
