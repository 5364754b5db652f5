/*
 * Describes a sealed element backed by an AtomDictionary, with StringTable keys for a label, a
 * sort index and several child collections held in protected fields. CanHold, AddKeys and
 * GetFlagFor consult the base class first. LoadFontArray builds an ArrayElement of
 * AnnotationElement4 from an atom and creates a new list and ChildLink when the atom does not
 * resolve to a list. ResetState clears all eight child fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class PageTree : Element
{
	public PageTree()
	{
		algc(true);
	}

	public PageTree(Atom atom, ParseContext context) : this()
	{
		if (! CanHold(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551));
	}

	public PageTree(ParseContext context) : this()
	{
		if (! __nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139));
	}

	public PageTree(Element source, InitMode mode = 0) : this()
	{
		if (mode == InitMode.CopyAttached) algc(true);
		if (mode == InitMode.NewObject) algc(false);
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	/// <summary>
	/// The atom constructor throws ArgumentException unless the base check passes and algo() is an
	/// AtomDictionary.
	/// </summary>
	public override bool CanHold(Atom atom, ParseContext context) 
		=> base.CanHold(atom, context) && algo() is AtomDictionary;

	internal override void AddKeys(System.Collections.Generic.List<string> keys)
	{
		base.AddKeys(keys);
		keys.AddRange(new string [] { StringTable.adwg(1990524616), StringTable.adwg(1990471792), StringTable.adwg(1990471813), StringTable.adwg(1990471830) });
	}

	public override ElementFlags GetFlagFor(string key)
	{
		ElementFlags flags = base.GetFlagFor(key);
		if (flags != 0) return flags;
		// When the base result is zero, seven keys map to 1, three map to 4096, and any other key
		// returns 0.
		if (key == StringTable.adwg(1990524616)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990497803)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990471792)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990471813)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990471847)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990471871)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990471885)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990471830)) flags = (ElementFlags) 4096;
		else if (key == StringTable.adwg(1990471900)) flags = (ElementFlags) 4096;
		else if (key == StringTable.adwg(1990499703)) flags = (ElementFlags) 4096;
		return flags;
	}

	public string GetLabel()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetLabel(string value)
	{
		alhc(StringTable.adwg(1990524616), value);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<SectionElement> pageList;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ElementCollection2<SectionElement> pageRefs;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TypedElementList2<Element> resourceRoot;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element parentNode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected DictElement<ArrayElement<AnnotationElement4>> fontMap;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<LinkElement> annotations;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ContentElement7> widgets;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ContentElement7> hiddenWidgets;

	public System.Nullable<int> GetSortIndex()
	{
		return alhd(StringTable.adwg(1990471847));
	}

	public void SetSortIndex(System.Nullable<int> value)
	{
		alhe(StringTable.adwg(1990471847), value);
	}

	/// <summary>
	/// Returns null for a null atom, or for one that algm().nxd cannot resolve. State is cast
	/// straight to string and names the link.
	/// </summary>
	private Element LoadFontArray(Atom atom, ParseContext context, object state)
	{
		if (atom == null) return null;
		string name = (string) state;
		Atom resolved = algm().nxd(atom);
		if (resolved == null) return null;
		AtomList list = resolved as AtomList;
		// When the resolved atom is already a list and algj() exists, the original atom is passed
		// as a ReferenceAtom, which the as cast turns into null if it is not one.
		if (algj() != null && list != null) algj().__nf263c38df661fc96378e06d6(atom as ReferenceAtom);
		ChildLink link = null;
		// For a result that is not a list, a new AtomList is created, jym is called on it with the
		// original atom, and a ChildLink named by state is made. For a resolved list, the link
		// stays null.
		if (list == null)
		{
			list = new AtomList();
			list.jym(atom);
			link = new ChildLink(algr(), name, list);
		}
		ArrayElement<AnnotationElement4> result = new ArrayElement<AnnotationElement4>(list, algm());
		result.alco(link);
		// The default delegate is created on the first call and then reused from the static field.
		result.alch(PageDelegateCache.FontArrayDefault ?? (PageDelegateCache.FontArrayDefault = new Element.ElementDefault(DefaultContext.ajxg)));
		return result;
	}

	public override void ResetState()
	{
		// Base state is reset first, then all eight fields declared here are set to null.
		base.ResetState();
		pageList = null;
		pageRefs = null;
		resourceRoot = null;
		parentNode = null;
		fontMap = null;
		annotations = null;
		widgets = null;
		hiddenWidgets = null;
	}

	private static class PageDelegateCache
	{
		public static Element.ElementDefault FontArrayDefault;
		public static Element.ElementDefault SecondDefault;
		public static Element.ElementDefault ThirdDefault;
	}
}
