/*
 * Defines an element that attaches only when algo() is an AtomDictionary and that knows four keys.
 * Two of the keys are collected as child names, and all four are recognised by LookupKind and
 * visited by WriteTo. WriteTo reports a missing label or parent and passes a present parent's
 * algn() to algj(). ClearState drops the cached parent.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class LinkedElement2 : Element
{
	#region Variables
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element cachedParent;
	#endregion Variables

	#region Constructors
	public LinkedElement2()
	{
	}

	public LinkedElement2(Atom atom, ParseContext context) : this()
	{
		if (!CanAttach(atom, context))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public LinkedElement2(ParseContext context) : this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public LinkedElement2(Element source, InitMode mode = InitMode.aa) : this()
	{
		if (mode == InitMode.jyy)
		{
			algc(true);
		}
		if (mode == InitMode.jyz)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}
	#endregion Constructors

	/// <summary>
	/// Both the base check and the AtomDictionary test on algo() must pass, otherwise the atom
	/// constructor throws ArgumentException.
	/// </summary>
	public override bool CanAttach(Atom atom, ParseContext context)
	{
		return base.CanAttach(atom, context) && algo() is AtomDictionary;
	}

	internal override void CollectChildNames(List<string> names)
	{
		base.CollectChildNames(names);
		names.AddRange(new string[] { StringTable.adwg(1990503333), StringTable.adwg(1990497220) });
	}

	/// <summary>
	/// The nested tests amount to one membership check. A base kind other than ma is returned
	/// unchanged, any of the four keys gives mb, and other names keep ma.
	/// </summary>
	public override ElementFlags LookupKind(string name)
	{
		ElementFlags kind = base.LookupKind(name);
		if (kind != ElementFlags.ma)
		{
			return kind;
		}
		if (!(name == StringTable.adwg(1990503333)))
		{
			if (!(name == StringTable.adwg(1990497220)))
			{
				if (!(name == StringTable.adwg(1990499796)))
				{
					if (name == StringTable.adwg(1990497407))
					{
						kind = ElementFlags.mb;
					}
				}
				else
				{
					kind = ElementFlags.mb;
				}
			}
			else
			{
				kind = ElementFlags.mb;
			}
		}
		else
		{
			kind = ElementFlags.mb;
		}
		return kind;
	}

	/// <summary>
	/// An early return still runs the finally cleanup, and exceptions go to
	/// __n5af374e949600c2c55db5594 instead of propagating.
	/// </summary>
	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990503333));
			if (this.GetLabel() == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497220));
			var parent = this.GetParentElement();
			if (parent == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			// algn() of the parent is forwarded only when both the parent and algj() exist; a null
			// parent was already reported above.
			if (parent != null && this.algj() != null)
			{
				this.algj().__nf263c38df661fc96378e06d6(parent.algn());
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499796));
			this.GetTitle();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497407));
			this.GetVisible();
		}
		catch (Exception e)
		{
			writer.__n5af374e949600c2c55db5594(this, e);
		}
		finally
		{
			this.algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetLabel()
	{
		return alhh(StringTable.adwg(1990503333));
	}

	public void SetLabel(string value)
	{
		alhi(StringTable.adwg(1990503333), value);
	}

	public string GetTitle()
	{
		return alhh(StringTable.adwg(1990499796));
	}

	public void SetTitle(string value)
	{
		alhi(StringTable.adwg(1990499796), value);
	}

	public bool? GetVisible()
	{
		return alhj(StringTable.adwg(1990497407));
	}

	public void SetVisible(bool? value)
	{
		alhk(StringTable.adwg(1990497407), value);
	}

	public override void ClearState()
	{
		base.ClearState();
		this.cachedParent = null;
	}
}
