/*
 * Form field that adds one key of its own to the base key list and writes four named entries after
 * the base content. Write places all output between a writer check on this object and a closing
 * call made in finally. That closing call and algk(null) therefore run on early return and on
 * exception, and exceptions go to the writer instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementNode2 : FormField
{
	internal override void AddKeys(List<string> keys)
	{
		base.AddKeys(keys);
		keys.AddRange(new string[]
		{
			StringTable.adwg(1990524646)
		});
	}

	/// <summary>
	/// Consulted only when the base does not know the name, in which case four names are reported
	/// as Known.
	/// </summary>
	public override ElementFlags GetNodeType(string name)
	{
		ElementFlags result = base.GetNodeType(name);
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (name == StringTable.adwg(1990524646) || name == StringTable.adwg(1990479676) || name == StringTable.adwg(1990515627) || name == StringTable.adwg(1990479693))
		{
			result = ElementFlags.Known;
		}
		return result;
	}

	public ElementNode2()
	{
	}

	public ElementNode2(Atom atom, ParseContext context) : this()
	{
		if (!CanAttachTo(atom, context))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public ElementNode2(ParseContext context) : this()
	{
		if (!CanAttachTo(context))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// Default leaves algc untouched; only Enabled and Disabled call it.
	/// </summary>
	public ElementNode2(Element element, InitMode mode = InitMode.Default) : this()
	{
		if (mode == InitMode.Enabled)
		{
			algc(true);
		}
		if (mode == InitMode.Disabled)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(element.algm());
	}

	public override void Write(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.Write(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
			string kind = GetKind();
			// A null kind takes the writer's argument-free call, and a kind equal to the string
			// tested next is left out.
			if (kind == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (kind != StringTable.adwg(1990500288) && kind != null)
			{
				writer.__nb37deacc37298ade0c624e89(kind);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479676));
			LabelElement label = hlq();
			if (label != null)
			{
				// Before the label is serialized, algj gets its call if the label's algn is null.
				if (label.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				label.Serialize(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515627));
			GetLabel5();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479693));
			string title = GetTitle();
			// Null and the four listed values are not written.
			if (title != StringTable.adwg(1990503341) && title != StringTable.adwg(1990502789) && title != StringTable.adwg(1990479709) && title != StringTable.adwg(1990479713) && title != null)
			{
				writer.__nb37deacc37298ade0c624e89(title);
			}
		}
		catch (Exception ex)
		{
			writer.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetLabel5()
	{
		return alhh(StringTable.adwg(1990515627));
	}

	public void SetLabel5(string value)
	{
		alhi(StringTable.adwg(1990515627), value);
	}

	public string GetTitle()
	{
		return alhb(StringTable.adwg(1990479693));
	}

	public void SetTitle(string value)
	{
		alhc(StringTable.adwg(1990479693), value);
	}

	public override void Reset()
	{
		base.Reset();
		this.childNode = null;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected LabelElement childNode;
}
