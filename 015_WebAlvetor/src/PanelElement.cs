/*
 * Describes a keyed element with string attributes and four child elements, which can attach only
 * where algo() is an AtomDictionary. CollectNames and GetFlagsFor expose its member names, and
 * Serialize writes each key in a fixed order followed by that key's value or child. Serialize
 * passes exceptions to the writer instead of throwing, and its finally always ends with the
 * writer's closing call. The parameterless constructor does not call algc, unlike the constructors
 * of the other element types.
 */
using System;

internal sealed partial class PanelElement : WebAlvetor.IG.Elements.Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected DoubleArrayElement Header;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected LayoutElement6 Body;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected NamedListElement PanelFooter;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Extra;

	public PanelElement()
	{
	}

	public PanelElement(WebAlvetor.IG.Atoms.Atom a, ParseContext b) : this()
	{
		// CanAttach also requires algo() to be an AtomDictionary, so this throws for atoms the
		// base check alone would accept.
		if (!CanAttach(a, b))
			throw new System.ArgumentException(cod.adwg(1990498551));
	}

	public PanelElement(ParseContext a) : this()
	{
		if (!__nd9102399f31803ef01d79549(a))
			throw new System.ArgumentException(cod.adwg(1990500139));
	}

	public PanelElement(WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default) : this()
	{
		// With Default, algc is never called here, since the parameterless constructor does not
		// call it either.
		if (b == InitMode.CopyNone)
			algc(true);
		if (b == InitMode.CopyAll)
			algc(false);
		__ne206b58d82add01ce440cdd3(a.algm());
	}

	public override bool CanAttach(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
	{
		// algo() is tested only after the base check passes.
		return base.CanAttach(a, b) && algo() is AtomDictionary;
	}

	internal override void CollectNames(System.Collections.Generic.List<string> a)
	{
		base.CollectNames(a);
		a.AddRange(new string[] {
			cod.adwg(1990524646),
			cod.adwg(1990475829),
			cod.adwg(1990488054),
			cod.adwg(1990475861),
			cod.adwg(1990484450),
			cod.adwg(1990475885),
		}
		);
	}

	/// <summary>
	/// Checks run in order: nonzero base flags win, a null name returns that 0 result, one key is
	/// Indirect, nine keys are Direct, and anything else returns 0.
	/// </summary>
	public override ElementFlags GetFlagsFor(string a)
	{
		ElementFlags action = base.GetFlagsFor(a);
		if (action != 0)
		{
			return action;
		}

		if (a == null)
		{
			return action;
		}

		if (a == cod.adwg(1990475937))
		{
			return ElementFlags.Indirect;
		}

		if (a == cod.adwg(1990524616) || a == cod.adwg(1990488054) || a == cod.adwg(1990475926) || a == cod.adwg(1990475885)
			|| a == cod.adwg(1990524646) || a == cod.adwg(1990475896) || a == cod.adwg(1990475829) || a == cod.adwg(1990475861)
			|| a == cod.adwg(1990484450))
		{
			return ElementFlags.Direct;
		}

		return action;
	}

	public override void Serialize(ElementWriter a)
	{
		try
		{
			// A declined element returns here, but the finally below still runs.
			if (!a.__n44b977c5a62e178b77d1971d((WebAlvetor.IG.Elements.Element)this))
				return;
			base.Serialize(a);
			algk(a);
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990524616));
			string title = GetTitle();
			// A title is written only when it is non-null and differs from a fixed string; a title
			// equal to that string leaves just the key.
			if (title != cod.adwg(1990482530) && title != null)
				a.__nb37deacc37298ade0c624e89(title);

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990524646));
			// A null caption or border produces the __n939bf9a9f8b22deef6899a7c call after its
			// key.
			if (GetCaption() == null)
				a.__n939bf9a9f8b22deef6899a7c();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990475896));
			GetColor();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990475829));
			if (GetBorder() == null)
				a.__n939bf9a9f8b22deef6899a7c();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990475926));
			GetStyleClass();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990488054));
			GetIcon();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990475861));
			DoubleArrayElement rm1;
			if ((rm1 = GetHeader()) != null)
			{
				// When the header has no algn() and algj() exists,
				// algj().__ne3881a5bc3975940b2d1c5f9 runs before the header is written.
				if (rm1.algn() == null && algj() != null)
					algj().__ne3881a5bc3975940b2d1c5f9();
				rm1.Write(a);
			}

			// This is the one key GetFlagsFor marks Indirect, and the body child is written under
			// it.
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990475937));
			LayoutElement6 rm2;
			if ((rm2 = GetBody()) != null)
				rm2.Serialize(a);

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990484450));
			NamedListElement rm3;
			if ((rm3 = GetPanelFooter()) != null)
				rm3.Write(a);

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990475885));
			WebAlvetor.IG.Elements.Element rm4;
			// Each child that is present is written after its key; an absent child leaves only the
			// key.
			if ((rm4 = GetExtra()) != null)
				rm4.__nb9b449f3254bc431ac4e9941(a);
			return;
		}
		catch (System.Exception ex)
		{
			a.__n5af374e949600c2c55db5594(this, ex);
			return;
		}
		finally
		{
			// Clears algk and closes the element with the writer on every exit, including the
			// early return and the catch.
			algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string? GetTitle()
	{
		return alhb(cod.adwg(1990524616));
	}

	public void SetTitle(string a)
	{
		alhc(cod.adwg(1990524616), a);
	}

	public string? GetCaption()
	{
		return alhb(cod.adwg(1990524646));
	}

	public void SetCaption(string a)
	{
		alhc(cod.adwg(1990524646), a);
	}

	public string? GetColor()
	{
		return alhh(cod.adwg(1990475896));
	}

	public void SetColor(string a)
	{
		alhi(cod.adwg(1990475896), a);
	}

	public string? GetBorder()
	{
		return alhh(cod.adwg(1990475829));
	}

	public void SetBorder(string a)
	{
		alhi(cod.adwg(1990475829), a);
	}

	public string? GetStyleClass()
	{
		return alhh(cod.adwg(1990475926));
	}

	public void SetStyleClass(string a)
	{
		alhi(cod.adwg(1990475926), a);
	}

	public string? GetIcon()
	{
		return alhh(cod.adwg(1990488054));
	}

	public void SetIcon(string a)
	{
		alhi(cod.adwg(1990488054), a);
	}

	public override void Reset()
	{
		base.Reset();
		// Drops all four child references after the base reset.
		Header = null;
		Body = null;
		PanelFooter = null;
		Extra = null;
	}
}
