/*
 * Script operator that reads three operands and, only when the flag loaded from the third is true,
 * calls SetSpriteImage on the object bound from the first, passing the flag's integer and the
 * second operand's text.
 */
#nullable enable


#region OperatorBase

internal sealed class CloneSpriteAction : OperatorBase
{
	#region Public constructors

	public CloneSpriteAction() { }
	#endregion

	#region Public methods

	public override string ToString() { return StringTable.Get(1990521284); }
	public override OperatorKind GetKind() { return OperatorKind.CloneSprite; }
	public override ScriptValue Evaluate(EvalContext extent)
	{
		ScriptValue result;
		ScriptValue readNullIf, readTrueIf, readFalseIf;
		result = extent.IfRead(out readNullIf,out readTrueIf,out readFalseIf);
		if (result != null) return result;
		bool readTrue;
		int readInteger;
		result = readFalseIf.IfLoad_Flag(extent,out readTrue,out readInteger);
		if (result != null) return result;
		// A false flag ends evaluation with null and no side effect, and the string and binding
		// are then never loaded.
		if (!readTrue) return null;
		string readValue;
		result = readTrueIf.IfLoad_UTF16(extent,out readValue);
		if (result != null) return result;
		ContentStream2 specialBinding;
		result = extent.IfBindSpecial(readNullIf,out specialBinding);
		if (result != null) return result;
		if (specialBinding == null) return null;
		specialBinding.SetSpriteImage(extent, extent.BindingPerspective(), readInteger, readValue);
		return null;
	}
	#endregion
}
#endregion
