/*
 * A dictionary-backed document element holding a string entry, an array of resource-link children
 * and an array of string labels. The constructors either wrap an existing atom or create a new
 * element attached to another element's document. Wrapping throws ArgumentException unless
 * initialization succeeds and the atom is a DictAtom. CollectKeys and GetKeyKind describe the
 * element's keys. Accept walks the keys in order for a ContentVisitor, hands any exception to the
 * visitor and always ends the element. ResetElements drops the cached child arrays.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement7
	: Element
	{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<ResourceLinkElement> childEntries;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<string> labels;

	public GroupElement7()
		: base()
		{
		}

	public GroupElement7(Atom a, IndirectObject b)
		: this()
		{
if (!Initialize(a, b)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}

	public GroupElement7(IndirectObject a)
		: this()
		{
if (!Initialize(a)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}

	/// <summary>
	/// CreateMode.Default leaves atom ownership as the base sets it; only Owned and NotOwned change
	/// it.
	/// </summary>
	public GroupElement7(Element a, CreateMode b = CreateMode.Default)
		: this()
		{
if (b == CreateMode.Owned) SetOwnsAtom(true);
if (b == CreateMode.NotOwned) SetOwnsAtom(false);
AttachDocument(a.GetDocument());
		}

	public override bool Initialize(Atom a, IndirectObject b)
		{
// True only when the base accepts the atom and that atom is a DictAtom.
return base.Initialize(a, b) ? this.GetAtom()is DictAtom ? true : false : false;
		}

	internal override void CollectKeys(List<string> a)
		{
base.CollectKeys(a);
a.AddRange(new string[] {ManifestStrings.ResolveString(-42008638), ManifestStrings.ResolveString(-42020107)} );
		}
public override ElementFlags GetKeyKind(string a)
		{
ElementFlags u = base.GetKeyKind(a);
// A non-None classification from the base wins over this type's own keys, which are all reported
// as required.
if (u != ElementFlags.None) return u;
if (a == ManifestStrings.ResolveString(-42008638))
	{
u = ElementFlags.Required;
	}
else if (a == ManifestStrings.ResolveString(-42019902))
	{
u = ElementFlags.Required;
	}
else if (a == ManifestStrings.ResolveString(-42020107))
	{
u = ElementFlags.Required;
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
a.BeginKey(ManifestStrings.ResolveString(-42008638));
string e25 = GetName10();
// A missing value is signalled with BeginBlock; a present value goes to ProcessOperator unless it
// equals one of three excluded strings.
if (e25 == null) a.BeginBlock();
if (e25 != ManifestStrings.ResolveString(-42072736)
 && e25 != ManifestStrings.ResolveString(-42020680)
 && e25 != ManifestStrings.ResolveString(-42020795)
 && e25 != null) a.ProcessOperator(e25);
a.BeginKey(ManifestStrings.ResolveString(-42019902));
ArrayElement<ResourceLinkElement> e85 = GetChildEntries();
if (e85 != null)
	{
int h = e85.Count;
try
	{
	// The visitor is set on childEntries, not on the list returned by GetChildEntries, so GetChildEntries is presumed to
	// fill childEntries first.
	childEntries.SetVisitor(GetVisitor());
	for (int n = 0; n < h; ++n)
		{
		ResourceLinkElement p = e85[n];
		if (p != null) p.Accept(a);
		}
	}
finally
	{
	childEntries.SetVisitor(null);
	}
	}
a.BeginKey(ManifestStrings.ResolveString(-42020107));
IList<string> e86 = GetLabels();
if (e86 == null) a.BeginBlock();
if (e86 != null)
	{
int h = e86.Count;
try
	{
	labels.SetVisitor(GetVisitor());
	// Each label is only read by index while the visitor is set; the values are discarded.
	for (int n = 0; n < h; ++n) _ = e86[n];
	}
finally
	{
	labels.SetVisitor(null);
	}
	}
}
catch (Exception t)
{
// Exceptions are passed to the visitor and not rethrown.
a.ReportError(this, t);
}
finally
{
SetVisitor(null);
a.EndElement(this);
}
		}

	public string GetName10()
		{
return base.GetStringValue(ManifestStrings.ResolveString(-42008638));
		}

	public void SetName(string a)
		{
base.SetStringValue(ManifestStrings.ResolveString(-42008638), a);
		}

	public override void ResetElements()
		{
base.ResetElements();
// Clearing the caches makes the next GetChildEntries or GetLabels call load them again.
childEntries = null;
labels = null;
		}
	}
