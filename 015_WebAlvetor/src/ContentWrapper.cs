/*
 * Holds one ColorSpaceElement child. The atom constructor accepts only what passes the base
 * IsValid and has an algo() that is an AtomList or a NameAtom. GetFlagFor fills in 4 for any key
 * the base leaves at 0. Serialize passes one key to the writer and then writes the child returned
 * by fqe.
 */
using System;
using System.Runtime.CompilerServices;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContentWrapper : ColorSpaceElement
{
	public ContentWrapper() {}

	public ContentWrapper(Atom atom, ParseContext context) : this()
	{
		if (! IsValid(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551));
	}

	public ContentWrapper(ParseContext context) : this()
	{
		if (! __nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139));
	}

	public ContentWrapper(Element source, InitMode mode = 0) : this()
	{
		// CopyAttached calls algc(true) and NewObject calls algc(false). Other modes make neither
		// call, and the parameterless constructor sets nothing.
		if (mode == InitMode.CopyAttached) algc(true);
		if (mode == InitMode.NewObject) algc(false);
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	public override bool IsValid(Atom atom, ParseContext context) 
		=> base.IsValid(atom, context) && (algo() is AtomList || algo() is NameAtom);

	public override ElementFlags GetFlagFor(string key)
	{
		ElementFlags flags = base.GetFlagFor(key);
		if (flags != 0) return flags;
		// Because a zero base result becomes 4, this method never returns 0.
		return (ElementFlags) 4;
	}

	public override void Serialize(ElementWriter writer)
	{
		try
		{
			if (! writer.__n44b977c5a62e178b77d1971d(this)) return;
			base.Serialize(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477429));
			ColorSpaceElement content = fqe();
			if (content != null) content.Serialize(writer);
		}
		catch (System.Exception ex) { writer.__n5af374e949600c2c55db5594(this, ex); }
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	private static class WrapperDelegateCache
	{
		public static Element.ElementDefault Default;
	}
}
