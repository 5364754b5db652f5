/*
 * Element that is accepted only for AtomDictionary atoms, with two string entries, label and note,
 * that are read and set by name. Unlike the other elements shown, its default constructor does not
 * call algc; only the copy constructor's anoo and anoq modes set it. GetFlagFor gives both names
 * ewz when the base returns ewm. WriteTo writes the base content and then names each entry to the
 * writer. A value that is non-null and not one of that entry's fixed table strings is then passed
 * to writer.__nb37deacc37298ade0c624e89.
 */
using System;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <exclude/>
internal class TextElement5 : Element {

	/// <exclude/>
	public TextElement5() : base() {
		// algc is not called here, so with the default anop the copy constructor leaves that
		// setting as the base set it.
		return;
	}

	/// <exclude/>
	public TextElement5(Atom atom, ParseContext context) : this() {
		if (!this.IsSupported(atom, context)) {
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
		return;
	}

	/// <exclude/>
	public TextElement5(ParseContext context) : this() {
		if (!this.__nd9102399f31803ef01d79549(context)) {
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
		return;
	}

	/// <exclude/>
	public TextElement5(Element source, InitMode mode = InitMode.anop) : this() {
		// InitMode.anoo sets algc(true) and anoq sets algc(false); anop sets nothing.
		if (mode == InitMode.anoo) {
			this.algc(true);
		}
		if (mode == InitMode.anoq) {
			this.algc(false);
		}
		this.__ne206b58d82add01ce440cdd3(source.algm());
	}

	/// <exclude/>
	public override bool IsSupported(Atom atom, ParseContext context) {
		// Short-circuiting means algo() is checked for AtomDictionary only after the base accepts.
		return (base.IsSupported(atom, context) && this.algo() is AtomDictionary);
	}

	/// <exclude/>
	public override ElementFlags GetFlagFor(string name) {
		ElementFlags flags = base.GetFlagFor(name);
		if (flags != ElementFlags.ewm) {
			return flags;
		}

		// A null name fails both ordinal checks and keeps the base result.
		if (string.Equals(name, StringTable.adwg(1990524616), StringComparison.Ordinal)) {
			return ElementFlags.ewz;
		}
		if (string.Equals(name, StringTable.adwg(1990499613), StringComparison.Ordinal)) {
			return ElementFlags.ewz;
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

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			{
				string label = this.GetLabel();
				// String != compares values. Only null and one fixed table string skip the writer
				// call; every other label is passed to it.
				if (label != StringTable.adwg(1990481838)
					&& label != null
				) {
					writer.__nb37deacc37298ade0c624e89(label);
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			{
				string note = this.GetNote();
				// The note has two exempt table strings plus null. Any other value, including one
				// that differs only in case, is passed to the writer.
				if (note != StringTable.adwg(1990482067)
					&& note != StringTable.adwg(1990487145)
					&& note != null
				) {
					writer.__nb37deacc37298ade0c624e89(note);
				}
			}

			return;
		} catch (Exception ex) {
			writer.__n5af374e949600c2c55db5594(this, ex);
			return;
		} finally {
			// Runs after early return, success or a caught exception, clearing algk and closing
			// the element on the writer.
			this.algk((ElementWriter)null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <exclude/>
	public string GetLabel() {
		return this.alhb(StringTable.adwg(1990524616));
	}

	/// <exclude/>
	public void SetLabel(string value) {
		this.alhc(StringTable.adwg(1990524616), value);
	}

	/// <exclude/>
	public string GetNote() {
		return this.alhb(StringTable.adwg(1990499613));
	}

	/// <exclude/>
	public void SetNote(string value) {
		this.alhc(StringTable.adwg(1990499613), value);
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
