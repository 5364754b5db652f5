/*
 * Dictionary-valued element whose Write checks a fixed sequence of entries through an
 * ElementWriter. The sequence is a sub-element, a type name, a count, a list of (start, length)
 * pairs, an offset, a list of integers, three child elements (FormElement, BorderElement2,
 * MetadataElement3) and a string list. While a list is scanned, its matching AtomicArrayElement
 * field is pointed at algj() and then cleared in a finally block. Keyword lookup falls back from
 * the base class to the sub-element and then to a fixed name table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class StrokeStyleElement : Element
{
	private static class Defaults
	{
		public static Element.ElementDefault DefaultValue;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> DashArray;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> WidthArray;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FormElement Fill;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected BorderElement2 Stroke;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected MetadataElement3 Cap;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> Names;

	/// <summary>
	/// Construction starts with algc(true); the copying constructor may then pass false under
	/// Annotate.
	/// </summary>
	public StrokeStyleElement()
	{
		algc(true);
	}

	public StrokeStyleElement(Atom own, ParseContext vis)
		: this()
	{
		if (!Accepts(own, vis))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public StrokeStyleElement(ParseContext vis)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(vis))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public StrokeStyleElement(Element from, InitMode options = InitMode.None)
		: this()
	{
		if (options == InitMode.RefreshPath)
		{
			algc(true);
		}
		if (options == InitMode.Annotate)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(from.algm());
	}

	/// <summary>
	/// Initialization wraps the context's amul in a new ContentStream before validating it.
	/// </summary>
	protected override void __ne206b58d82add01ce440cdd3(ParseContext vis)
	{
		__nd9102399f31803ef01d79549(new ContentStream(vis.amul));
	}

	/// <summary>
	/// Accepted only when the base check passes and algo() yields an AtomDictionary.
	/// </summary>
	public override bool Accepts(Atom own, ParseContext vis)
	{
		return base.__nd9102399f31803ef01d79549(own, vis) && algo() is AtomDictionary;
	}

	internal override void CollectNames(List<string> names)
	{
		base.__ndc62295d014af4af8e78db15(names);
		names.AddRange(new string[7]
		{
			StringTable.adwg(1990524616),
			StringTable.adwg(1990497440),
			StringTable.adwg(1990488001),
			StringTable.adwg(1990524254),
			StringTable.adwg(1990488020),
			StringTable.adwg(1990488031),
			StringTable.adwg(1990488045)
		});
	}

	/// <summary>
	/// Base flags take priority, then the sub-element's, then the local table. A name matched by
	/// none of them returns 0.
	/// </summary>
	public override ElementFlags LookupKeyword(string name)
	{
		ElementFlags flags = base.__n97198a6b218792c4cc6bddab(name);
		if (flags != 0)
		{
			return flags;
		}
		ElementGroup6 sub = GetSubElement();
		if (sub != null)
		{
			flags = sub.GetFlagsForName(name);
			if (flags != 0)
			{
				return flags;
			}
		}
		if (name != null)
		{
			if (name == StringTable.adwg(1990524616) || name == StringTable.adwg(1990497440) || name == StringTable.adwg(1990488057) || name == StringTable.adwg(1990488001) || name == StringTable.adwg(1990524254) || name == StringTable.adwg(1990488020) || name == StringTable.adwg(1990488054))
			{
				flags = ElementFlags.Known;
			}
			else if (name == StringTable.adwg(1990488031) || name == StringTable.adwg(1990488045))
			{
				flags = ElementFlags.Dynamic;
			}
		}
		return flags;
	}

	public override void Write(ElementWriter engine)
	{
		try
		{
			if (!engine.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.__nb9b449f3254bc431ac4e9941(engine);
			algk(engine);
			ElementGroup6 sub = GetSubElement();
			if (sub != null)
			{
				sub.WriteTo(engine);
			}
			if (sub == null)
			{
				engine.__n939bf9a9f8b22deef6899a7c();
			}
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string typeName = GetTypeName();
			if (typeName == null)
			{
				engine.__n939bf9a9f8b22deef6899a7c();
			}
			// A type name is handed to the engine unless it is null or equals this one string.
			if (typeName != StringTable.adwg(1990487565) && typeName != null)
			{
				engine.__nb37deacc37298ade0c624e89(typeName);
			}
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497440));
			int? num4 = GetCount();
			if (!num4.HasValue)
			{
				engine.__n939bf9a9f8b22deef6899a7c();
			}
			// A present count of zero or below is handed to the engine, for example 0 or -3.
			if ((num4.GetValueOrDefault() <= 0) & num4.HasValue)
			{
				engine.__nb37deacc37298ade0c624e89(num4.ToString());
			}
			// Separately, when alhx reports this name, the count is passed regardless of its
			// value.
			if (alhx(StringTable.adwg(1990497440)))
			{
				engine.__nb37deacc37298ade0c624e89(num4.ToString());
			}
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488057));
			IList<int> list = akrh();
			if (alhx(StringTable.adwg(1990487568)))
			{
				engine.__nb37deacc37298ade0c624e89(list.ToString());
			}
			if (list != null)
			{
				int num6 = list.Count;
				// An odd count is reported as (count + 1, count), and the post-decrement drops the
				// unpaired last item. For example, 5 items are reported as (6, 5) and checked as
				// two pairs.
				if (num6 % 2 != 0)
				{
					engine.__n5db584360d07c81a5d3b3759(num6 + 1, num6--);
				}
				try
				{
					DashArray.algk(algj());
					// num7 holds the last position covered so far. Each pair needs non-negative
					// values and a start beyond num7, so [0,3,5,2] passes (covering up to 2, then
					// 6) while [0,3,2,1] stops at the start 2. Zero-length pairs do not move num7.
					int num7 = -1;
					for (int i = 0; i < num6; i += 2)
					{
						int num8 = list[i];
						int num9 = list[i + 1];
						if ((num8 < 0) | (num9 < 0) | (num7 >= num8))
						{
							engine.__nb37deacc37298ade0c624e89(list.ToString());
							break;
						}
						if (0 < num9)
						{
							num7 = num8 + num9 - 1;
						}
					}
				}
				finally
				{
					DashArray.algk(null);
				}
			}
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488001));
			int? num10 = GetOffset();
			if (alhx(StringTable.adwg(1990488001)))
			{
				engine.__nb37deacc37298ade0c624e89(num10.ToString());
			}
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524254));
			IList<int> list3 = akrl();
			if (list3 == null)
			{
				engine.__n939bf9a9f8b22deef6899a7c();
			}
			if (list3 != null)
			{
				int num11 = list3.Count;
				try
				{
					WidthArray.algk(algj());
					// Only the first negative entry is reported, and the scan stops there.
					for (int j = 0; j < num11; j++)
					{
						int num12 = list3[j];
						if (num12 < 0)
						{
							engine.__nb37deacc37298ade0c624e89(num12.ToString());
							break;
						}
					}
				}
				finally
				{
					WidthArray.algk(null);
				}
			}
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488020));
			FormElement fill = akrn();
			if (fill == null)
			{
				engine.__n939bf9a9f8b22deef6899a7c();
			}
			if (fill != null)
			{
				// If the child has no algn() value while this element's algj() exists, algj() is
				// notified before the child writes. The cap section below does the same.
				if (fill.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				fill.__nb9b449f3254bc431ac4e9941(engine);
			}
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488031));
			BorderElement2 stroke = akrp();
			if (stroke != null)
			{
				stroke.Write(engine);
			}
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488054));
			MetadataElement3 cap = akrr();
			if (cap != null)
			{
				if (cap.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				cap.Write(engine);
			}
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488045));
			IList<string> list4 = akrt();
			if (list4 != null)
			{
				int num13 = list4.Count;
				// Any length other than two is reported as (2, actual).
				if (num13 != 2)
				{
					engine.__n5db584360d07c81a5d3b3759(2, num13);
				}
				try
				{
					Names.algk(algj());
					for (int k = 0; k < num13; k++)
					{
						_ = list4[k];
					}
				}
				finally
				{
					Names.algk(null);
				}
			}
		}
		catch (Exception ex)
		{
			engine.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			algk(null);
			engine.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <summary>
	/// Typed accessors read and write named entries through the base helpers, using the same names
	/// Write checks.
	/// </summary>
	public ElementGroup6 GetSubElement()
	{
		return alht();
	}

	public string GetTypeName()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetTypeName(string value)
	{
		alhc(StringTable.adwg(1990524616), value);
	}

	public int? GetCount()
	{
		return alhd(StringTable.adwg(1990497440));
	}

	public void SetCount(int? value)
	{
		alhe(StringTable.adwg(1990497440), value);
	}

	public int? GetOffset()
	{
		return alhd(StringTable.adwg(1990488001));
	}

	public void SetOffset(int? value)
	{
		alhe(StringTable.adwg(1990488001), value);
	}

	/// <summary>
	/// Clears the six cached child fields after the base reset, so nothing from before the reset
	/// remains.
	/// </summary>
	public override void Reset()
	{
		base.__n9ef522829c44334a86576c8e();
		DashArray = null;
		WidthArray = null;
		Fill = null;
		Stroke = null;
		Cap = null;
		Names = null;
	}
}
