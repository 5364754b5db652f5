/*
 * Defines an element that holds two optional double values, a horizontal and a vertical scale,
 * stored under string-table keys. Instances are built by parsing an atom or a parse context, or by
 * copying another element's data. The element is only accepted when its root is an AtomDictionary.
 * GetFlags marks both keys as read-write, and Write emits the base content followed by both items.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ScaledElement:Element {

	public ScaledElement() : base() {;}

	/// <summary>
	/// Throws when Read fails, which includes a root that is not an AtomDictionary.
	/// </summary>
	public ScaledElement(Atom r,ParseContext c) : this() {
		if (!Read(r,c))		throw new ArgumentException(StringTable.GetString(1990498551));
	}

	public ScaledElement(ParseContext c) : this() {
		if (!Read(c))		throw new ArgumentException(StringTable.GetString(1990500139));
	}

	/// <summary>
	/// NotSet leaves the flatten setting unchanged; only Flattened and Full change it before the
	/// data is copied.
	/// </summary>
	public ScaledElement(Element element,InitMode mode=InitMode.NotSet) : this() {
		switch(mode) {
			case InitMode.Flattened:
				SetFlatten(true);
				break;
			case InitMode.Full:
				SetFlatten(false);
				break;
		}
		SetData(element.GetData());
	}

	public override bool Read(Atom r,ParseContext c) {
		return base.Read(r,c) && GetRoot() is AtomDictionary;
	}

	public override ElementFlags GetFlags(string n) {

		// Only names that the base returns as NotHandled are checked against the two scale keys;
		// names that match neither stay NotHandled.
		ElementFlags t=base.GetFlags(n);
		if (t!=ElementFlags.NotHandled)	return t;

		if (n==StringTable.GetString(1990516486))				t=ElementFlags.ReadWrite;
		else if (n==StringTable.GetString(1990514940))			t=ElementFlags.ReadWrite;

		return t;
	}

	public override void Write(ElementWriter w) {
		try {
			// Returning early still runs the finally block, so EndItem is called even when
			// BeginItem returned false.
			if (!w.BeginItem(this))		return;
			base.Write(w);
			// The writer is attached only while Write runs, so the getter calls after each
			// BeginItem happen with it set. The finally block detaches it on every exit path.
			SetWriter(w);
			w.BeginItem(StringTable.GetString(1990516486));
			GetHorizontalScale();
			w.BeginItem(StringTable.GetString(1990514940));
			GetVerticalScale();
			return;
		} catch (Exception e) {
			w.ReportError(this,e);
			return;
		} finally {
			SetWriter(null);
			w.EndItem(this);
		}
	}

	public double? GetHorizontalScale() {
		return GetDouble(StringTable.GetString(1990516486));
	}

	public void SetHorizontalScale(double? d) {
		SetDouble(StringTable.GetString(1990516486),d);
	}

	public double? GetVerticalScale() {
		return GetDouble(StringTable.GetString(1990514940));
	}

	public void SetVerticalScale(double? d) {
		SetDouble(StringTable.GetString(1990514940),d);
	}

	public override void Reset() {
		base.Reset();
	}
}
