/*
 * Builds resource resolvers that step from an indirect object to the dictionary stored under one
 * key, using a delegate that turns an atom into an operation queue. CreateResolver resolves that
 * entry and then returns a new ChainedResolver, the given chain, or a NullGlyphCache. Subclasses
 * supply Index, Name and Parent.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal abstract class ResolverBase : ResourceResolver
{
	internal delegate OperationQueue AtomResolveDelegate(Atom p0, out Atom p1, ref bool p2);

	private AtomResolveDelegate resolveAtom;

	public abstract int Index();

	public abstract string Name();

	public abstract DictAtom Parent();

	protected ResolverBase(AtomResolveDelegate a)
	{
		resolveAtom = a;
	}

	public override ResourceResolver ResolveParent(IndirectObject a, out ResourceResolver.SavedResolverState b)
	{
		// The saved state records only this resolver, and RestoreState does nothing; if no new
		// resolver comes back, this one is kept.
		b = new ResourceResolver.SavedResolverState(this, null);
		return CreateResolver(resolveAtom, a, null) ?? this;
	}

	protected override void RestoreState(object a)
	{
	}

	protected override IndirectObject ToResourceObject(ref Atom a)
	{
		return ToResourceObject(resolveAtom, ref a);
	}

	private static IndirectObject ToResourceObject(AtomResolveDelegate a, ref Atom b)
	{
		bool p = false;
		// The delegate may replace b through its out parameter. When it returns a queue, b becomes
		// the queue's RootAtom and the queue's Source is returned.
		OperationQueue g = a(b, out b, ref p);
		if (g == null)
		{
			return null;
		}
		b = g.RootAtom;
		return g.Source;
	}

	public static ResolverBase CreateResolver(AtomResolveDelegate a, IndirectObject b, ChainedResolver e)
	{
		if (b.Content is DictAtom dict)
		{
			Atom a2 = dict[ManifestStrings.ResolveString(-42045604)];
			IndirectObject parentObject = ToResourceObject(a, ref a2);
			if (PdfLexerBase.IsNullOrReferenceAtom(a2))
			{
				return e;
			}
			if (a2 is DictAtom parentDict && parentDict.Count > 0)
			{
				// When the parent has no indirect object of its own, the chain is identified by
				// the child's ObjectId together with the key name.
				if (parentObject == null)
				{
					return new ChainedResolver(a, parentDict, b.ObjectId, ManifestStrings.ResolveString(-42045604), e);
				}
				return new ChainedResolver(a, parentDict, parentObject.ObjectId, null, e);
			}
			// If the parent is empty or not a dictionary, the existing chain is kept, or a
			// NullGlyphCache for this object is started when there is none.
			ResolverBase fallback = e;
			if (e == null)
			{
				fallback = new NullGlyphCache(a, b.ObjectId);
			}
			return fallback;
		}
		return e;
	}
}
