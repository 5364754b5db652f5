/*
 * Element with a kind string plus a header and two column layouts, each written under its own
 * fixed key. Serialize writes the base properties, then the kind only when it is set and differs
 * from a fixed table string, then each child's own serialization. GetPropertyCode gives all four
 * keys the Standard code when the base returns none. The kind is read and written through
 * GetString and SetString under one shared key, while Reset clears only the three cached child
 * fields.
 */
#nullable enable

using System;
using System.Diagnostics;

#region Classes

internal sealed partial class ContainerElement6 : WebAlvetor.IG.Elements.Element
{
	#region Private fields

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected HeaderPart header;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColumnLayout firstColumn;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColumnLayout secondColumn;
	#endregion

	#region Constructors
	#region Public constructors

	public ContainerElement6() : base() { }
	public ContainerElement6(WebAlvetor.IG.Atoms.Atom atom,ParseContext context) : this() { if (!IsSupported(atom,context)) throw new System.ArgumentException(StringTable.Get(1990498551)); }
	public ContainerElement6(ParseContext context) : this() { if (!IsSupported(context)) throw new System.ArgumentException(StringTable.Get(1990500139)); }
	public ContainerElement6(WebAlvetor.IG.Elements.Element copy,InitMode depth = InitMode.Default) : this()
	{
		// InitMode.Default keeps whatever deep setting the parameterless constructor left.
		if (depth == InitMode.Deep) SetDeep(true);
		if (depth == InitMode.Shallow) SetDeep(false);
		MustKeepKids(copy.GetSource());
	}
	#endregion

	#endregion

	#region Public methods

	public override bool IsSupported(WebAlvetor.IG.Atoms.Atom atomKey,ParseContext context) { return base.IsSupported(atomKey,context) && (Parent() is AtomDictionary); }
	public override ElementFlags GetPropertyCode(string name)
	{
		ElementFlags info = base.GetPropertyCode(name);
		if (info != 0) return info;
		if (name == StringTable.Get(1990524616)
			|| name == StringTable.Get(1990478015)
			|| name == StringTable.Get(1990478016)
			|| name == StringTable.Get(1990497683))
			info = ElementFlags.Standard;
		return info;
	}
	 
	public override void Serialize(ElementWriter output)
	{
		try
		{
			// An early return still passes through finally, so the lock is released and
			// FinishWrite runs.
			if(output.Begin((WebAlvetor.IG.Elements.Element)this) == false) return;
			base.Serialize(output);
			Lock(output);
			output.Begin(StringTable.Get(1990524616));
			string temp;
			temp = GetKind();
			// A null kind, or one equal to that table string, writes nothing after its key.
			if (temp != StringTable.Get(1990482348) && temp != null) output.PropAtom(temp);
			output.Begin(StringTable.Get(1990478015));
			HeaderPart tempBase0 = GetHeader();
			if (tempBase0 != null) tempBase0.Serialize(output);
			output.Begin(StringTable.Get(1990478016));
			ColumnLayout tempBase1 = GetFirstColumn();
			if (tempBase1 != null) tempBase1.Serialize(output);
			output.Begin(StringTable.Get(1990497683));
			ColumnLayout tempBase2 = GetSecondColumn();
			if (tempBase2 != null) tempBase2.Serialize(output);
		}
		catch (Exception invalidWriteTest)
		{
			// An exception ends the write at the failing key and goes to InvalidWrite, not to the
			// caller.
			output.InvalidWrite(this,invalidWriteTest);
		}
		finally
		{
			Lock(null);
			output.FinishWrite(this);
		}
	}
	public string GetKind() { return GetString(StringTable.Get(1990524616)); }
	public void SetKind(string value) { SetString(StringTable.Get(1990524616),value); }
	public override void Reset()
	{
		base.Reset();
		header = null;
		firstColumn = null;
		secondColumn = null;
	}
	#endregion
}
#endregion
