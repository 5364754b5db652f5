/*
 * Defines an element that extends BaseElement with six attribute keys, three of which it also
 * reads and writes through typed accessors. It can be built by parsing an Atom within a
 * ParseContext, or by copying another Element with an optional InitMode. WriteTo emits the base
 * content, then each local key in a fixed order. A value follows a key only when it is present and
 * differs from a fixed default.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class MarkupElement2: BaseElement
{
	private static class SharedStyle { public static Element.ElementDefault Value; }
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element wrappedElement;

	public MarkupElement2() {}

	/// <summary>
	/// Parsing constructor. A false result from the parse helper becomes an ArgumentException, so
	/// an instance made this way has always parsed successfully.
	/// </summary>
	public MarkupElement2(Atom source, ParseContext lib): this() { if (!this.__nd9102399f31803ef01d79549(source, lib)) { throw new ArgumentException(StringTable.adwg(1990498551)); } }

	public MarkupElement2(ParseContext lib): this() { if (!this.__nd9102399f31803ef01d79549(lib)) { throw new ArgumentException(StringTable.adwg(1990500139)); } }

	/// <summary>
	/// InitMode.Enable or Disable calls algc with true or false before the copy, while
	/// InitMode.Default leaves that setting alone. The copy reads source.algm(), so source must be
	/// non-null.
	/// </summary>
	public MarkupElement2(Element source, InitMode options = InitMode.Default): this()
	{
		if (options == InitMode.Enable) { this.algc(true); }
		if (options == InitMode.Disable) { this.algc(false); }
		this.__ne206b58d82add01ce440cdd3(source.algm());
	}

	internal override void AddAttributeNames(List<string> names)
	{
		base.AddAttributeNames(names);
		// Adds three of the six names that GetAttributeKind accepts, after the base names.
		names.AddRange(new string[] { StringTable.adwg(1990483648), StringTable.adwg(1990473367), StringTable.adwg(1990473381) });
	}

	/// <summary>
	/// Base kinds take precedence. Only when the base returns None are the six local names checked,
	/// and each of them maps to ElementFlags.Attribute.
	/// </summary>
	public override ElementFlags GetAttributeKind(string name)
	{
		ElementFlags r = base.GetAttributeKind(name);
		if (r != ElementFlags.None) { return r; }
		if (name == StringTable.adwg(1990524616) || name == StringTable.adwg(1990483648) || name == StringTable.adwg(1990473387) || name == StringTable.adwg(1990473367) || name == StringTable.adwg(1990473381) || name == StringTable.adwg(1990473414))
		{
			r = ElementFlags.Attribute;
		}
		return r;
	}

	/// <summary>
	/// The writer's entry call can refuse this element, which causes an early return that still
	/// runs the finally block. Exceptions are passed to the writer rather than rethrown. The
	/// finally block always clears algk and reports this element as finished to the writer.
	/// </summary>
	public override void WriteTo(ElementWriter v)
	{
		try
		{
			if (!v.__n44b977c5a62e178b77d1971d(this)) { return; }
			base.WriteTo(v);
			this.algk(v);
			v.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			{ string type = this.vak(); if (type != StringTable.adwg(1990481073) && type != null) { v.__nb37deacc37298ade0c624e89(type); } }
			v.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483648));
			{
				int? count = this.vam();
				if (!count.HasValue) { v.__n939bf9a9f8b22deef6899a7c(); }
				// A missing count triggers __n939bf9a9f8b22deef6899a7c, and a count of 10 writes
				// nothing after its key. For example, 12 writes "12".
				if (count.HasValue && count.GetValueOrDefault() != 10) { v.__nb37deacc37298ade0c624e89(count.ToString()); }
			}
			v.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473387));
			this.GetName();
			v.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473367));
			if (!this.GetWidth().HasValue) { v.__n939bf9a9f8b22deef6899a7c(); }
			v.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473381));
			if (!this.GetHeight().HasValue) { v.__n939bf9a9f8b22deef6899a7c(); }
			v.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473414));
			{
				// The nested element's NameAtom text is written only when it is non-null and
				// differs from one fixed string. The element itself is then written recursively. A
				// null element leaves only the key.
				Element val = this.ahfn();
				if (val != null && val.algo() is NameAtom)
				{
					string text = ((NameAtom)val.algo()).Text;
					if (text != StringTable.adwg(1990496915) && text != null) { v.__nb37deacc37298ade0c624e89(text); }
				}
				if (val != null) { val.WriteTo(v); }
			}
			return;
		}
		catch (Exception ex) { v.__n5af374e949600c2c55db5594(this, ex); }
		finally { this.algk(null); v.__nc727bfa483894b81e42e2a03(this); }
	}

	public string GetName() { return this.alhh(StringTable.adwg(1990473387)); }
	public void SetName(string val) { this.alhi(StringTable.adwg(1990473387), val); }
	public int? GetWidth() { return this.alhd(StringTable.adwg(1990473367)); }
	public void SetWidth(int? val) { this.alhe(StringTable.adwg(1990473367), val); }
	public int? GetHeight() { return this.alhd(StringTable.adwg(1990473381)); }
	public void SetHeight(int? val) { this.alhe(StringTable.adwg(1990473381), val); }

	/// <summary>
	/// Drops the wrapped element after the base reset, so a reused instance keeps no reference from
	/// its earlier state.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		this.wrappedElement = null;
	}
}
