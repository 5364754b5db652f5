/*
 * Element accepted only over a dictionary or text atom. Its constructors build it from an atom, a
 * parse context or another element's context, and throw ArgumentException when the check fails.
 */
using System;
using WebAlvetor.IG;

internal class ContentElement7 : WebAlvetor.IG.Elements.Element
{

	public ContentElement7() : base()
	{
		algc(true);
	}

	public ContentElement7(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
	{
		if (!Validate(atom, context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public ContentElement7(ParseContext context) : this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public ContentElement7(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.kd) : this()
	{
		// Mode cs or ce overrides the algc(true) already made by the default constructor; kd keeps
		// it.
		if (mode == InitMode.cs)
		{
			algc(true);
		}
		if (mode == InitMode.ce)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	public override bool Validate(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
	{
		// Because && short-circuits, the atom's type is tested only after the base validation
		// passes.
		return base.Validate(atom, context) && (algo() is AtomDictionary || algo() is TextAtom);
	}

	public override void ClearReferences()
	{
		base.ClearReferences();
	}
}
