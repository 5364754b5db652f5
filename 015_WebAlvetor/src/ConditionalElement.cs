/*
 * Acts as an If-kind expression element whose ToString wraps aadd's text in two table strings.
 * Resolve asks the context through usf first and falls back to evaluating aadd.
 */
#pragma warning disable CS1584,CS1591,CS1573

/// <summary>
/// Conditional expression element.
/// </summary>
internal sealed class ConditionalElement : cbu
{
#region Constructor.

	/// <exclude/>
	public ConditionalElement()
	{
	}

	/// <exclude/>
	public override string ToString()
	{
		return StringTable.adwg(1990508187)+aadd.ToString()+StringTable.adwg(1990520727);
	}
#endregion

#region Configuration.

	/// <exclude/>
	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind Kind()
	{
		return OperatorKind.If;
	}

#endregion

#region Partial.

/// <exclude/>
public override ScriptValue Resolve(EvalContext painter)
{
	bool exists;
	ScriptValue value = painter.usf(out exists);
	// Null with exists false yields null; null with exists true evaluates aadd through urm.
	if(value==null)
	{
		if(!exists)
			return null;
		value=painter.urm(aadd);
	}
	return value;
}
#endregion
}
