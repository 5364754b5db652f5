/*
 * Colour-space element backed by either an array atom or a name atom. Every key unknown to the
 * base class gets kind 4. Accept hands the base colour space to a ContentVisitor under one key and
 * reports any exception to the visitor.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class PatternCS : ColorSpaceElement2
{
	static class ContainerStyleHolder
	{
		public static Element.ElementFactory Style;
	}

	public PatternCS() : base()
	{
	}

	public PatternCS(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public PatternCS(IndirectObject owner) : this()
	{
		if (!Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public PatternCS(Element source, CreateMode mode = 0) : this()
	{
		if (mode == CreateMode.Copy)
		{
			base.SetOwnsAtom(true);
		}

		if (mode == CreateMode.Reference)
		{
			base.SetOwnsAtom(false);
		}

		AttachDocument(source.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject owner)
	{
		// Unlike the dictionary elements, binding accepts either an array atom or a name atom.
		return (base.Initialize(atom, owner)) && (((base.GetAtom()) is ArrayAtom) || ((base.GetAtom()) is NameAtom));
	}

	public override ElementFlags GetKeyKind(string key)
	{
		var query = base.GetKeyKind(key);

		if (query != 0)
		{
			return query;
		}

		// Any key the base class leaves at 0 becomes kind 4, so no key here reports 0.
		return ((ElementFlags)(4));
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}

			base.Accept(visitor);

			SetVisitor(visitor);

			visitor.BeginKey(ManifestStrings.ResolveString(-42018981));

			var query = GetBaseColorSpace();

			// Nothing is visited under the key when there is no base colour space.
			if (query != null)
			{
				query.Accept(visitor);
			}
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);

			visitor.EndElement(this);
		}
	}
}
