// Restored for the build: missing from every copy; its members follow from the callers. An element: the
// elements hold it as a dictionary entry (read with Element.GetElement, visited with Accept), LookupTables
// lists it among the element types (built with Activator, then Initialize) and PdfObjectKinds maps it; the
// constructors are the ones every element declares (as StringValueElement2's). Its own keys are not shown:
// Accept, GetKeyKind and CollectKeys stay Element's.
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class ArrayHolder : Element
{
	public ArrayHolder()
	{
	}

	public ArrayHolder(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ArrayHolder(IndirectObject owner) : this()
	{
		if (!Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ArrayHolder(Element source, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}
}
