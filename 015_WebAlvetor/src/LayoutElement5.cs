/*
 * Holds an element whose attributes are stored under StringTable keys and whose nested elements
 * and numeric arrays are cached in fields. LookupAttribute and WriteTo cover the same eighteen
 * keys in the same order. WriteTo announces each key to the writer, reports some missing values,
 * reports arrays whose count differs from the expected size and writes nested elements through
 * their own WriteTo. Reset drops every cached field, and the typed getters and setters each map
 * one key to the base store.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class LayoutElement5 : CaptionElement2
{
	#region Variables
	/// <summary>
	/// Static handler slots shared by every LayoutElement5 instance.
	/// </summary>
	private static class SchemaCache
	{
		public static Element.ElementDefault ReadHandler;
		public static Element.ElementDefault WriteHandler;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ContentElement7 headerItem;

	/// <summary>
	/// WriteTo expects exactly two entries and reports any other count to the writer.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> pairIndices;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RectangleElement footerItem;

	/// <summary>
	/// WriteTo expects four entries here.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> quadValues;

	/// <summary>
	/// WriteTo expects eight entries here.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> octetValues;

	/// <summary>
	/// WriteTo expects two entries here.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> rangeValues;

	/// <summary>
	/// Null entries are skipped when writing.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> childItems;

	/// <summary>
	/// WriteTo expects two entries here; flagList below has no expected count.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> flagPairs;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> flagList;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> trailingItems;
	#endregion Variables

	#region Constructors
	public LayoutElement5()
	{
	}

	/// <summary>
	/// Throws ArgumentException when CanAdopt rejects the atom in this context.
	/// </summary>
	public LayoutElement5(Atom atom, ParseContext context) : this()
	{
		if (!CanAdopt(atom, context))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	/// <summary>
	/// Throws ArgumentException when __nd9102399f31803ef01d79549 rejects the context.
	/// </summary>
	public LayoutElement5(ParseContext context) : this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// InitMode.jyy calls algc(true) and jyz calls algc(false); the default aa calls neither before
	/// __ne206b58d82add01ce440cdd3 receives source.algm().
	/// </summary>
	public LayoutElement5(Element source, InitMode mode = InitMode.aa) : this()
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
	/// Base names come first, then five keys of this class, each of which LookupAttribute also
	/// recognises.
	/// </summary>
	internal override void CollectNames(List<string> names)
	{
		base.CollectNames(names);
		names.AddRange(new string[] { StringTable.adwg(1990496619), StringTable.adwg(1990499796), StringTable.adwg(1990497440), StringTable.adwg(1990470160), StringTable.adwg(1990495034) });
	}

	/// <summary>
	/// A base kind other than ma wins. Otherwise any of the eighteen keys below maps to mb, and an
	/// unknown name keeps the base's ma.
	/// </summary>
	public override ElementFlags LookupAttribute(string name)
	{
		var kind = base.LookupAttribute(name);
		if (kind != ElementFlags.ma)
		{
			return kind;
		}
		if (name == StringTable.adwg(1990524616)
			|| name == StringTable.adwg(1990496619)
			|| name == StringTable.adwg(1990499796)
			|| name == StringTable.adwg(1990488045)
			|| name == StringTable.adwg(1990470211)
			|| name == StringTable.adwg(1990497440)
			|| name == StringTable.adwg(1990470160)
			|| name == StringTable.adwg(1990470226)
			|| name == StringTable.adwg(1990495034)
			|| name == StringTable.adwg(1990477361)
			|| name == StringTable.adwg(1990470242)
			|| name == StringTable.adwg(1990521607)
			|| name == StringTable.adwg(1990470183)
			|| name == StringTable.adwg(1990470258)
			|| name == StringTable.adwg(1990470274)
			|| name == StringTable.adwg(1990470205)
			|| name == StringTable.adwg(1990483471)
			|| name == StringTable.adwg(1990470186))
		{
			kind = ElementFlags.mb;
		}
		return kind;
	}

	/// <summary>
	/// If the writer refuses this element, the method returns early, but the finally block still
	/// clears algk and calls __nc727bfa483894b81e42e2a03. Any exception is handed to
	/// __n5af374e949600c2c55db5594 with this element instead of propagating.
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
			// Each key is announced before its value is checked, so this order must match
			// LookupAttribute.
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			var caption = this.GetCaption();
			// The caption is passed on only when it is non-null and differs from one StringTable
			// constant.
			if (caption != StringTable.adwg(1990481893) && caption != null)
			{
				writer.__nb37deacc37298ade0c624e89(caption);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496619));
			// A missing scale, header, pair array, footer or octet array is reported with
			// __n939bf9a9f8b22deef6899a7c. A null quad, range, flag or item collection is simply
			// skipped.
			if (!this.GetScale().HasValue)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499796));
			var header = this.GetHeaderItem();
			if (header == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (header != null)
			{
				header.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488045));
			this.GetCaption3();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470211));
			this.GetDescription();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497440));
			var pairs = this.GetPairIndices();
			if (pairs == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (pairs != null)
			{
				var pairCount = pairs.Count;
				// A wrong count is reported as expected and actual, for example (2, 3), and the
				// actual count is still iterated. Quads, octets, ranges and flag pairs are checked
				// the same way.
				if (pairCount != 2)
				{
					writer.__n5db584360d07c81a5d3b3759(2, pairCount);
				}
				// algk on the array points to algj() while its items are visited and is reset to
				// null in finally, even if an item throws.
				try
				{
					this.pairIndices.algk(this.algj());
					for (int index = 0; index < pairCount; index++)
					{
						var item = pairs[index];
					}
				}
				finally
				{
					this.pairIndices.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470160));
			var footer = this.GetFooterItem();
			if (footer == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (footer != null)
			{
				footer.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470226));
			var quads = this.GetQuadValues();
			if (quads != null)
			{
				var quadCount = quads.Count;
				if (quadCount != 4)
				{
					writer.__n5db584360d07c81a5d3b3759(4, quadCount);
				}
				try
				{
					this.quadValues.algk(this.algj());
					for (int index = 0; index < quadCount; index++)
					{
						var item = quads[index];
					}
				}
				finally
				{
					this.quadValues.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990495034));
			var octets = this.GetOctetValues();
			if (octets == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (octets != null)
			{
				var octetCount = octets.Count;
				if (octetCount != 8)
				{
					writer.__n5db584360d07c81a5d3b3759(8, octetCount);
				}
				try
				{
					this.octetValues.algk(this.algj());
					for (int index = 0; index < octetCount; index++)
					{
						var item = octets[index];
					}
				}
				finally
				{
					this.octetValues.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477361));
			var ranges = this.GetRangeValues();
			if (ranges != null)
			{
				var rangeCount = ranges.Count;
				if (rangeCount != 2)
				{
					writer.__n5db584360d07c81a5d3b3759(2, rangeCount);
				}
				try
				{
					this.rangeValues.algk(this.algj());
					for (int index = 0; index < rangeCount; index++)
					{
						var item = ranges[index];
					}
				}
				finally
				{
					this.rangeValues.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470242));
			var alignment = this.GetAlignment();
			// Alignment is passed on only when it is non-null and differs from all three
			// StringTable constants.
			if (alignment != StringTable.adwg(1990484444)
				&& alignment != StringTable.adwg(1990470290)
				&& alignment != StringTable.adwg(1990495112)
				&& alignment != null)
			{
				writer.__nb37deacc37298ade0c624e89(alignment);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990521607));
			var children = this.GetChildItems();
			if (children != null)
			{
				var childCount = children.Count;
				try
				{
					this.childItems.algk(this.algj());
					for (int index = 0; index < childCount; index++)
					{
						var child = children[index];
						// Null children are skipped rather than reported.
						if (child != null)
						{
							child.WriteTo(writer);
						}
					}
				}
				finally
				{
					this.childItems.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470183));
			var opacity = this.GetOpacity();
			if (opacity < 0)
			{
				writer.__nb37deacc37298ade0c624e89(opacity.ToString());
			}
			if (opacity > 1)
			{
				writer.__nb37deacc37298ade0c624e89(opacity.ToString());
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470258));
			this.GetEnabled();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470274));
			var flags = this.GetFlagPairs();
			if (flags != null)
			{
				var flagCount = flags.Count;
				if (flagCount != 2)
				{
					writer.__n5db584360d07c81a5d3b3759(2, flagCount);
				}
				try
				{
					this.flagPairs.algk(this.algj());
					for (int index = 0; index < flagCount; index++)
					{
						var item = flags[index];
					}
				}
				finally
				{
					this.flagPairs.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470205));
			var flagItems = this.GetFlagList();
			if (flagItems != null)
			{
				var flagItemCount = flagItems.Count;
				try
				{
					this.flagList.algk(this.algj());
					for (int index = 0; index < flagItemCount; index++)
					{
						var item = flagItems[index];
					}
				}
				finally
				{
					this.flagList.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483471));
			this.GetLocked();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470186));
			var trailing = this.GetTrailingItems();
			if (trailing != null)
			{
				var trailingCount = trailing.Count;
				try
				{
					this.trailingItems.algk(this.algj());
					for (int index = 0; index < trailingCount; index++)
					{
						var item = trailing[index];
						if (item != null)
						{
							item.WriteTo(writer);
						}
					}
				}
				finally
				{
					this.trailingItems.algk(null);
				}
			}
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

	/// <summary>
	/// Caption3 and Description are strings stored through alhh and alhi under the keys WriteTo and
	/// LookupAttribute use, so a key change must be made in all three places.
	/// </summary>
	public string GetCaption3()
	{
		return alhh(StringTable.adwg(1990488045));
	}

	public void SetCaption3(string value)
	{
		alhi(StringTable.adwg(1990488045), value);
	}

	public string GetDescription()
	{
		return alhh(StringTable.adwg(1990470211));
	}

	public void SetDescription(string value)
	{
		alhi(StringTable.adwg(1990470211), value);
	}

	/// <summary>
	/// Alignment goes through alhb and alhc, not the alhh and alhi pair used for the caption.
	/// </summary>
	public string GetAlignment()
	{
		return alhb(StringTable.adwg(1990470242));
	}

	public void SetAlignment(string value)
	{
		alhc(StringTable.adwg(1990470242), value);
	}

	/// <summary>
	/// Opacity is a nullable double through alhf and alhg; Enabled and Locked are nullable booleans
	/// through alhj and alhk.
	/// </summary>
	public double? GetOpacity()
	{
		return alhf(StringTable.adwg(1990470183));
	}

	public void SetOpacity(double? value)
	{
		alhg(StringTable.adwg(1990470183), value);
	}

	public bool? GetEnabled()
	{
		return alhj(StringTable.adwg(1990470258));
	}

	public void SetEnabled(bool? value)
	{
		alhk(StringTable.adwg(1990470258), value);
	}

	public bool? GetLocked()
	{
		return alhj(StringTable.adwg(1990483471));
	}

	public void SetLocked(bool? value)
	{
		alhk(StringTable.adwg(1990483471), value);
	}

	/// <summary>
	/// Clears each of the ten cached fields after the base reset. Any new cached field must be
	/// cleared here too, or the old reference is kept.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		this.headerItem = null;
		this.pairIndices = null;
		this.footerItem = null;
		this.quadValues = null;
		this.octetValues = null;
		this.rangeValues = null;
		this.childItems = null;
		this.flagPairs = null;
		this.flagList = null;
		this.trailingItems = null;
	}
}
