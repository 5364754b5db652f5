/*
 * Narrows the color-space element to list or name atoms and otherwise inherits everything from
 * ColorSpaceElement.
 */
using WebAlvetor;
using System.Runtime.CompilerServices;
internal sealed class TypedElementFilter : ColorSpaceElement
{
	public TypedElementFilter() : base()
	{
	}
	/// <summary>
	/// This constructor goes through the IsValid override, so any atom that is neither AtomList nor
	/// NameAtom throws ArgumentException. The context-only constructor below uses a different
	/// check.
	/// </summary>
	public TypedElementFilter(WebAlvetor.IG.Atoms.Atom a, ParseContext b) : this()
	{
		if (!this.IsValid(a,b))
			throw new System.ArgumentException(StringTable.adwg(1990498551));
	}
	public TypedElementFilter(ParseContext a) : this()
	{
		if (!this.__nd9102399f31803ef01d79549(a))
			throw new System.ArgumentException(StringTable.adwg(1990500139));
	}
	public TypedElementFilter(WebAlvetor.IG.Elements.Element a, InitMode b = 0) : this()
	{
		if (b == InitMode.AtomicArray)
			this.algc(true);
		if (b == InitMode.AtomicArrayElement)
			this.algc(false);
		this.__ne206b58d82add01ce440cdd3(a.algm());
	}
	public override bool IsValid(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
	{
		bool h=base.IsValid(a,b);
		return (h)&&((this.algo() is AtomList)||(this.algo() is NameAtom));
	}
}
