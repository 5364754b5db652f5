/*
 * Describes an element with two string properties read and written through GetString and
 * SetString, plus three child slots: Metadata, Samples and Fallback. The five names that
 * LookupKind reports as properties are the same five names WriteTo starts, in the same order. The
 * constructors either check an atom or parse context through Accepts, or copy another element's
 * available children. WriteTo holds the writer as the current one while it writes, and ResetState
 * empties the three slots.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContentElement : Element {

	/// <summary>
	/// Child slots are hidden from debugger variable windows; ResetState sets all three back to
	/// null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ChoiceFieldBase Metadata;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<Double> Samples;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element Fallback;

	/// <summary>Creates a new instance of this element.</summary>
	public ContentElement() {
	}
	/// <summary>Creates a new instance of this element.</summary>
	public ContentElement(Atom atom, ParseContext use) : this() {
		// Rejects an atom or context that Accepts refuses, so a constructed instance has always
		// passed the check.
		if (!Accepts(atom, use)) throw new ArgumentException(StringTable.Get(1990498551));
	}
	/// <summary>Creates a new instance of this element.</summary>
	public ContentElement(ParseContext use) : this() {
		if (!Accepts(use)) throw new ArgumentException(StringTable.Get(1990500139));
	}
	/// <summary>Creates a new instance of this element.</summary>
	public ContentElement(Element element, InitMode cloning = InitMode.Default) : this() {
		// Cached and Direct force the cache flag; Default leaves it as the parameterless
		// constructor set it.
		if (cloning == InitMode.Cached) SetCached(true);
		if (cloning == InitMode.Direct) SetCached(false);
		AddChildRange(element.GetAvailableChildren());
	}

	public override Boolean Accepts(Atom atom, ParseContext use) {
		// On top of the base rules, this element's own root must be an AtomDictionary.
		return base.Accepts(atom, use) && GetRoot() is AtomDictionary;
	}

	internal override void AddAttributeNames(List<String> list) {
		base.AddAttributeNames(list);
		// Only the value and metadata names are added here, not the other three property names.
		list.AddRange(new String[] {StringTable.Get(1990524646), StringTable.Get(1990524654)});
	}

	public override ElementFlags LookupKind(String name) {
		ElementFlags ret = base.LookupKind(name);
		// A kind found by the base class wins; names matched nowhere fall through and return zero.
		if (ret != 0) return ret;
		if (name == StringTable.Get(1990524616)) return ElementFlags.Property;
		if (name == StringTable.Get(1990524646)) return ElementFlags.Property;
		if (name == StringTable.Get(1990524654)) return ElementFlags.Property;
		if (name == StringTable.Get(1990499367)) return ElementFlags.Property;
		if (name == StringTable.Get(1990515669)) return ElementFlags.Property;

		return ret;
	}
	public override void WriteTo(ElementWriter writer) {
		try {
			// Returning here still runs the finally block, so EndElement is called even when Start
			// declines the element.
			if (!writer.Start(this)) return;

			base.WriteTo(writer);
			// Children written below reach this writer through CurrentWriter; the finally clears
			// it again.
			SetWriter(writer);
			writer.Start(StringTable.Get(1990524616));
			String p = GetLabel();
			if (p != StringTable.Get(1990524627) && p != null) writer.WriteValue(p);
			writer.Start(StringTable.Get(1990524646));
			String q = GetValue();
			if (q == null) writer.WriteNull();
			if (q != StringTable.Get(1990510780) && q != StringTable.Get(1990524565) && q != null) writer.WriteValue(q);
			writer.Start(StringTable.Get(1990524654));
			ChoiceFieldBase r = GetMetadata();
			if (r == null) writer.WriteNull();
			if (r != null) {
				// An unowned child gets the current writer prepared before it writes itself.
				if (r.GetOwner() == null && CurrentWriter() != null) CurrentWriter().Prepare();
				r.WriteElement(writer);
			}
			writer.Start(StringTable.Get(1990499367));
			IList<Double> s = GetSamples();
			if (s != null) {
				Int32 t;
				Int32 u = s.Count;
				try {
					Samples.SetWriter(CurrentWriter());
					for (t = 0; t < u; t++) {
						_ = s[t];
					}
				} finally {
					Samples.SetWriter(null);
				}
			}
			writer.Start(StringTable.Get(1990515669));
			Element w = GetFallback();
			if (w != null && w.GetRoot() is NameAtom x) {
				String y = x.Text;
				if (y != StringTable.Get(1990496915) && y != null) writer.WriteValue(y);
			}
			if (w != null) w.WriteTo(writer);
		} catch (Exception exception) {
			writer.ReportException(this, exception);
		} finally {
			SetWriter(null);
			writer.EndElement(this);
		}
	}
	public String GetLabel() {
		return GetString(StringTable.Get(1990524616));
	}
	public void SetLabel(String value) {
		SetString(StringTable.Get(1990524616), value);
	}
	public String GetValue() {
		return GetString(StringTable.Get(1990524646));
	}
	public void SetValue(String value) {
		SetString(StringTable.Get(1990524646), value);
	}
	public override void ResetState() {
		base.ResetState();
		Metadata = null;
		Samples = null;
		Fallback = null;
	}

	private static class ElementRegistry {
		public static Element.ElementDefault Registry;
	}
}
