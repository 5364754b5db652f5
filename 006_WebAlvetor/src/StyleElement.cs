/*
 * A dictionary-backed document element with three optional entries: a string title, a nullable int
 * size and a name-valued caption. Each entry has a getter and setter on the base value store.
 * Wrapping an atom throws ArgumentException unless initialization succeeds and the atom is a
 * DictAtom. Accept visits the three keys in order and passes a non-null title to ProcessOperator
 * unless it equals one excluded string. Size and caption are only read. Any exception goes to the
 * visitor, and the element is always ended.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class StyleElement
	: Element
	{
	public StyleElement()
		: base()
		{
		}

	public StyleElement(Atom a, IndirectObject b)
		: this()
		{
if (!Initialize(a, b)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}

	public StyleElement(IndirectObject a)
		: this()
		{
if (!Initialize(a)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}

	/// <summary>
	/// The source element supplies only the document the new element attaches to; ownership is set
	/// only for Owned or NotOwned.
	/// </summary>
	public StyleElement(Element a, CreateMode b = CreateMode.Default)
		: this()
		{
if (b == CreateMode.Owned) SetOwnsAtom(true);
if (b == CreateMode.NotOwned) SetOwnsAtom(false);
AttachDocument(a.GetDocument());
		}

	public override bool Initialize(Atom a, IndirectObject b)
		{
// Fails if the base rejects the atom or the atom is not a DictAtom.
return base.Initialize(a, b) ? this.GetAtom()is DictAtom ? true : false : false;
		}

	internal override void CollectKeys(List<string> a)
		{
base.CollectKeys(a);
a.AddRange(new string[] {ManifestStrings.ResolveString(-42045466)} );
		}
public override ElementFlags GetKeyKind(string a)
		{
ElementFlags u = base.GetKeyKind(a);
// The base classification takes precedence; this type reports its own three keys as optional.
if (u != ElementFlags.None) return u;
if (a == ManifestStrings.ResolveString(-42045466))
	{
u = ElementFlags.Optional;
	}
else if (a == ManifestStrings.ResolveString(-42023019))
	{
u = ElementFlags.Optional;
	}
else if (a == ManifestStrings.ResolveString(-42022944))
	{
u = ElementFlags.Optional;
	}
return u;
		}

	public override void Accept(ContentVisitor a)
		{
try
{
// If the visitor declines the element, the finally block still clears the visitor and calls
// EndElement.
if (!a.BeginElement(this)) return;
base.Accept(a);
SetVisitor(a);
a.BeginKey(ManifestStrings.ResolveString(-42045466));
string e6 = GetTitle();
// A missing title is signalled with BeginBlock instead of an operator.
if (e6 == null)a.BeginBlock();
if (e6 != ManifestStrings.ResolveString(-42022387)
 && e6 != null) a.ProcessOperator(e6);
a.BeginKey(ManifestStrings.ResolveString(-42023019));
// Size and caption are fetched but not passed to the visitor, so only read failures can reach
// ReportError.
GetSize();
a.BeginKey(ManifestStrings.ResolveString(-42022944));
GetCaption();
}
catch (Exception e)
{
// Exceptions are reported to the visitor and not rethrown.
a.ReportError(this, e);
}
finally
{
SetVisitor(null);
a.EndElement(this);
}
		}

	public string GetTitle()
		{
return base.GetStringValue(ManifestStrings.ResolveString(-42045466));
		}

	public void SetTitle(string a)
		{
base.SetStringValue(ManifestStrings.ResolveString(-42045466), a);
		}

	public int? GetSize()
		{
return base.GetIntValue(ManifestStrings.ResolveString(-42023019));
		}

	public void SetSize(int? a)
		{
base.SetIntValue(ManifestStrings.ResolveString(-42023019), a);
		}

	public string GetCaption()
		{
return base.GetNameValue(ManifestStrings.ResolveString(-42022944));
		}

	public void SetCaption(string a)
		{
base.SetNameValue(ManifestStrings.ResolveString(-42022944), a);
		}

	public override void ResetElements()
		{
// This type caches no child arrays, so only the base reset runs.
base.ResetElements();
		}
	}
