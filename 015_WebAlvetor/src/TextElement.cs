/*
 * Models a dictionary-atom element with a string text key and one composite child, built and
 * validated the same way as the other elements. WriteTo brackets the write with begin and end
 * calls on the writer, emits the text value and then the child, and reports any exception to the
 * writer rather than throwing.
 */
using WebAlvetor.IG.Elements;

internal sealed partial class TextElement : WebAlvetor.IG.Elements.Element
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected CompositeElement6 Content;

	public TextElement()
	{
	}

	public TextElement(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
		: this()
	{
		if (!IsCompatible(a, b))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public TextElement(ParseContext a)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(a))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public TextElement(WebAlvetor.IG.Elements.Element a, InitMode b = default(InitMode))
		: this()
	{
		if (b == InitMode.Enabled)
		{
			algc(a: true);
		}
		else if (b == InitMode.Disabled)
		{
			algc(a: false);
		}
		__ne206b58d82add01ce440cdd3(a.algm());
	}

	public override bool IsCompatible(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
	{
		if (base.IsCompatible(a, b))
		{
			return algo() is AtomDictionary;
		}
		return false;
	}

	internal override void CollectKeys(System.Collections.Generic.List<string> a)
	{
		base.CollectKeys(a);
		a.AddRange(new string[1]
		{
			StringTable.adwg(1990487093)
		});
	}

	/// <summary>
	/// Beyond the base keys, only two keys are recognized, both as Known; any other string,
	/// including null, gives None when the base also returns None.
	/// </summary>
	public override ElementFlags LookupFlags(string a)
	{
		ElementFlags flags = base.LookupFlags(a);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		if (a == StringTable.adwg(1990524616))
		{
			return ElementFlags.Known;
		}
		if (a == StringTable.adwg(1990487093))
		{
			return ElementFlags.Known;
		}
		return ElementFlags.None;
	}

	public override void WriteTo(ElementWriter a)
	{
		try
		{
			if (!a.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(a);
			algk(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string text = Text();
			// The text is written only when it is non-null and differs from table entry
			// 1990484974, so a null text writes nothing for this key.
			if (!(text == StringTable.adwg(1990484974)) && text != null)
			{
				a.__nb37deacc37298ade0c624e89(text);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487093));
			CompositeElement6 element = dzu();
			if (element == null)
			{
				a.__n939bf9a9f8b22deef6899a7c();
			}
			if (element != null)
			{
				// When the child's algn() is null but this element's algj() is not, algj()'s
				// parameterless method is called before the child writes itself.
				if (element.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				element.WriteTo(a);
			}
		}
		catch (System.Exception ex)
		{
			a.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string Text()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetText(string a)
	{
		alhc(StringTable.adwg(1990524616), a);
	}

	public override void ResetFields()
	{
		base.ResetFields();
		Content = null;
	}
}
