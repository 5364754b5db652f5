/*
 * A mode element over a content stream with integer width, height and level attributes, a list of
 * doubles, an array of child elements, an inner group and the base Mode value. ResolveMember
 * consults the base, then the inner group, then six Simple keys. WriteTo emits the parts in a
 * fixed key order, writing text only for mode and level and reporting absent values to the writer.
 * Reset clears the two array fields.
 */
using System; 

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements; 

internal sealed partial class GridElement : ModeElement
{
	private static class GridKeys
	{
		public static Element.ElementDefault GridKey;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> WeightArray;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<DoubleArrayElement2> Children;

	public GridElement()
	{
		algc(true);
	}

	public GridElement(Atom a, ParseContext b)
		: this()
	{
		if (!IsValidParent(a, b))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public GridElement(ParseContext a)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(a))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// Default leaves the algc(true) set by this(); only Disabled turns it off.
	/// </summary>
	public GridElement(Element a, InitMode b = InitMode.Default)
		: this()
	{
		if (b == InitMode.Enabled)
		{
			algc(true);
		}
		if (b == InitMode.Disabled)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(a.algm());
	}

	/// <summary>
	/// Passes a new ContentStream over amul to __nd9102399f31803ef01d79549 and ignores the result,
	/// unlike the ParseContext constructor, which throws when it is false.
	/// </summary>
	protected override void __ne206b58d82add01ce440cdd3(ParseContext a)
	{
		__nd9102399f31803ef01d79549(new ContentStream(a.amul));
	}

	public override bool IsValidParent(Atom a, ParseContext b)
	{
		if (base.IsValidParent(a, b))
		{
			return algq() is ContentStream;
		}
		return false;
	}

	internal override void CollectNames(System.Collections.Generic.List<string> a)
	{
		base.CollectNames(a);
		a.AddRange(new string[5]
		{
			StringTable.adwg(1990506060),
			StringTable.adwg(1990472876),
			StringTable.adwg(1990504572),
			StringTable.adwg(1990478613),
			StringTable.adwg(1990472900)
		});
	}

	public override ElementFlags ResolveMember(string a)
	{
		ElementFlags flags = base.ResolveMember(a);
		if (flags != 0)
		{
			return flags;
		}
		ElementGroup6 group = GetInnerChild();
		if (group != null)
		{
			flags = group.GetFlagsForName(a);
			if (flags != 0)
			{
				return flags;
			}
		}
		if (a == StringTable.adwg(1990506060))
		{
			flags = ElementFlags.Simple;
		}
		else if (a == StringTable.adwg(1990472876))
		{
			flags = ElementFlags.Simple;
		}
		else if (a == StringTable.adwg(1990504572))
		{
			flags = ElementFlags.Simple;
		}
		else if (a == StringTable.adwg(1990478613))
		{
			flags = ElementFlags.Simple;
		}
		else if (a == StringTable.adwg(1990520042))
		{
			flags = ElementFlags.Simple;
		}
		else if (a == StringTable.adwg(1990472900))
		{
			flags = ElementFlags.Simple;
		}
		return flags;
	}

	public override void WriteTo(ElementWriter a)
	{
		try
		{
			if (a.__n44b977c5a62e178b77d1971d(this))
			{
				base.WriteTo(a);
				algk(a);
				ElementGroup6 group = GetInnerChild();
				if (group != null)
				{
					group.WriteTo(a);
				}
				if (group == null)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990506060));
				// Mode is written only when it has a value other than 7: mode 3 writes "3", 7
				// writes nothing, and null is reported as absent.
				int? num = Mode();
				if (!num.HasValue)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				if (num.HasValue && num.GetValueOrDefault() != 7)
				{
					a.__nb37deacc37298ade0c624e89(num.ToString());
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472876));
				// Width and height are never written as text; only missing values are reported.
				if (!GetWidth().HasValue)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990504572));
				if (!GetHeight().HasValue)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478613));
				System.Collections.Generic.IList<double> list = akpu();
				if (list == null)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				if (list != null)
				{
					try
					{
						WeightArray.algk(algj());
					}
					finally
					{
						WeightArray.algk(null);
					}
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990520042));
				ArrayElement<DoubleArrayElement2> arrayElement = akpw();
				if (arrayElement != null)
				{
					int count = arrayElement.Count;
					try
					{
						// Children holds algj() only during the loop and is reset in finally; null
						// entries are skipped.
						Children.algk(algj());
						for (int i = 0; i < count; i++)
						{
							DoubleArrayElement2 child = arrayElement[i];
							if (child != null)
							{
								child.WriteTo(a);
							}
						}
					}
					finally
					{
						Children.algk(null);
					}
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472900));
				// Only levels outside 0 through 3 are written: -1 or 5 produce text, while 2 does
				// not. Lifted comparisons with null are false, so a null level is reported and
				// never written.
				int? level = GetLevel();
				if (!level.HasValue)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				if (level < 0)
				{
					a.__nb37deacc37298ade0c624e89(level.ToString());
				}
				if (level > 3)
				{
					a.__nb37deacc37298ade0c624e89(level.ToString());
				}
			}
		}
		catch (Exception exception)
		{
			a.__n5af374e949600c2c55db5594(this, exception);
		}
		finally
		{
			algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public ElementGroup6 GetInnerChild()
	{
		return alht();
	}

	/// <summary>
	/// Width, height and level share the inherited int? accessors alhd and alhe, each under its own
	/// key.
	/// </summary>
	public int? GetWidth()
	{
		return alhd(StringTable.adwg(1990472876));
	}

	public void SetWidth(int? a)
	{
		alhe(StringTable.adwg(1990472876), a);
	}

	public int? GetHeight()
	{
		return alhd(StringTable.adwg(1990504572));
	}

	public void SetHeight(int? a)
	{
		alhe(StringTable.adwg(1990504572), a);
	}

	public int? GetLevel()
	{
		return alhd(StringTable.adwg(1990472900));
	}

	public void SetLevel(int? a)
	{
		alhe(StringTable.adwg(1990472900), a);
	}

	/// <summary>
	/// The base Reset runs first, then both array fields are dropped.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		WeightArray = null;
		Children = null;
	}
}
