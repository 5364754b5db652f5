/*
 * Element holding four optional WriterElement parts, each written under its own fixed key.
 * GetPropertyCode marks those same four keys as Inheritable when the base class gives them no
 * code. Serialize writes the base properties first, then each key followed by its part. Reset
 * drops the cached parts. Building from an atom or a context throws ArgumentException when
 * IsSupported rejects it.
 */
#nullable enable

using System;
using System.Diagnostics;

#region Classes

internal sealed partial class ComponentSetElement : WebAlvetor.IG.Elements.Element
{
	#region Private fields

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WriterElement topPart;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WriterElement leftPart;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WriterElement rightPart;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WriterElement bottomPart;
	#endregion

	#region Constructors
	#region Public constructors

	public ComponentSetElement() : base() { }
	public ComponentSetElement(WebAlvetor.IG.Atoms.Atom atom,ParseContext context) : this() { if (!IsSupported(atom,context)) throw new System.ArgumentException(StringTable.Get(1990498551)); }
	public ComponentSetElement(ParseContext context) : this() { if (!IsSupported(context)) throw new System.ArgumentException(StringTable.Get(1990500139)); }
	/// <summary>
	/// InitMode.Default leaves untouched whatever deep setting the parameterless constructor left,
	/// and a null copy throws at GetSource.
	/// </summary>
	public ComponentSetElement(WebAlvetor.IG.Elements.Element copy,InitMode depth = InitMode.Default) : this()
	{
		if (depth == InitMode.Deep) SetDeep(true);
		if (depth == InitMode.Shallow) SetDeep(false);
		MustKeepKids(copy.GetSource());
	}
	#endregion

	#endregion

	#region Public methods

	/// <summary>
	/// Accepted only when the base accepts it and the current parent is an AtomDictionary.
	/// </summary>
	public override bool IsSupported(WebAlvetor.IG.Atoms.Atom atomKey,ParseContext context) { return base.IsSupported(atomKey,context) && (Parent() is AtomDictionary); }
	public override ElementFlags GetPropertyCode(string name)
	{
		ElementFlags info = base.GetPropertyCode(name);
		// A nonzero base code wins, so a base class can take over any of these four keys.
		if (info != 0) return info;
		if (name == StringTable.Get(1990497803)
			|| name == StringTable.Get(1990499796)
			|| name == StringTable.Get(1990497220)
			|| name == StringTable.Get(1990499804))
			info = ElementFlags.Inheritable;
		return info;
	}
	 
	public override void Serialize(ElementWriter output)
	{
		try
		{
			// Returning here still runs the finally block, so Lock(null) and FinishWrite are
			// called even when nothing was written.
			if(output.Begin((WebAlvetor.IG.Elements.Element)this) == false) return;
			base.Serialize(output);
			Lock(output);
			// Each key is begun even when its part is null; only the part's own output is skipped.
			output.Begin(StringTable.Get(1990497803));
			WriterElement tempBase0 = GetTopPart();
			if (tempBase0 != null) tempBase0.Write(output);
			output.Begin(StringTable.Get(1990499796));
			WriterElement tempBase1 = GetLeftPart();
			if (tempBase1 != null) tempBase1.Write(output);
			output.Begin(StringTable.Get(1990497220));
			WriterElement tempBase2 = GetRightPart();
			if (tempBase2 != null) tempBase2.Write(output);
			output.Begin(StringTable.Get(1990499804));
			WriterElement tempBase3 = GetBottomPart();
			if (tempBase3 != null) tempBase3.Write(output);
		}
		catch (Exception invalidWriteTest)
		{
			// A failure stops the remaining keys and is reported to the writer instead of being
			// thrown to the caller.
			output.InvalidWrite(this,invalidWriteTest);
		}
		finally
		{
			Lock(null);
			output.FinishWrite(this);
		}
	}
	public override void Reset()
	{
		base.Reset();
		topPart = null;
		leftPart = null;
		rightPart = null;
		bottomPart = null;
	}
	#endregion
}
#endregion
