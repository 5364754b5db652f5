/*
 * Element with a single required label string stored under one key, accepted only beneath an
 * AtomDictionary parent. It overrides CollectNames, ResolveKey and Visit. Through these, its label
 * key is listed after the base names, resolves to Standard when the base gives 0, and is written
 * after the base's visit.
 */
#nullable enable

using System;
using System.Collections.Generic;

#region Classes

/// <summary>
/// Not sealed, so subclasses can extend its visit and its key lookup.
/// </summary>
internal class TextElement7 : WebAlvetor.IG.Elements.Element
{
	#region Constructors
	#region Public constructors

	/// <summary>
	/// Instances start deep, and InitMode.Default in the copy constructor keeps that.
	/// </summary>
	public TextElement7() : base ()
	{
		SetDeep(true);
	}
	public TextElement7(WebAlvetor.IG.Atoms.Atom atom,ParseContext context) : this() { if (!IsSupported(atom,context)) throw new System.ArgumentException(StringTable.Get(1990498551)); }
	public TextElement7(ParseContext context) : this() { if (!IsSupported(context)) throw new System.ArgumentException(StringTable.Get(1990500139)); }
	public TextElement7(WebAlvetor.IG.Elements.Element copy,InitMode depth = InitMode.Default) : this()
	{
		if (depth == InitMode.Deep) SetDeep(true);
		if (depth == InitMode.Shallow) SetDeep(false);
		MustKeepKids(copy.GetSource());
	}
	#endregion

	#endregion

	#region Public methods

	public override bool IsSupported(WebAlvetor.IG.Atoms.Atom atomKey,ParseContext context) { return base.IsSupported(atomKey,context) && (Parent() is AtomDictionary); }
	internal override void CollectNames(System.Collections.Generic.List<string> names)
	{ 
		base.CollectNames(names);
		names.AddRange(new[] {
			StringTable.Get(1990524616),
		});
	}
	 
	public override ElementFlags ResolveKey(string name)
	{
		ElementFlags info = base.ResolveKey(name);
		if (info != 0) return info;
		if (name == StringTable.Get(1990524616)) info = ElementFlags.Standard;
		return info;
	}
	 
	public override void Visit(ElementWriter output)
	{
		try
		{
			// An early return still passes through finally, releasing the lock and calling
			// FinishWrite.
			if(output.Begin((WebAlvetor.IG.Elements.Element)this) == false) return;
			base.Visit(output);
			Lock(output);
			output.Begin(StringTable.Get(1990524616));
			string temp;
			temp = GetLabel();
			// A null label is a rule error and then writes no value; a label equal to one table
			// string is not written either.
			if (temp == null) output.RuleError();
			if (temp != StringTable.Get(1990498619) && temp != null) output.PropAtom(temp);
		}
		catch (Exception invalidWriteTest)
		{
			output.InvalidWrite(this,invalidWriteTest);
		}
		finally
		{
			Lock(null);
			output.FinishWrite(this);
		}
	}
	public string GetLabel() { return GetString(StringTable.Get(1990524616)); }
	public void SetLabel(string value) { SetString(StringTable.Get(1990524616),value); }
	public override void Release()
	{
		base.Release();
	}
	#endregion
}
#endregion
