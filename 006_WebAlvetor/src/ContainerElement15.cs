/*
 * Element over a dictionary atom with five array-valued child keys, each backed by one of the
 * ChildrenFirst to ChildrenFifth fields. The constructors initialize from an atom or indirect
 * object, or attach to another element's document. GetKeyKind reports how each key is typed,
 * Accept walks the five arrays in a fixed order for a ContentVisitor, and ResetElements drops the
 * cached arrays. During Accept the visitor is attached to this element and to each array while
 * that array is iterated, and it is detached afterwards.
 */
#pragma warning disable CS0108 // XX hides inherited member YY.
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
#nullable disable
internal sealed partial class ContainerElement15 : WebAlvetor.IG.Elements.Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<WebAlvetor.IG.Elements.Element> ChildrenFirst;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<WebAlvetor.IG.Elements.Element> ChildrenSecond;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<WebAlvetor.IG.Elements.Element> ChildrenThird;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<WebAlvetor.IG.Elements.Element> ChildrenFourth;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<WebAlvetor.IG.Elements.Element> ChildrenFifth;

	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	public ContainerElement15()
	{
	}

	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	public ContainerElement15(Atom a, IndirectObject b) : this()
	{
		// Throws when base initialization fails or the atom is not a DictAtom; see Initialize
		// below.
		if (!Initialize(a, b))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	public ContainerElement15(IndirectObject a) : this()
	{
		if (!Initialize(a))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	public ContainerElement15(WebAlvetor.IG.Elements.Element a, CreateMode b = CreateMode.Legacy) : this()
	{
		// Copy marks the atom as owned and Move marks it as not owned. Legacy leaves the ownership
		// flag as the base set it.
		if (b == CreateMode.Copy)
		{
			SetOwnsAtom(true);
		}
		if (b == CreateMode.Move)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(a.GetDocument());
	}

	/// <summary>
	/// The check short-circuits, so the atom type is tested only after base initialization
	/// succeeds, and any atom that is not a dictionary makes the result false.
	/// </summary>
	public override bool Initialize(Atom a, IndirectObject b) => base.Initialize(a, b) && GetAtom() is DictAtom;

	public override ElementFlags GetKeyKind(string a)
	{
		ElementFlags b = base.GetKeyKind(a);
		// A non-zero kind from the base wins, so these five keys apply only to names the base does
		// not know. A name that matches none of them returns 0.
		if (b != 0)
		{
			return b;
		}
		// The first key is a single element, the second is an element array, and the last three
		// are multi-element sources.
		if (a == ManifestStrings.ResolveString(-42070790)) b = ElementFlags.Element;
		else if (a == ManifestStrings.ResolveString(-42021675)) b = ElementFlags.ElementArray;
		else if (a == ManifestStrings.ResolveString(-42021598)) b = ElementFlags.Element | ElementFlags.MultiElement | ElementFlags.Source;
		else if (a == ManifestStrings.ResolveString(-42021684)) b = ElementFlags.Element | ElementFlags.MultiElement | ElementFlags.Source;
		else if (a == ManifestStrings.ResolveString(-42021576)) b = ElementFlags.Element | ElementFlags.MultiElement | ElementFlags.Source;
		return b;
	}

	public override void Accept(ContentVisitor a)
	{
		try
		{
			// Returning here still runs the finally block, so EndElement is called even when
			// BeginElement declined the element.
			if (!a.BeginElement(this))
			{
				return;
			}
			base.Accept(a);
			SetVisitor(a);
			// BeginKey is announced for every one of the five keys, whether or not that key's
			// array is present.
			a.BeginKey(ManifestStrings.ResolveString(-42070790));
			var a2 = GetChildrenFirst();
			if (a2 != null)
			{
				int b;
				WebAlvetor.IG.Elements.Element c;
				try
				{
					// The visitor is attached for the length of the loop and cleared in finally,
					// even if a child throws.
					ChildrenFirst.SetVisitor(GetVisitor());
					int count = a2.Count;
					// Count is read once, and null entries are skipped. For example, an array of
					// three entries with a null in the middle visits two children.
					for (b = 0; b < count; b++)
					{
						c = a2[b];
						if (c != null)
						{
							c.Accept(a);
						}
					}
				}
				finally
				{
					ChildrenFirst.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42021675));
			var a3 = GetChildrenSecond();
			if (a3 != null)
			{
				int d;
				WebAlvetor.IG.Elements.Element e;
				try
				{
					ChildrenSecond.SetVisitor(GetVisitor());
					int count2 = a3.Count;
					for (d = 0; d < count2; d++)
					{
						e = a3[d];
						if (e != null)
						{
							e.Accept(a);
						}
					}
				}
				finally
				{
					ChildrenSecond.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42021598));
			var a4 = GetChildrenThird();
			if (a4 != null)
			{
				int f;
				WebAlvetor.IG.Elements.Element g;
				try
				{
					ChildrenThird.SetVisitor(GetVisitor());
					int count3 = a4.Count;
					for (f = 0; f < count3; f++)
					{
						g = a4[f];
						if (g != null)
						{
							g.Accept(a);
						}
					}
				}
				finally
				{
					ChildrenThird.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42021684));
			var a5 = GetChildrenFourth();
			if (a5 != null)
			{
				int h;
				WebAlvetor.IG.Elements.Element i;
				try
				{
					ChildrenFourth.SetVisitor(GetVisitor());
					int count4 = a5.Count;
					for (h = 0; h < count4; h++)
					{
						i = a5[h];
						if (i != null)
						{
							i.Accept(a);
						}
					}
				}
				finally
				{
					ChildrenFourth.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42021576));
			var a6 = GetChildrenFifth();
			if (a6 != null)
			{
				int j;
				WebAlvetor.IG.Elements.Element k;
				try
				{
					ChildrenFifth.SetVisitor(GetVisitor());
					int count5 = a6.Count;
					for (j = 0; j < count5; j++)
					{
						k = a6[j];
						if (k != null)
						{
							k.Accept(a);
						}
					}
				}
				finally
				{
					ChildrenFifth.SetVisitor(null);
				}
			}
		}
		catch (System.Exception ex)
		{
			// Exceptions are reported to the visitor instead of propagating, which also stops the
			// visit of the remaining keys.
			a.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public override void ResetElements()
	{
		base.ResetElements();
		ChildrenFirst = null;
		ChildrenSecond = null;
		ChildrenThird = null;
		ChildrenFourth = null;
		ChildrenFifth = null;
	}

	private static class StaticHolder
	{
		public static WebAlvetor.IG.Elements.Element.ElementFactory Cache;
	}
}
