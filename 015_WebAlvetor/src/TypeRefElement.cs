/*
 * Describes a type reference that can be parsed only from a dictionary atom. It has string slots
 * for type name, key and value and up to seven child parts. Its writer method announces each key
 * to the ElementWriter, then emits a filtered string or the child's own output, calling algk with
 * the writer at the start and null at the end. Before the Footer and Layout children are written,
 * a child whose algn() is null first causes a call on this.algj(). The reset method clears all
 * seven child fields after the base reset.
 */
using WebAlvetor;
using System.Runtime.CompilerServices;
internal sealed partial class TypeRefElement : WebAlvetor.IG.Elements.Element
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected TextValueElement Header;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected OptionListElement Body;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FieldSetElement Footer;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ElementCollection2<ElementGroup6> Items;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected bpb Style;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected StyledElement2 Layout;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected TextRecord Record;
	public TypeRefElement() : base()
	{
	}
	public TypeRefElement(WebAlvetor.IG.Atoms.Atom a, ParseContext b) : this()
	{
		if (!this.__nd9102399f31803ef01d79549(a,b))
			throw new System.ArgumentException(StringTable.adwg(1990498551));
	}
	public TypeRefElement(ParseContext a) : this()
	{
		if (!this.__nd9102399f31803ef01d79549(a))
			throw new System.ArgumentException(StringTable.adwg(1990500139));
	}
	public TypeRefElement(WebAlvetor.IG.Elements.Element a, InitMode b = 0) : this()
	{
		if (b == InitMode.AtomicArray)
			this.algc(true);
		if (b == InitMode.AtomicArrayElement)
			this.algc(false);
		this.__ne206b58d82add01ce440cdd3(a.algm());
	}
	/// <summary>
	/// Both the base check and an AtomDictionary from algo() are required. A non-dictionary atom
	/// fails even when the base check passes, so the atom constructor throws ArgumentException.
	/// </summary>
	public override bool __nd9102399f31803ef01d79549(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
	{
		bool h=base.__nd9102399f31803ef01d79549(a,b);
		return (h)&&(this.algo() is AtomDictionary);
	}
	/// <summary>
	/// The two appended keys are the same table entries used for the Footer and Layout sections,
	/// and the category lookup below classes both of them as CryptRoot.
	/// </summary>
	internal override void __ndc62295d014af4af8e78db15(System.Collections.Generic.List<string> a)
	{
		base.__ndc62295d014af4af8e78db15(a);
		a.AddRange(new string[] { StringTable.adwg(1990497317), StringTable.adwg(1990497333)});
	}
	/// <summary>
	/// Only keys the base leaves at 0 are looked up here, by length, then first character, then the
	/// whole string. A match yields either Integer or CryptRoot: the type-name and value keys
	/// become Integer, and the Footer and Layout keys become CryptRoot. Null or unmatched keys
	/// return 0.
	/// </summary>
	public override ElementFlags __n97198a6b218792c4cc6bddab(string a)
	{
		ElementFlags f=base.__n97198a6b218792c4cc6bddab(a);
		if (f != 0)
			return f;
		if(a!=null)
		{
			switch(a.Length)
			{
			case 4:
				switch(a[0])
				{
				case 'S':
					if (a==StringTable.adwg(1990497339))
						f = ElementFlags.Integer;
					break;
				case 'T':
					if (a==StringTable.adwg(1990524616))
						f = ElementFlags.Integer;
					break;
				case 'V':
					if (a==StringTable.adwg(1990497358))
						f = ElementFlags.Integer;
					break;
				}
				break;
			case 6:
				switch(a[0])
				{
				case 'C':
					if (a==StringTable.adwg(1990497382))
						f = ElementFlags.CryptRoot;
					break;
				case 'S':
					if (a==StringTable.adwg(1990497361))
						f = ElementFlags.Integer;
					break;
				}
				break;
			case 9:
				switch(a[0])
				{
				case 'N':
					if (a==StringTable.adwg(1990497317))
						f = ElementFlags.CryptRoot;
					break;
				case 'R':
					if (a==StringTable.adwg(1990524530))
						f = ElementFlags.CryptRoot;
					break;
				}
				break;
			case 1:
				if (a==StringTable.adwg(1990499597))
					f = ElementFlags.Integer;
				break;
			case 7:
				if (a==StringTable.adwg(1990497333))
					f = ElementFlags.CryptRoot;
				break;
			case 5:
				if (a==StringTable.adwg(1990497387))
					f = ElementFlags.CryptRoot;
				break;
			}
		}
		return f;
	}
	public override void __nb9b449f3254bc431ac4e9941(ElementWriter a)
	{
		try
		{
			// The finally block runs even after this early return, so the writer's closing call
			// and algk(null) always happen. Exceptions go to the writer's error method instead of
			// the caller.
			if(!a.__n44b977c5a62e178b77d1971d(this))
				return;
			base.__nb9b449f3254bc431ac4e9941(a);
			algk(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			{
				string d=this.GetTypeName();
				if ((d!=StringTable.adwg(1990496740))&&(d!=null))
					a.__nb37deacc37298ade0c624e89( d);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497361));
			{
				TextValueElement d=this.aayh();
				if(d!=null)
					d.WriteTo(a);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499597));
			this.GetKey();
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497339));
			{
				OptionListElement d=this.aayl();
				if(d!=null)
					d.__nb9b449f3254bc431ac4e9941(a);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497358));
			{
				string d=this.GetValue();
				// Value is skipped when it is null or equals any of four table strings; one of
				// them is the same entry used as the Key section's name.
				if ((d!=StringTable.adwg(1990499597))&&(d!=StringTable.adwg(1990515627))&&(d!=StringTable.adwg(1990497407))&&(d!=StringTable.adwg(1990499804))&&(d!=null))
					a.__nb37deacc37298ade0c624e89( d);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497317));
			{
				FieldSetElement d=this.aayp();
				if(d!=null)
				{
					// When the Footer child's algn() is null and this.algj() exists,
					// __ne3881a5bc3975940b2d1c5f9 is called on algj() before the child writes. The
					// Layout section repeats this step.
					if((d.algn()==null)&&(this.algj()!=null))
						this.algj().__ne3881a5bc3975940b2d1c5f9();
					d.__nb9b449f3254bc431ac4e9941(a);
				}
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524530));
			{
				// Each child type is written through its own entry point: WriteTo, Serialize,
				// WriteContent or __nb9b449f3254bc431ac4e9941.
				ElementCollection2<ElementGroup6> d=this.aayr();
				if(d!=null)
					d.WriteTo(a);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497382));
			{
				bpb d=this.aayt();
				if(d!=null)
					d.__nb9b449f3254bc431ac4e9941(a);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497333));
			{
				StyledElement2 d=this.aayv();
				if(d!=null)
				{
					if((d.algn()==null)&&(this.algj()!=null))
						this.algj().__ne3881a5bc3975940b2d1c5f9();
					d.Serialize(a);
				}
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497387));
			{
				TextRecord d=this.aayx();
				if(d!=null)
					d.WriteContent(a);
			}
		}
		catch(System.Exception ex)
		{
			a.__n5af374e949600c2c55db5594(this,ex);
		}
		finally
		{
			this.algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}
	/// <summary>
	/// TypeName and Value go through the alhb/alhc pair while Key goes through alhh/alhi. Each
	/// getter and setter pair shares one table key with the matching writer section.
	/// </summary>
	public string GetTypeName()
	{
		return this.alhb(StringTable.adwg(1990524616));
	}
	public void SetTypeName(string a)
	{
		this.alhc(StringTable.adwg(1990524616),a);
	}
	public string GetKey()
	{
		return this.alhh(StringTable.adwg(1990499597));
	}
	public void SetKey(string a)
	{
		this.alhi(StringTable.adwg(1990499597),a);
	}
	public string GetValue()
	{
		return this.alhb(StringTable.adwg(1990497358));
	}
	public void SetValue(string a)
	{
		this.alhc(StringTable.adwg(1990497358),a);
	}
	/// <summary>
	/// The base resets first; then all seven child fields are set to null so no child parts stay
	/// referenced.
	/// </summary>
	public override void __n9ef522829c44334a86576c8e()
	{
		base.__n9ef522829c44334a86576c8e();
		this.Header = null;
		this.Body = null;
		this.Footer = null;
		this.Items = null;
		this.Style = null;
		this.Layout = null;
		this.Record = null;
	}
}
