using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class FlagElement2 : CompositeElement5
{
	public FlagElement2()
	{
		SetOwnsAtom(true);
	}

	public FlagElement2(Atom atom, IndirectObject owner)
		: this()
	{
		if (!Initialize(atom, owner))
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
}
