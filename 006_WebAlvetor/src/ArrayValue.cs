/*
 * Wraps a list of atom providers as one array value: GetAtom builds an ArrayAtom from each item's
 * atom in order, and ToString prints the items inside brackets in rows whose width depends on the
 * item types.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal sealed class ArrayValue : AtomProvider {

	private List<AtomProvider> items;
	public ArrayValue(List<AtomProvider> a) { items = a; }
	public override Atom GetAtom() { var array = new ArrayAtom(); for(var i = 0; i < items.Count; i++) array.Append(items[i].GetAtom()); return array; }
	public override string ToString() {
		// Items per row are 10 for whole numbers, 5 once any number has a fraction after rounding
		// to six places, 4 for points, and 1 if any other item appears; e.g. 2, 3.5, 7 gives 5 per
		// row.
		int format = 10;
		for(int i = 0; i < items.Count; i++) {
			AtomProvider item = items[i];
			var l = item as NumericValue;
			if(l != null) {
				if(format > 5) {
					var flt = Math.Round(l.GetValue(), 6);
					if (flt != Math.Truncate(flt)) format = 5;
				}
			} else if(item is PointAtom) {
				if(format > 4) format = 4;
			} else {
				format = 1; break;
			}
		}
		System.Text.StringBuilder sb = new System.Text.StringBuilder(); sb.Append('[');
		for(int i = 0, count = 0; i < items.Count; i++) {
			if(count < format) {
				count++;
				sb.Append(' ');
			} else {
				count = 1;
				sb.Append(ManifestStrings.ResolveString(-42045813));
			}
			sb.Append(items[i].ToString());
		}
		sb.Append(ManifestStrings.ResolveString(-42045824));
		return sb.ToString();
	}
}
