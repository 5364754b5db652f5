/*
 * Describes a layout element with seven lists of doubles, a text child and several scalar
 * settings, and writes them through an ElementWriter. Serialize walks the properties in a fixed
 * order and sends each table name before its value. Where the code checks for null it reports it
 * through __n939bf9a9f8b22deef6899a7c, and it writes strings only when they differ from a table
 * default. While a list is walked, its AtomicArrayElement field holds the writer's algj() through
 * algk and releases it in finally. The Get/Set pairs store scalars by table key, and ResetFields
 * drops all eight cached fields.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable CS1584,CS1591,CS1573,CS0472

/// <exclude/>
internal sealed partial class LayoutElement2 : LinkTarget
{
#region Storage.

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> StartValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> EndValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> StepValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> MinValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> MaxValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ScaleValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> OffsetValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected TextElement8 Extras;

#endregion

#region Construction.

	/// <exclude/>
	public LayoutElement2() {}
	/// <exclude/>
	public LayoutElement2(Atom eleName,ParseContext doc) : this()
	{
		if(!__nd9102399f31803ef01d79549(eleName,doc))
			throw new System.ArgumentException(StringTable.adwg(1990498551));
	}
	/// <exclude/>
	public LayoutElement2(ParseContext doc) : this()
	{
		if(!__nd9102399f31803ef01d79549(doc))
			throw new System.ArgumentException(StringTable.adwg(1990500139));
	}
	/// <exclude/>
	public LayoutElement2(Element doc,InitMode constructor=InitMode.Default) : this()
	{
		if(constructor==InitMode.Private)
			algc(true);
		if(constructor==InitMode.Protected)
			algc(false);
		__ne206b58d82add01ce440cdd3(doc.algm());
	}

#endregion

#region Configuration.

	/// <exclude/>
	internal override void AddKeys(List<string> s)
	{
		base.AddKeys(s);
		// Nine names are appended after the names the base class collects.
		s.AddRange(new string[]{StringTable.adwg(1990499613),StringTable.adwg(1990499694),StringTable.adwg(1990487409),StringTable.adwg(1990487427),StringTable.adwg(1990487418),StringTable.adwg(1990499430),StringTable.adwg(1990487462),StringTable.adwg(1990497220),StringTable.adwg(1990499605)});
	}

#endregion

#region Types.

	/// <exclude/>
	public override ElementFlags GetFlagFor(string nameAtom)
	{
		ElementFlags types=base.GetFlagFor(nameAtom);
		// Base codes take precedence; the names below, including the single letters C, P, S, U and
		// V, are Nested, and any other name returns 0.
		if(types!=0)
			return types;

		if(nameAtom==StringTable.adwg(1990524616)
			|| nameAtom==StringTable.adwg(1990499613)
			|| nameAtom==StringTable.adwg(1990499694)
			|| nameAtom==StringTable.adwg(1990499430)
			|| nameAtom==StringTable.adwg(1990487409)
			|| nameAtom==StringTable.adwg(1990487471)
			|| nameAtom==StringTable.adwg(1990487418)
			|| nameAtom==StringTable.adwg(1990487427)
			|| nameAtom==StringTable.adwg(1990487472)
			|| nameAtom==StringTable.adwg(1990487462)
			|| nameAtom==StringTable.adwg(1990487481)
			|| nameAtom==StringTable.adwg(1990487490)
			|| nameAtom=="C"
			|| nameAtom=="P"
			|| nameAtom=="S"
			|| nameAtom=="U"
			|| nameAtom=="V")
			return ElementFlags.Nested;
		return types;
	}

#endregion

#region Serialization.

	/// <exclude/>
	public override void Serialize(ElementWriter serializer)
	{
		try
		{
			if(!serializer.__n44b977c5a62e178b77d1971d(this))
				return;

			base.Serialize(serializer);

			algk(serializer);

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string s210 = GetName();
			// The name is written only when it is non-null and differs from the table default;
			// unlike the target below, a null name is not reported.
			if(s210 != StringTable.adwg(1990487516) && s210 != null)
				serializer.__nb37deacc37298ade0c624e89(s210);

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			string s211 = GetTarget();
			// A null target is reported and not written; a target equal to its default is skipped
			// without a report.
			if(s211 == null) serializer.__n939bf9a9f8b22deef6899a7c();
			if(s211 != StringTable.adwg(1990484927) && s211 != null)
				serializer.__nb37deacc37298ade0c624e89(s211);

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499694));
			IList<double> s212 = xey();
			if(s212 == null) serializer.__n939bf9a9f8b22deef6899a7c();
			// A null list is reported and skipped; otherwise each element is read by index while
			// StartValues carries the writer's algj().
			if(s212 != null)
			{
				int count = s212.Count;
				try
				{
					StartValues.algk(algj());
					for(int index=0;index<count;index++)
						_ = s212[index];
				}
				finally
				{
					// Detaches even if reading an element throws, so StartValues does not keep the
					// writer once this block exits.
					StartValues.algk(null);
				}
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487409));
			IList<double> s213 = xfa();
			if(s213 == null) serializer.__n939bf9a9f8b22deef6899a7c();
			// Same pattern as the start list, with EndValues holding the writer during the walk.
			if(s213 != null)
			{
				int count = s213.Count;
				try
				{
					EndValues.algk(algj());
					for(int index=0;index<count;index++)
						_ = s213[index];
				}
				finally
				{
					EndValues.algk(null);
				}
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487471));
			GetTitle();

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487427));
			IList<double> s214 = xfe();
			if(s214 == null) serializer.__n939bf9a9f8b22deef6899a7c();
			// Steps, minimums, maximums and scales below repeat this pattern, each with its own
			// field attached and detached around its loop.
			if(s214 != null)
			{
				int count = s214.Count;
				try
				{
					StepValues.algk(algj());
					for(int index=0;index<count;index++)
						_ = s214[index];
				}
				finally
				{
					StepValues.algk(null);
				}
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487472));
			GetCaption();

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487418));
			IList<double> s215 = xfi();
			if(s215 == null) serializer.__n939bf9a9f8b22deef6899a7c();
			if(s215 != null)
			{
				int count = s215.Count;
				try
				{
					MinValues.algk(algj());
					for(int index=0;index<count;index++)
						_ = s215[index];
				}
				finally
				{
					MinValues.algk(null);
				}
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499430));
			IList<double> s216 = xfk();
			if(s216 == null) serializer.__n939bf9a9f8b22deef6899a7c();
			if(s216 != null)
			{
				int count = s216.Count;
				try
				{
					MaxValues.algk(algj());
					for(int index=0;index<count;index++)
						_ = s216[index];
				}
				finally
				{
					MaxValues.algk(null);
				}
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487462));
			IList<double> s217 = xfm();
			if(s217 == null) serializer.__n939bf9a9f8b22deef6899a7c();
			if(s217 != null)
			{
				int count = s217.Count;
				try
				{
					ScaleValues.algk(algj());
					for(int index=0;index<count;index++)
						_ = s217[index];
				}
				finally
				{
					ScaleValues.algk(null);
				}
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487481));
			GetScale();

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499804));
			IList<double> s218 = xfq();
			// A null offset list is neither reported nor written. A non-null list should hold
			// exactly three entries; otherwise __n5db584360d07c81a5d3b3759 gets the expected 3 and
			// the actual count, and the loop still runs over the actual count.
			if(s218 != null)
			{
				int count = s218.Count;
				if(count != 3)
					serializer.__n5db584360d07c81a5d3b3759(3,count);
				try
				{
					OffsetValues.algk(algj());
					for(int index=0;index<count;index++)
					{
						double value = s218[index];
						// Each value outside 0 to 1 is written as its ToString text, and values
						// inside are not; for {0.5, 1.2, -0.1} the writer gets 1.2 and -0.1.
						if(value < 0d)
							serializer.__nb37deacc37298ade0c624e89(value.ToString());
						if(value > 1d)
							serializer.__nb37deacc37298ade0c624e89(value.ToString());
					}
				}
				finally
				{
					OffsetValues.algk(null);
				}
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497220));
			// Margin counts as missing when the nullable has no value, and unit when its string is
			// null; either case is reported, and neither value is written here.
			if(!GetMargin().HasValue) serializer.__n939bf9a9f8b22deef6899a7c();

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499605));
			if(GetUnit() == null) serializer.__n939bf9a9f8b22deef6899a7c();

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499619));
			GetOrder();

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487490));
			GetFormat();

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
			TextElement8 s219 = xga();
			// A null extras child writes nothing and is not reported; otherwise, if the child
			// lacks algn() state and algj() is set, __ne3881a5bc3975940b2d1c5f9 runs before the
			// child serializes.
			if(s219 != null)
			{
				if(s219.algn() == null && algj() != null)
					algj().__ne3881a5bc3975940b2d1c5f9();
				s219.Serialize(serializer);
			}
		}
		catch(Exception ex)
		{
			// An exception from any step, including the list walks, goes to the writer with this
			// element, and the remaining properties are not written.
			serializer.__n5af374e949600c2c55db5594(this,ex);
		}
		finally
		{
			algk(null);
			serializer.__nc727bfa483894b81e42e2a03(this);
		}
	}

#endregion

#region Partial.
	/// <exclude/>
	public string GetTitle()
	{
		// Title, caption, unit and format are strings through alhh and alhi; scale and margin are
		// nullable doubles through alhf and alhg; order is a nullable int through alhd and alhe.
		// Each getter shares one table key with its setter.
		return alhh(StringTable.adwg(1990487471));
	}
	/// <exclude/>
	public void SetTitle(string value)
	{
		alhi(StringTable.adwg(1990487471),value);
	}
	/// <exclude/>
	public string GetCaption()
	{
		return alhh(StringTable.adwg(1990487472));
	}
	/// <exclude/>
	public void SetCaption(string value)
	{
		alhi(StringTable.adwg(1990487472),value);
	}
	/// <exclude/>
	public double? GetScale()
	{
		return alhf(StringTable.adwg(1990487481));
	}
	/// <exclude/>
	public void SetScale(double? value)
	{
		alhg(StringTable.adwg(1990487481),value);
	}
	/// <exclude/>
	public double? GetMargin()
	{
		return alhf(StringTable.adwg(1990497220));
	}
	/// <exclude/>
	public void SetMargin(double? value)
	{
		alhg(StringTable.adwg(1990497220),value);
	}
	/// <exclude/>
	public string GetUnit()
	{
		return alhh(StringTable.adwg(1990499605));
	}
	/// <exclude/>
	public void SetUnit(string value)
	{
		alhi(StringTable.adwg(1990499605),value);
	}
	/// <exclude/>
	public int? GetOrder()
	{
		return alhd(StringTable.adwg(1990499619));
	}
	/// <exclude/>
	public void SetOrder(int? value)
	{
		alhe(StringTable.adwg(1990499619),value);
	}
	/// <exclude/>
	public string GetFormat()
	{
		return alhh(StringTable.adwg(1990487490));
	}
	/// <exclude/>
	public void SetFormat(string value)
	{
		alhi(StringTable.adwg(1990487490),value);
	}
#endregion

#region Above Partial.

/// <exclude/>
public override void ResetFields()
{
	// Drops all seven list fields and the text child after the base fields are reset.
	base.ResetFields();

	StartValues=null;
	EndValues=null;
	StepValues=null;
	MinValues=null;
	MaxValues=null;
	ScaleValues=null;
	OffsetValues=null;
	Extras=null;
}

#endregion
}
