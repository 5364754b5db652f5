/*
 * Appearance stream element with four keys: a text value, a string array, an element array and a
 * name value. The parameterless constructor marks the atom as owned. The other constructors
 * initialize from an atom or indirect object, or attach to another element's document. Accept
 * announces the four keys to a ContentVisitor in order, passes the text value on as an operator
 * when it qualifies, and visits the child elements.
 */
#pragma warning disable CS0108 // XX hides inherited member YY.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
#nullable disable
internal sealed partial class TextElement3 : AppearanceStream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> Names;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<WebAlvetor.IG.Elements.Element> ChildItems;

	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	public TextElement3()
	{
		// Every constructor chains here, so ownership starts as true. Only CreateMode.Move in the
		// element constructor turns it off.
		SetOwnsAtom(true);
	}

	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	public TextElement3(Atom a, IndirectObject b) : this()
	{
		if (!Initialize(a, b))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	public TextElement3(IndirectObject a) : this()
	{
		if (!Initialize(a))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	public TextElement3(WebAlvetor.IG.Elements.Element a, CreateMode b = CreateMode.Legacy) : this()
	{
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

	internal override void CollectKeys(List<string> a)
	{
		base.CollectKeys(a);
		// Only the text key is added to the collected keys, after those from the base.
		a.AddRange(new string[] { ManifestStrings.ResolveString(-42031459) });
	}

	public override ElementFlags GetKeyKind(string a)
	{
		// Base kinds take precedence. The four local keys apply only when the base returns 0, and
		// the third of them is also marked GenericEntity.
		ElementFlags b = base.GetKeyKind(a);
		if (b != 0)
		{
			return b;
		}
		if (a == ManifestStrings.ResolveString(-42031459)) b = ElementFlags.LiteralText;
		else if (a == ManifestStrings.ResolveString(-42031381)) b = ElementFlags.LiteralText;
		else if (a == ManifestStrings.ResolveString(-42031370)) b = ElementFlags.LiteralText | ElementFlags.GenericEntity;
		else if (a == ManifestStrings.ResolveString(-42031420)) b = ElementFlags.LiteralText;
		return b;
	}

	public override void Accept(ContentVisitor a)
	{
		try
		{
			if (!a.BeginElement(this))
			{
				return;
			}
			base.Accept(a);
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42031459));
			string text = GetTitle2();
			// A missing text value opens a block instead of being processed as an operator.
			if (text == null)
			{
				a.BeginBlock();
			}
			// Non-null text is forwarded as an operator unless it equals one of six excluded
			// strings.
			if (text != ManifestStrings.ResolveString(-42045617) && text != ManifestStrings.ResolveString(-42065539) && text != ManifestStrings.ResolveString(-42067375) && text != ManifestStrings.ResolveString(-42031403) && text != ManifestStrings.ResolveString(-42031323) && text != ManifestStrings.ResolveString(-42067309) && text != null)
			{
				a.ProcessOperator(text);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42031381));
			IList<string> list = GetNames();
			if (list != null)
			{
				int i;
				try
				{
					// The Names array holds the visitor while its entries are read and loses it in
					// finally.
					Names.SetVisitor(GetVisitor());
					int count = list.Count;
					for (i = 0; i < count; i++)
					{
						_ = list[i];
					}
				}
				finally
				{
					Names.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42031370));
			var a4 = GetChildItems();
			if (a4 != null)
			{
				int j;
				WebAlvetor.IG.Elements.Element k;
				try
				{
					ChildItems.SetVisitor(GetVisitor());
					int count2 = a4.Count;
					// Null child elements are skipped, and the others receive the same visitor.
					for (j = 0; j < count2; j++)
					{
						k = a4[j];
						if (k != null)
						{
							k.Accept(a);
						}
					}
				}
				finally
				{
					ChildItems.SetVisitor(null);
				}
			}
			a.BeginKey(ManifestStrings.ResolveString(-42031420));
			GetSubtitle();
		}
		catch (System.Exception ex)
		{
			// Errors go to the visitor instead of propagating. The finally block then detaches the
			// visitor and calls EndElement, including after an early return.
			a.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	/// <summary>
	/// The title and subtitle accessors share their keys with Accept. The title is read and written
	/// as a string value, and the subtitle is read and written as a name value under the fourth
	/// key.
	/// </summary>
	public string GetTitle2() => GetStringValue(ManifestStrings.ResolveString(-42031459));

	public void SetTitle2(string a) => SetStringValue(ManifestStrings.ResolveString(-42031459), a);

	public string GetSubtitle() => GetNameValue(ManifestStrings.ResolveString(-42031420));

	public void SetSubtitle(string a) => SetNameValue(ManifestStrings.ResolveString(-42031420), a);

	public override void ResetElements()
	{
		base.ResetElements();
		Names = null;
		ChildItems = null;
	}

	private static class StaticHolder
	{
		public static WebAlvetor.IG.Elements.Element.ElementFactory Cache;
	}
}
