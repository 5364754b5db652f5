/*
 * Describes a keyed element that can hold nested sections, rows, columns, notes and single
 * children, and can attach only where algo() is an AtomDictionary. GetFlagsFor sorts member names
 * into Direct, Special, Inheritable and Indirect groups. Serialize writes every key in a fixed
 * order. Array children are written through a try/finally that sets the array's algk to algj()
 * only for the loop, and nested sections recurse through Serialize. The nested type gives the
 * debugger a view of the rows cast to SectionElement.
 */
using System;

[System.Diagnostics.DebuggerTypeProxy(typeof(SectionElement.ChildrenDebugView))]
internal sealed partial class SectionElement : WebAlvetor.IG.Elements.Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Label;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected PageElement Appearance;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Rows;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Columns;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Footer;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<SectionElement> Sections;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<ContentElement7> Notes;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected LinkElement Options;
	
	public SectionElement()
	{
		algc(true);
	}

	public SectionElement(WebAlvetor.IG.Atoms.Atom a, ParseContext b) : this()
	{
		// CanAttach adds the AtomDictionary check on algo(), so the base test alone is not enough.
		if (!CanAttach(a, b))
			throw new System.ArgumentException(cod.adwg(1990498551));
	}

	public SectionElement(ParseContext a) : this()
	{
		if (!__nd9102399f31803ef01d79549(a))
			throw new System.ArgumentException(cod.adwg(1990500139));
	}

	public SectionElement(WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default) : this()
	{
		// this() already called algc(true), so CopyNone and Default keep it true; only CopyAll
		// changes it to false.
		if (b == InitMode.CopyNone)
			algc(true);
		if (b == InitMode.CopyAll)
			algc(false);
		__ne206b58d82add01ce440cdd3(a.algm());
	}

	public override bool CanAttach(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
	{
		return base.CanAttach(a, b) && algo() is AtomDictionary;
	}

	internal override void CollectNames(System.Collections.Generic.List<string> a)
	{
		base.CollectNames(a);
		// Only the caption key and the key the label is written under are collected; GetFlagsFor
		// recognizes many more names on its own.
		a.AddRange(new string[] {
			cod.adwg(1990524646),
			cod.adwg(1990499619),
		}
		);
	}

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

		// Single-character names are settled here and never reach the longer name lists. For
		// example, "K" gives Direct, "E" gives Special, and "B" returns the base's 0.
		if (a.Length == 1)
		{
			switch (a[0])
			{
				case 'A':
				case 'C':
				case 'K':
				case 'P':
				case 'R':
				case 'S':
				case 'T':
					return ElementFlags.Direct;
				case 'E':
					return ElementFlags.Special;
			}

			return action;
		}

		// Longer names are checked in three groups: four are Direct, two are Inheritable and five
		// are Indirect; a name in none of them returns 0.
		if (a == cod.adwg(1990524616) || a == cod.adwg(1990488045) || a == cod.adwg(1990477945) || a == cod.adwg(1990478025))
		{
			return ElementFlags.Direct;
		}

		if (a == cod.adwg(1990499666) || a == cod.adwg(1990471738))
		{
			return ElementFlags.Inheritable;
		}

		if (a == cod.adwg(1990499703) || a == cod.adwg(1990497203) || a == cod.adwg(1990481875) || a == cod.adwg(1990471755) || a == cod.adwg(1990471778))
		{
			return ElementFlags.Indirect;
		}

		return action;
	}

	public override void Serialize(ElementWriter a)
	{
		try
		{
			if (!a.__n44b977c5a62e178b77d1971d((WebAlvetor.IG.Elements.Element)this))
				return;
			base.Serialize(a);
			algk(a);
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990524616));
			int count3, count8, count9, count10, count11;
			WebAlvetor.IG.Elements.Element q, rm;
			string name = GetName();
			// The name is written only when it is non-null and differs from a fixed string;
			// otherwise only its key appears.
			if (name != cod.adwg(1990482863) && name != null)
				a.__nb37deacc37298ade0c624e89(name);

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990524646));
			if (GetCaption() == null)
				a.__n939bf9a9f8b22deef6899a7c();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990499619));
			WebAlvetor.IG.Elements.Element rm1;
			if ((rm1 = GetLabel()) != null)
			{
				// When the label has no algn() and algj() exists,
				// algj().__ne3881a5bc3975940b2d1c5f9 runs first; the appearance and options
				// children use the same guard.
				if (rm1.algn() == null && algj() != null)
					algj().__ne3881a5bc3975940b2d1c5f9();
				rm1.__nb9b449f3254bc431ac4e9941(a);
			}

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990488045));
			GetSummary();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990477945));
			PageElement rm3;
			if ((rm3 = GetAppearance()) != null)
			{
				if (rm3.algn() == null && algj() != null)
					algj().__ne3881a5bc3975940b2d1c5f9();
				rm3.__nb9b449f3254bc431ac4e9941(a);
			}

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990497803));
			WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> rm4;
			if ((rm4 = GetRows()) != null)
			{
				count3 = rm4.Count;
				try
				{
					// Rows holds algj() only during the loop, and the finally clears it even if a
					// row throws; null rows are skipped. Columns, sections and notes follow the
					// same pattern.
					Rows.algk(algj());
					for (int i = 0; i < count3; i++)
					{
						q = rm4[i];
						if (q != null)
							q.__nb9b449f3254bc431ac4e9941(a);
					}
				}
				finally
				{
					Rows.algk(null);
				}
			}

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990494997));
			WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> rm5;
			if ((rm5 = GetColumns()) != null)
			{
				count8 = rm5.Count;
				try
				{
					Columns.algk(algj());
					for (int j = 0; j < count8; j++)
					{
						rm = rm5[j];
						if (rm != null)
							rm.__nb9b449f3254bc431ac4e9941(a);
					}
				}
				finally
				{
					Columns.algk(null);
				}
			}

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990499804));
			WebAlvetor.IG.Elements.Element rm6;
			if ((rm6 = GetFooter()) != null && rm6.algo() is NameAtom)
			{
				_ = ((NameAtom)rm6.algo()).Text;
			}

			// Only an object whose runtime type is a constructed ArrayElement<> passes this test,
			// so a plain Element footer writes nothing here. Its items are then written one by
			// one, skipping nulls.
			if (rm6 != null && rm6.GetType().IsGenericType && rm6.GetType().GetGenericTypeDefinition() == typeof(WebAlvetor.IG.Elements.ArrayElement<>))
			{
				System.Collections.Generic.IList<WebAlvetor.IG.Elements.Element> list;
				if ((list = (System.Collections.Generic.IList<WebAlvetor.IG.Elements.Element>)rm6) != null)
				{
					count9 = list.Count;
					for (int k = 0; k < count9; k++)
					{
						WebAlvetor.IG.Elements.Element item = list[k];
						if (item != null)
							item.__nb9b449f3254bc431ac4e9941(a);
					}
				}
			}

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990515619));
			int? rm9;
			// Only a negative priority is written: -2 writes "-2", while 3 or null write nothing
			// after the key. Both sides of the non-short-circuit & are evaluated, and a lifted
			// comparison with null is false.
			if ((rm9 = GetPriority()) < 0 & rm9 != null)
				a.__nb37deacc37298ade0c624e89(rm9.ToString());

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990515627));
			GetTooltip();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990499666));
			GetHeading();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990478025));
			GetFooterText();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990514743));
			GetHelpText();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990471738));
			GetAltText();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990481875));
			WebAlvetor.IG.Elements.ArrayElement<SectionElement> rm11;
			if ((rm11 = GetSections()) != null)
			{
				count10 = rm11.Count;
				try
				{
					Sections.algk(algj());
					for (int l = 0; l < count10; l++)
					{
						SectionElement rm12 = rm11[l];
						// Nested sections recurse through Serialize, so each one brackets its own
						// output with the writer's check and closing call.
						if (rm12 != null)
							rm12.Serialize(a);
					}
				}
				finally
				{
					Sections.algk(null);
				}
			}

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990499703));
			WebAlvetor.IG.Elements.ArrayElement<ContentElement7> rm13;
			if ((rm13 = GetNotes()) != null)
			{
				count11 = rm13.Count;
				try
				{
					Notes.algk(algj());
					for (int m = 0; m < count11; m++)
					{
						ContentElement7 rm14 = rm13[m];
						if (rm14 != null)
							rm14.__nb9b449f3254bc431ac4e9941(a);
					}
				}
				finally
				{
					Notes.algk(null);
				}
			}

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990497203));
			LinkElement rm15;
			if ((rm15 = GetOptions()) != null)
			{
				if (rm15.algn() == null && algj() != null)
					algj().__ne3881a5bc3975940b2d1c5f9();
				rm15.__nb9b449f3254bc431ac4e9941(a);
			}

			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990471755));
			GetLink();
			a.__n44b977c5a62e178b77d1971d(cod.adwg(1990471778));
			GetUrl();
			return;
		}
		catch (System.Exception ex)
		{
			// An exception from any key or child stops the rest of this element's output and is
			// passed to the writer.
			a.__n5af374e949600c2c55db5594(this, ex);
			return;
		}
		finally
		{
			// Runs on every exit, so algk is cleared and the writer's closing call is made even
			// after a declined or failed write.
			algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string? GetName()
	{
		return alhb(cod.adwg(1990524616));
	}

	public void SetName(string a)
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

	public string? GetSummary()
	{
		return alhh(cod.adwg(1990488045));
	}

	public void SetSummary(string a)
	{
		alhi(cod.adwg(1990488045), a);
	}

	public int? GetPriority()
	{
		return alhd(cod.adwg(1990515619));
	}

	public void SetPriority(int? a)
	{
		alhe(cod.adwg(1990515619), a);
	}

	public string? GetTooltip()
	{
		return alhh(cod.adwg(1990515627));
	}

	public void SetTooltip(string a)
	{
		alhi(cod.adwg(1990515627), a);
	}

	public string? GetHeading()
	{
		return alhh(cod.adwg(1990499666));
	}

	public void SetHeading(string a)
	{
		alhi(cod.adwg(1990499666), a);
	}

	public string? GetFooterText()
	{
		return alhh(cod.adwg(1990478025));
	}

	public void SetFooterText(string a)
	{
		alhi(cod.adwg(1990478025), a);
	}

	public string? GetHelpText()
	{
		return alhh(cod.adwg(1990514743));
	}

	public void SetHelpText(string a)
	{
		alhi(cod.adwg(1990514743), a);
	}

	public string? GetAltText()
	{
		return alhh(cod.adwg(1990471738));
	}

	public void SetAltText(string a)
	{
		alhi(cod.adwg(1990471738), a);
	}

	public string? GetLink()
	{
		return alhb(cod.adwg(1990471755));
	}

	public void SetLink(string a)
	{
		alhc(cod.adwg(1990471755), a);
	}

	public string? GetUrl()
	{
		return alhh(cod.adwg(1990471778));
	}

	public void SetUrl(string a)
	{
		alhi(cod.adwg(1990471778), a);
	}

	public override void Reset()
	{
		// Clears all eight child references after the base reset.
		base.Reset();
		Label = null;
		Appearance = null;
		Rows = null;
		Columns = null;
		Footer = null;
		Sections = null;
		Notes = null;
		Options = null;
	}

	/// <summary>
	/// Serves as the debugger proxy named on SectionElement, showing the rows instead of the hidden
	/// fields.
	/// </summary>
	private sealed class ChildrenDebugView
	{
		private SectionElement owner;

		public ChildrenDebugView(SectionElement a)
		{
			owner = a;
		}

		public SectionElement[] GetChildren()
		{
			// GetRows() is read again for each index, and a null rows array gives an empty result.
			int num = (owner.GetRows() != null) ? owner.GetRows().Count : 0;
			var array = new SectionElement[num];
			for (int i = 0; i < num; i++)
				array[i] = owner.GetRows()[i] as SectionElement;
			return array;
		}
	}

	private static class EventHandlers
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault? ClickHandler;

		public static WebAlvetor.IG.Elements.Element.ElementDefault? HoverHandler;

		public static WebAlvetor.IG.Elements.Element.ElementDefault? FocusHandler;

		public static WebAlvetor.IG.Elements.Element.ElementDefault? BlurHandler;
	}
}
