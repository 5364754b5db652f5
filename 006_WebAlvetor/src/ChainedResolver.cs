/*
 * Looks up named resources in one resource dictionary by kind, caching each kind's category
 * dictionary in a slot array and deferring to a fallback resolver when the category or the name is
 * absent. Each result also reports, through ResourceName, the index and label of the place where
 * the category was found.
 */
using System;
using WebAlvetor.IG.Atoms;

internal sealed class ChainedResolver : ResolverBase
{
	private ResourceResolver.ResourceEntry _entry;
	private ResourceResolver.ResourceEntry[] _cache;
	private ChainedResolver _fallback;

	public ChainedResolver(ResolverBase.AtomResolveDelegate resolve, DictAtom resources, int index, string label, ChainedResolver fallback) : base(resolve)
	{
		_entry.Target = resources;
		_entry.Index = index;
		_entry.Label = label;
		_fallback = fallback;
	}

	public override int Index()
	{ return _entry.Index; }

	public override string Name()
	{ return _entry.Label; }

	public override DictAtom Parent()
	{ return _entry.Target; }

	protected override Atom LookupResource(PdfResourceKind kind, string name, out ResourceResolver.ResourceName resourceName)
	{
		int slot = (int)kind;
		DictAtom category;
		// The cache holds at least eight slots and grows to slot + 1 when a higher kind appears; a
		// new slot starts empty, so the category is looked up below.
		if (_cache == null)
		{
			_cache = new ResourceResolver.ResourceEntry[Math.Max(8, slot + 1)];
			category = null;
		}
		else if (slot >= _cache.Length)
		{
			ResourceResolver.ResourceEntry[] grown = new ResourceResolver.ResourceEntry[slot + 1];
			Array.Copy(_cache, grown, _cache.Length);
			_cache = grown;
			category = null;
		}
		else
		{
			category = _cache[slot].Target;
		}

		string categoryName = null;
		Atom atom;
		if (category == null)
		{
			// A slot with a nonzero Index but no Target records that this dictionary lacked the
			// category on an earlier call.
			if (_cache[slot].Index != 0)
			{
				if (_fallback != null)
					return _fallback.LookupResource(kind, name, out resourceName);
				resourceName = new ResourceResolver.ResourceName(_cache[slot].Index, _cache[slot].Label, null);
				return null;
			}
			categoryName = ResourceResolver.GetCategoryName(kind);
			atom = _entry.Target[categoryName];
			IndirectObject indirect = ToResourceObject(ref atom);
			category = atom as DictAtom;
			if (category == null)
			{
				if (_fallback != null)
					return _fallback.LookupResource(kind, name, out resourceName);
				_cache[slot].Index = _entry.Index;
				_cache[slot].Label = _entry.Label;
				resourceName = new ResourceResolver.ResourceName(_entry.Index, _entry.Label, null);
				return null;
			}
			// A category reached through an indirect object is labelled by that object's id; one
			// stored inline takes this resolver's own index and label.
			if (indirect != null)
			{
				_cache[slot].Index = indirect.ObjectId;
			}
			else
			{
				_cache[slot].Index = _entry.Index;
				_cache[slot].Label = _entry.Label;
			}
			_cache[slot].Target = category;
		}

		atom = category[name];
		if (atom == null && _fallback != null)
			return _fallback.LookupResource(kind, name, out resourceName);

		string foundCategory = atom != null ? (categoryName ?? ResourceResolver.GetCategoryName(kind)) : null;
		resourceName = new ResourceResolver.ResourceName(_cache[slot].Index, _cache[slot].Label, foundCategory);
		return atom;
	}
}
