/*
 * Defines an element with no state of its own that accepts an atom only when the base check passes
 * and algo() is an AtomDictionary.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal class PlainElement : Element
{
	#region Constructors
	public PlainElement()
	{
	}

	public PlainElement(Atom atom, ParseContext context) : this()
	{
		if (!CanAttach(atom, context))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public PlainElement(ParseContext context) : this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// InitMode.jyy calls algc(true) and jyz calls algc(false); the default calls neither.
	/// </summary>
	public PlainElement(Element source, InitMode mode = InitMode.aa) : this()
	{
		if (mode == InitMode.jyy)
		{
			algc(true);
		}
		if (mode == InitMode.jyz)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}
	#endregion Constructors

	public override bool CanAttach(Atom atom, ParseContext context)
	{
		return base.CanAttach(atom, context) && algo() is AtomDictionary;
	}

	public override void ClearState()
	{
		base.ClearState();
	}
}
