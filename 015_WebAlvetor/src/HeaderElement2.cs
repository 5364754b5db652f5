/*
 * Defines an Element that accepts only atoms whose algo() result is an AtomDictionary and adds
 * three key names of its own, marked Supported. Two of these keys hold strings and one holds a
 * nullable int, each with a typed getter and setter. Verify runs the base checks, then passes each
 * key to the writer and calls __n939bf9a9f8b22deef6899a7c for any key whose value is absent.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable
internal sealed class HeaderElement2 : Element {

	public HeaderElement2() {
	}

	public HeaderElement2(Atom a, ParseContext b) : this() {
		// Constructing with a rejected atom throws ArgumentException, so an instance built this
		// way has passed IsAcceptable.
		if (!IsAcceptable(a, b)) {
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public HeaderElement2(ParseContext a) : this() {
		if (!IsAcceptable(a)) {
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public HeaderElement2(Element a, InitMode b = InitMode.Default) : this() {
		// InitMode.On passes true and Off passes false to algc; Default leaves algc uncalled.
		if (b == InitMode.On) {
			algc(true);
		}
		if (b == InitMode.Off) {
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(a.algm());
	}

	public override bool IsAcceptable(Atom a, ParseContext b) {
		// The base check runs first and short-circuits, so the AtomDictionary type test only runs
		// for atoms the base accepts.
		return ((base.IsAcceptable(a, b)) && ((object)algo() is AtomDictionary));
	}

	internal override void AddKeyNames(List<string> a) {
		base.AddKeyNames(a);
		a.AddRange(new string[] {
			StringTable.adwg(1990496930),
			StringTable.adwg(1990496945),
			StringTable.adwg(1990496960),
		});
	}

	public override ElementFlags GetNameKind(string a) {
		ElementFlags bdl = base.GetNameKind(a);
		// A kind from the base takes precedence; the three own keys become Supported only when the
		// base returns None.
		if (bdl != ElementFlags.None) {
			return bdl;
		}
		if ((a == StringTable.adwg(1990496930)) || (a == StringTable.adwg(1990496945)) || (a == StringTable.adwg(1990496960))) {
			bdl = ElementFlags.Supported;
		}
		return bdl;
	}

	public override void Verify(ElementWriter a) {
		try {
			if (!a.__n44b977c5a62e178b77d1971d(this)) {
				// Returning here still runs the finally block, so its cleanup happens even when
				// verification is skipped.
				return;
			}
			base.Verify(a);
			algk(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496930));
			if (GetTitle() == null) {
				a.__n939bf9a9f8b22deef6899a7c();
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496945));
			if (GetSubtitle() == null) {
				a.__n939bf9a9f8b22deef6899a7c();
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496960));
			if (GetPriority().HasValue == false) {
				a.__n939bf9a9f8b22deef6899a7c();
			}
		} catch (Exception d) {
			// Exceptions are passed to the writer rather than rethrown, so Verify does not throw
			// from this block.
			a.__n5af374e949600c2c55db5594(this, d);
		} finally {
			// Clears the value set by algk(a) on every path: success, early return or exception.
			algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetTitle() {
		return alhh(StringTable.adwg(1990496930));
	}

	public void SetTitle(string a) {
		alhi(StringTable.adwg(1990496930), a);
	}

	public string GetSubtitle() {
		return alhh(StringTable.adwg(1990496945));
	}

	public void SetSubtitle(string a) {
		alhi(StringTable.adwg(1990496945), a);
	}

	public int? GetPriority() {
		return alhd(StringTable.adwg(1990496960));
	}

	public void SetPriority(int? a) {
		alhe(StringTable.adwg(1990496960), a);
	}

	public override void ResetState() {
		base.ResetState();
	}

}
