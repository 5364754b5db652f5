/*
 * Array element with one optional double entry, read and set through GetOpacity and SetOpacity.
 * Its constructors follow the same pattern as the other elements, with algc(true) as the default.
 * GetFlagFor gives that one name eonj when the base returns ewm. WriteTo writes the base content,
 * names the entry to the writer and reads it. Exceptions go to the writer, and the finally block
 * always clears algk and closes the element on the writer.
 */
using System;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <exclude/>
internal sealed class RangeElement5 : ArrayBase {

	/// <exclude/>
	public RangeElement5() : base() {
		this.algc(true);
		return;
	}

	/// <exclude/>
	public RangeElement5(Atom atom, ParseContext context) : this() {
		// No IsSupported override exists here, so acceptance rests only on the ArrayBase check.
		if (!this.IsSupported(atom, context)) {
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
		return;
	}

	/// <exclude/>
	public RangeElement5(ParseContext context) : this() {
		if (!this.__nd9102399f31803ef01d79549(context)) {
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
		return;
	}

	/// <exclude/>
	public RangeElement5(Element source, InitMode mode = InitMode.anop) : this() {
		// this() already set algc(true); only InitMode.anoq changes it, to false.
		if (mode == InitMode.anoo) {
			this.algc(true);
		}
		if (mode == InitMode.anoq) {
			this.algc(false);
		}
		this.__ne206b58d82add01ce440cdd3(source.algm());
	}

	/// <exclude/>
	public override ElementFlags GetFlagFor(string name) {
		ElementFlags flags = base.GetFlagFor(name);
		// Any base flag other than ewm wins over this class's own name check.
		if (flags != ElementFlags.ewm) {
			return flags;
		}

		// string.Equals with a null name is false, so null keeps the base result.
		if (string.Equals(name, StringTable.adwg(1990473472), StringComparison.Ordinal)) {
			return ElementFlags.eonj;
		}

		return flags;
	}

	/// <exclude/>
	public override void WriteTo(ElementWriter writer) {
		try {
			if (!writer.__n44b977c5a62e178b77d1971d(this)) {
				return;
			}
			base.WriteTo(writer);
			this.algk(writer);

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473472));
			// The value is discarded; it is read only while its name is current on the writer.
			this.GetOpacity();

			return;
		} catch (Exception ex) {
			writer.__n5af374e949600c2c55db5594(this, ex);
			return;
		} finally {
			this.algk((ElementWriter)null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <exclude/>
	public double? GetOpacity() {
		return this.alhf(StringTable.adwg(1990473472));
	}

	/// <exclude/>
	public void SetOpacity(double? value) {
		this.alhg(StringTable.adwg(1990473472), value);
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public override void ResetState() {
		// The class has no fields of its own, so the base reset covers everything.
		base.ResetState();
		return;
	}
}
