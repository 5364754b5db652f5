/*
 * Form field carrying a kind string, a ChildElement3 child, a nullable double value and three
 * nullable flags, each stored under a string-table key through alhf/alhg or alhj/alhk. Write emits
 * the keys in a fixed order through ElementWriter. Exceptions are handed to the writer, and the
 * finally block always clears algk and calls __nc727bfa483894b81e42e2a03. Reset drops the cached
 * Child.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class RangeElement6 : FormField
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ChildElement3 Child;

	public RangeElement6()
	{
	}

	public RangeElement6(Atom atom, ParseContext context) : this()
	{
		if (!__nd9102399f31803ef01d79549(atom, context))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public RangeElement6(ParseContext context) : this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// Remove passes true to algc and PrimitiveCopy passes false; plain Copy calls neither before
	/// taking over source.algm().
	/// </summary>
	public RangeElement6(Element source, InitMode mode = InitMode.Copy) : this()
	{
		if (mode == InitMode.Remove)
		{
			algc(true);
		}
		if (mode == InitMode.PrimitiveCopy)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	internal override void AddKeys(List<string> keys)
	{
		base.AddKeys(keys);
		keys.AddRange(new string[]
		{
			StringTable.adwg(1990524646),
			StringTable.adwg(1990500284)
		});
	}

	/// <summary>
	/// Six keys map to ElementFlags.One when the base class returns Default: the two from AddKeys
	/// plus the value key and the three flag keys.
	/// </summary>
	public override ElementFlags GetNodeType(string name)
	{
		ElementFlags kind = base.GetNodeType(name);
		if (kind != ElementFlags.Default)
		{
			return kind;
		}
		if (name == StringTable.adwg(1990524646) || name == StringTable.adwg(1990500284) || name == StringTable.adwg(1990479763) || name == StringTable.adwg(1990479795) || name == StringTable.adwg(1990479866) || name == StringTable.adwg(1990475381))
		{
			kind = ElementFlags.One;
		}
		return kind;
	}

	public override void Write(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				// The early return still passes through finally, so the cleanup calls always run.
				return;
			}
			base.Write(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
			string s = GetKind();
			if (s == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			// A null kind writes only the marker. A kind equal to the child key's string is
			// skipped, and any other kind is written as text.
			if (s != StringTable.adwg(1990500284))
			{
				if (s != null)
				{
					writer.__nb37deacc37298ade0c624e89(s);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990500284));
			ChildElement3 child = erg();
			if (child == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (child != null)
			{
				// When the child has no algn() and this element has an algj(),
				// __ne3881a5bc3975940b2d1c5f9 runs on algj() before the child writes itself.
				if (child.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				child.__nb9b449f3254bc431ac4e9941(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479763));
			double? value = GetValue();
			// Lifted comparisons on a null value are false, so nothing is written. Otherwise the
			// value is written only below 0 or above 1; for example, 1.5 writes its ToString()
			// text, while 0.5 writes nothing.
			if (value < 0)
			{
				writer.__nb37deacc37298ade0c624e89(value.ToString());
			}
			if (value > 1)
			{
				writer.__nb37deacc37298ade0c624e89(value.ToString());
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479795));
			GetEnabled();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479866));
			GetVisible();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475381));
			GetReadOnly();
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

	public double? GetValue()
	{
		// Reads under the same key that Write emits and that SetValue stores to.
		return alhf(StringTable.adwg(1990479763));
	}

	public void SetValue(double? value)
	{
		alhg(StringTable.adwg(1990479763), value);
	}

	public bool? GetEnabled()
	{
		return alhj(StringTable.adwg(1990479795));
	}

	public void SetEnabled(bool? value)
	{
		alhk(StringTable.adwg(1990479795), value);
	}

	public bool? GetVisible()
	{
		return alhj(StringTable.adwg(1990479866));
	}

	public void SetVisible(bool? value)
	{
		alhk(StringTable.adwg(1990479866), value);
	}

	public bool? GetReadOnly()
	{
		return alhj(StringTable.adwg(1990475381));
	}

	public void SetReadOnly(bool? value)
	{
		alhk(StringTable.adwg(1990475381), value);
	}

	public override void Reset()
	{
		base.Reset();
		Child = null;
	}
}
