/*
 * Element that is accepted only when its atom is an AtomDictionary; its named entries are read and
 * set through typed accessors. GetFlagFor decides the flag for names the base classifies as ewm,
 * using their length and first character. WriteTo goes through the entries in a fixed order and
 * names each one to the writer before reading its value. Sub-elements write themselves, exceptions
 * are handed to the writer instead of propagating, and the finally block undoes the writer setup.
 * ResetState clears the cached sub-element fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <exclude/>
internal sealed partial class ImageLayerElement : Element {
	/// <exclude/>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element innerElement;
	/// <exclude/>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ImageLayerElement headerBlock;
	/// <exclude/>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ImageLayerElement bodyBlock;
	/// <exclude/>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ImageLayerElement footerBlock;
	/// <exclude/>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ImageLayerElement sidebarBlock;
	/// <exclude/>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element extraElement;
	/// <exclude/>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FormField formField;
	/// <exclude/>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element styleElement;
	/// <exclude/>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> valueArray;

	/// <exclude/>
	public ImageLayerElement() : base() {
		// This runs before every other constructor, so algc(true) is the starting point that the
		// copy constructor may override.
		this.algc(true);
		return;
	}

	/// <exclude/>
	public ImageLayerElement(Atom atom, ParseContext context) : this() {
		// this() has already run, so the default setup is in place before an unsupported atom
		// throws ArgumentException.
		if (!this.IsSupported(atom, context)) {
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
		return;
	}

	/// <exclude/>
	public ImageLayerElement(ParseContext context) : this() {
		if (!this.__nd9102399f31803ef01d79549(context)) {
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
		return;
	}

	/// <exclude/>
	public ImageLayerElement(Element source, InitMode mode = InitMode.anop) : this() {
		// algc(true) already ran through this(). InitMode.anoo repeats it, anoq turns it to false,
		// and the default anop leaves it true; source.algm() is then passed on.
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
		// Because of short-circuiting, algo() is checked for AtomDictionary only when the base
		// check accepts.
		return (base.IsSupported(atom, context) && this.algo() is AtomDictionary);
	}

	/// <exclude/>
	internal override void CollectNames(List<string> names) {
		base.CollectNames(names);
		// The seven names are appended after those the base added, so the base's names come first.
		names.AddRange(
			new string[] {
				StringTable.adwg(1990485599),
				StringTable.adwg(1990485719),
				StringTable.adwg(1990488001),
				StringTable.adwg(1990500214),
				StringTable.adwg(1990476371),
				StringTable.adwg(1990475797),
				StringTable.adwg(1990475800),
			}
		);
		return;
	}

	/// <exclude/>
	public override ElementFlags GetFlagFor(string name) {
		ElementFlags flags = base.GetFlagFor(name);
		// Only a base result of ewm is refined here; any other base flag is returned unchanged.
		if (flags != ElementFlags.ewm) {
			return flags;
		}
		if (name == null) {
			return flags;
		}

		// Length and first character narrow each name to a single ordinal comparison. A
		// five-letter name starting with 'C', for example, is compared only with one table string.
		// One-letter names are matched by character alone: "A" gives ewn, "C" or "F" give enfs.
		// Names that match nothing keep the base's ewm, and a null name returns before this
		// switch.
		switch (name.Length) {
			case 5:
				switch (name[0]) {
					case 'C':
						if (string.Equals(name, StringTable.adwg(1990475800), StringComparison.Ordinal)) {
							return ElementFlags.ewz;
						}
						break;
					case 'F':
						if (string.Equals(name, StringTable.adwg(1990476371), StringComparison.Ordinal)) {
							return ElementFlags.ewz;
						}
						break;
					case 'T':
						if (string.Equals(name, StringTable.adwg(1990485599), StringComparison.Ordinal)) {
							return ElementFlags.ewz;
						}
						break;
				}
				break;
			case 4:
				switch (name[0]) {
					case 'D':
						if (string.Equals(name, StringTable.adwg(1990477845), StringComparison.Ordinal)) {
							return ElementFlags.ewz;
						}
						break;
					case 'L':
						if (string.Equals(name, StringTable.adwg(1990475797), StringComparison.Ordinal)) {
							return ElementFlags.ewz;
						}
						break;
					case 'N':
						if (string.Equals(name, StringTable.adwg(1990500214), StringComparison.Ordinal)) {
							return ElementFlags.ewz;
						}
						break;
					case 'P':
						if (string.Equals(name, StringTable.adwg(1990488001), StringComparison.Ordinal)) {
							return ElementFlags.ewz;
						}
						break;
				}
				break;
			case 1:
				switch (name[0]) {
					case 'A':
						return ElementFlags.ewn;
					case 'C':
					case 'F':
						return ElementFlags.enfs;
				}
				break;
			case 6:
				if (string.Equals(name, StringTable.adwg(1990485719), StringComparison.Ordinal)) {
					return ElementFlags.ewz;
				}
				break;
			case 2:
				if (string.Equals(name, StringTable.adwg(1990475820), StringComparison.Ordinal)) {
					return ElementFlags.enfo;
				}
				break;
		}

		return flags;
	}

	/// <exclude/>
	public override void WriteTo(ElementWriter writer) {
		try {
			// When the writer declines the element, the method returns at once, but the finally
			// block still runs.
			if (!writer.__n44b977c5a62e178b77d1971d(this)) {
				return;
			}
			// The base content is written first. algk receives the writer here and null in
			// finally, so it holds the writer only for the length of this call.
			base.WriteTo(writer);
			this.algk(writer);

			// Each entry's name goes to the writer before its value is read, so anything the
			// writer records while reading is tied to that name.
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485599));
			// Title is the only entry here whose null value leads to an extra writer call.
			if (this.GetTitle() == null) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485719));
			{
				Element child = this.acvn();
				if (child != null) {
					child.WriteTo(writer);
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488001));
			{
				ImageLayerElement layer = this.acvp();
				if (layer != null) {
					// Before a sub-layer with no algn() writes itself, algj() is sent
					// __ne3881a5bc3975940b2d1c5f9 when it exists. The extra element gets the same
					// step further down.
					if (layer.algn() == null && this.algj() != null) {
						this.algj().__ne3881a5bc3975940b2d1c5f9();
					}
					layer.WriteTo(writer);
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990500214));
			{
				ImageLayerElement layer = this.acvr();
				if (layer != null) {
					if (layer.algn() == null && this.algj() != null) {
						this.algj().__ne3881a5bc3975940b2d1c5f9();
					}
					layer.WriteTo(writer);
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476371));
			{
				ImageLayerElement layer = this.acvt();
				if (layer != null) {
					if (layer.algn() == null && this.algj() != null) {
						this.algj().__ne3881a5bc3975940b2d1c5f9();
					}
					layer.WriteTo(writer);
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475797));
			{
				ImageLayerElement layer = this.acvv();
				if (layer != null) {
					if (layer.algn() == null && this.algj() != null) {
						this.algj().__ne3881a5bc3975940b2d1c5f9();
					}
					layer.WriteTo(writer);
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475800));
			// The result is discarded; the entry is only read while its name is current on the
			// writer.
			this.GetPadding();

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477845));
			{
				Element value = this.acvz();
				// For name and text atoms the text is read and dropped before the element writes
				// itself.
				if (value != null && value.algo() is NameAtom) {
					_ = ((NameAtom)value.algo()).Text;
				}
				if (value != null && value.algo() is TextAtom) {
					_ = ((TextAtom)value.algo()).amxf;
				}
				if (value != null) {
					value.WriteTo(writer);
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990494997));
			{
				FormField field = this.acwb();
				if (field != null) {
					field.Write(writer);
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475820));
			{
				Element extra = this.acwd();
				if (extra != null) {
					if (extra.algn() == null && this.algj() != null) {
						this.algj().__ne3881a5bc3975940b2d1c5f9();
					}
					extra.WriteTo(writer);
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499804));
			{
				IList<double> values = this.acwf();
				if (values != null) {
					int count = values.Count;
					// A count other than 3 goes to the writer as expected 3 against the actual
					// count, and every item is still checked; four items, for example, give the
					// pair (3, 4) and then four checks.
					if (count != 3) {
						writer.__n5db584360d07c81a5d3b3759(3, count);
					}
					try {
						// valueArray gets algj() only for the loop, and the finally block resets
						// it to null even when a writer call throws.
						this.valueArray.algk(this.algj());
						for (int index = 0; index < count; ++index) {
							double item = values[index];
							// Values below 0 or above 1 go to the writer as text, while 0.0 and
							// 1.0 pass. NaN fails both comparisons, so it is not passed.
							if (item < 0.0) {
								writer.__nb37deacc37298ade0c624e89(item.ToString());
							}
							if (item > 1.0) {
								writer.__nb37deacc37298ade0c624e89(item.ToString());
							}
						}
					} finally {
						this.valueArray.algk(null);
					}
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499796));
			// The result is discarded; reading the entry while its name is current is the point.
			this.GetCount();

			return;
		} catch (Exception ex) {
			// The exception goes to the writer together with this element, and WriteTo returns
			// normally.
			writer.__n5af374e949600c2c55db5594(this, ex);
			return;
		} finally {
			// This runs on early return, on normal completion and after a caught exception: algk
			// is cleared and the writer is told that this element is finished.
			this.algk((ElementWriter)null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <exclude/>
	public string GetTitle() {
		// String entries use alhh and alhi, and integer entries use alhd and alhe, all keyed by
		// the same table names that WriteTo passes to the writer.
		return this.alhh(StringTable.adwg(1990485599));
	}

	/// <exclude/>
	public void SetTitle(string value) {
		this.alhi(StringTable.adwg(1990485599), value);
	}

	/// <exclude/>
	public int? GetPadding() {
		return this.alhd(StringTable.adwg(1990475800));
	}

	/// <exclude/>
	public void SetPadding(int? value) {
		this.alhe(StringTable.adwg(1990475800), value);
	}

	/// <exclude/>
	public int? GetCount() {
		return this.alhd(StringTable.adwg(1990499796));
	}

	/// <exclude/>
	public void SetCount(int? value) {
		this.alhe(StringTable.adwg(1990499796), value);
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public override void ResetState() {
		base.ResetState();
		// After the base reset, every cached sub-element field goes back to null, so the next
		// access cannot see old children.
		this.innerElement = default(Element);
		this.headerBlock = default(ImageLayerElement);
		this.bodyBlock = default(ImageLayerElement);
		this.footerBlock = default(ImageLayerElement);
		this.sidebarBlock = default(ImageLayerElement);
		this.extraElement = default(Element);
		this.formField = default(FormField);
		this.styleElement = default(Element);
		this.valueArray = default(AtomicArrayElement<double>);
		return;
	}

	private static class SharedCache {
		public static Element.ElementDefault Shared;
	}
}
