using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue;

internal sealed class LockedElement : ArrayBase
{
	/// <summary>Empty constructor.</summary>
	public LockedElement() : base()
	{
		// A new empty instance owns its own copy of the data rather than sharing it.
		algc(true);
	}
	
	/// <summary>Constructor wrapping a specific BTree.</summary>
	/// <param name="atom">The name of the Element.</param>
	/// <param name="b">The BTree to wrap.</param>
	public LockedElement(Atom atom, ParseContext b) : this()
	{
		if (!IsValid(atom, b)) throw new ArgumentException("Could not initialize element");
	}
	
	/// <summary>Constructor wrapping an existing BTree.</summary>
	/// <param name="b">The BTree to wrap.</param>
	public LockedElement(ParseContext b) : this()
	{
		// Throws when the given context cannot back this element.
		if (!__nd9102399f31803ef01d79549(b)) throw new ArgumentException("Could not initialize element");
	}
	
	/// <summary>General purpose constructor.</summary>
	/// <param name="a">The Element to copy data from.</param>
	/// <param name="copy">Whether to copy (true) or share (false) the underlying data.</param>
	public LockedElement(Element a, InitMode copy = default(InitMode)) : this()
	{
		if (copy == InitMode.Copy) algc(true);
		if (copy == InitMode.Share) algc(false);
		__ne206b58d82add01ce440cdd3(a.algm());
	}
	
	/// <dfn>Clean up: frees all resources.</dfn>
	public override void ReleaseResources()
	{
		base.ReleaseResources();

		
		
	}

}
