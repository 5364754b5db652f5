/*
 * Element built on BorderElement2 that adds an array-kind items key and a single count key, with
 * the count read and set as a nullable integer. Constructors validate a root and parse context or
 * take over a copy of another element. Write lets the base write first, then walks the items with
 * the item array bound to the writer, and writes an explicit null when no count is set.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
sealed partial class ListElement4 : BorderElement2 {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> itemArray;
	public ListElement4() {
	}
	public ListElement4(Atom root, ParseContext context) : this() {
		if (!CanAttach(root, context)) throw new ArgumentException(StringTable.Get(1990498551));
	}
	public ListElement4(ParseContext context) : this() {
		if (!CanAttach(context)) throw new ArgumentException(StringTable.Get(1990500139));
	}
	public ListElement4(Element copy, InitMode mode = InitMode.None) : this() {
		if (mode == InitMode.Before) SetSiblingOrder(true);
		if (mode == InitMode.After) SetSiblingOrder(false);
		Swap(copy.CopyMyself());
	}
	internal override void AppendAttributeNames(List<string> names) {
		base.AppendAttributeNames(names);
		names.AddRange(new string[] { StringTable.Get(1990477295), StringTable.Get(1990499619) });
	}
	public override ElementFlags GetKeyKind(string name) {
		ElementFlags kind = base.GetKeyKind(name);
		if (kind != ElementFlags.None) return kind;
		// The items key is the one array-kind key here, and count is single-valued; any other name
		// keeps the base result.
		if (name == StringTable.Get(1990477295)) {
			kind = ElementFlags.Array;
		} else if (name == StringTable.Get(1990499619)) {
			kind = ElementFlags.Single;
		}
		return kind;
	}
	public override void Write(ElementWriter writer) {
		try {
			if (!writer.Open((Element)this)) {
				return;
			}
			base.Write(writer);
			SetWriter(writer);
			writer.Open(StringTable.Get(1990477295));
			int zzI;
			IList<string> zzChild = GetItems();
			if (zzChild != null) {
				int zzN = zzChild.Count;
				try {
					// The item array's writer is set only for the loop and is cleared in finally,
					// even if reading an item throws.
					itemArray.SetWriter(GetWriter());
					for (zzI = 0; zzI < zzN; ++zzI) {
						_ = zzChild[zzI];
					}
				} finally {
					itemArray.SetWriter(null);
				}
			}
			writer.Open(StringTable.Get(1990499619));
			// An unset count is written as an explicit null.
			if (!GetCount().HasValue) {
				writer.WriteNull();
			}
			return;
		} catch (Exception __e) {
			writer.HandleError(this, __e);
			return;
		} finally {
			SetWriter(null);
			writer.Close(this);
		}
	}
	public int? GetCount() {
		return GetInt(StringTable.Get(1990499619));
	}
	public void SetCount(int? value) {
		SetInt(StringTable.Get(1990499619), value);
	}
	public override void ReleaseChildren() {
		base.ReleaseChildren();
		// Drops the cached item array after the base release.
		itemArray = null;
	}
}
