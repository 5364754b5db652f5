using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ListBoxField : CompositeElement5
{
	public ListBoxField()
	{
		SetOwnsAtom(true);
	}

	public ListBoxField(Atom atom, IndirectObject owner)
		: this()
	{
		if (!Initialize(atom, owner))
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
}
