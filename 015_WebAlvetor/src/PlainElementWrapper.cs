/*
 * Wraps an element whose bound atom must be an AtomDictionary, and handles three string-table
 * attribute names, two of them nullable integers stored through alhd and alhe. Constructors either
 * validate a binding or copy from another element. Render writes base content, the three names and
 * a child group, passes any exception to the writer, and always runs its cleanup in finally.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class PlainElementWrapper : Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ElementGroup6 childElement;

	public PlainElementWrapper() { }

	public PlainElementWrapper(Atom at, ParseContext ep) : this() {
		if (!IsValidBinding(at, ep)) {
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public PlainElementWrapper(ParseContext ep) : this() {
		if (!__nd9102399f31803ef01d79549(ep)) {
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public PlainElementWrapper(Element el, InitMode fh = InitMode.Default) : this() {
		// Default leaves algc untouched; only Enable or Disable call it.
		if (fh == InitMode.Enable) algc(true);
		if (fh == InitMode.Disable) algc(false);
		__ne206b58d82add01ce440cdd3(el.algm());
	}

	public override bool IsValidBinding(Atom at, ParseContext ep) {
		return base.IsValidBinding(at, ep) && algo() is AtomDictionary;
	}

	public override ElementFlags ResolveFlags(string s) {
		ElementFlags xx = base.ResolveFlags(s);
		// Flags known to the base gain Derived. Otherwise the three names map to Attribute plus
		// Derived, and any other name returns None.
		if (xx != ElementFlags.None) return xx | ElementFlags.Derived;
		if (s == StringTable.adwg(1990499613)) { xx = ElementFlags.Attribute | ElementFlags.Derived; } else if (s == StringTable.adwg(1990485616)) { xx = ElementFlags.Attribute | ElementFlags.Derived; } else if (s == StringTable.adwg(1990477900)) { xx = ElementFlags.Attribute | ElementFlags.Derived; }
		return xx;
	}

	public override void Render(ElementWriter dt) {
		try {
			// An early return here still runs the finally block, so algk(null) and the closing
			// writer call happen either way.
			if (!dt.__n44b977c5a62e178b77d1971d(this)) return;
			base.Render(dt);
			algk(dt);
			dt.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613)); GetStartValue();
			dt.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485616)); GetEndValue();
			dt.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477900)); ElementGroup6 rc = ldl();
			if (rc != null) {
				if (rc.algn() == null && algj() != null) algj().__ne3881a5bc3975940b2d1c5f9();
				rc.WriteTo(dt);
			}
		} catch (Exception ex) {
			dt.__n5af374e949600c2c55db5594(this, ex);
		} finally {
			algk(null);
			dt.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public int? GetStartValue() {
		return alhd(StringTable.adwg(1990499613));
	}

	public void SetStartValue(int? z) {
		alhe(StringTable.adwg(1990499613), z);
	}

	public int? GetEndValue() {
		return alhd(StringTable.adwg(1990485616));
	}

	public void SetEndValue(int? z) {
		alhe(StringTable.adwg(1990485616), z);
	}

	public override void Reset() {
		base.Reset();
		// The child group is cleared only after the base reset has run.
		childElement = null;
	}
}
