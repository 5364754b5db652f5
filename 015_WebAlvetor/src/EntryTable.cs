/*
 * Keeps an ordered list of TableEntry values deduplicated by their vsp string. Indices handed out
 * by AddEntry stay stable because entries are only ever appended.
 */
using System.Collections.Generic;

internal sealed class EntryTable {
		List<TableEntry> entries = new List<TableEntry> ();

		ScaledPoint defaultStyle;

		public EntryTable () {
			defaultStyle = new ScaledPoint (1, 1000, new ColorValue (0.8, 0.8, 0.8, 1));
		}

		public ScaledPoint GetDefaultStyle () {
			return new ScaledPoint (defaultStyle);
		}

		/// <summary>
		/// Returns the index of an existing entry with the same vsp, discarding the new entry.
		/// Otherwise it appends. For example, two adds with equal keys both return 0 and the count
		/// stays 1. The lookup is linear.
		/// </summary>
		public int AddEntry (ColorValue color, int size, ScaledPoint style, bool flag) {
			int index;
			TableEntry entry = new TableEntry (color, size, style, flag);
			if ((index = IndexOfKey (entry.vsp)) == -1) {
				index = entries.Count;
				entries.Add (entry);
			}
			return index;
		}

		public int AddEntry (int color, int size, ScaledPoint style, bool flag) {
			int index;
			TableEntry entry = new TableEntry (color, size, style, flag);
			if ((index = IndexOfKey (entry.vsp)) == -1) {
				index = entries.Count;
				entries.Add (entry);
			}
			return index;
		}

		/// <summary>
		/// Out-of-range indices, including negatives, give null rather than throwing.
		/// </summary>
		public TableEntry GetEntry (int index) {
			return index >= 0 && index < entries.Count ? entries [index] : null;
		}

		public int IndexOfKey (string key) {
			for (int i = 0; i < entries.Count; i++) {
				if (entries [i].vsp == key) {
					return i;
				}
			}
			return -1;
		}

		public bool ContainsKey (string key) {
			foreach (TableEntry entry in entries) {
				if (entry.vsp == key) {
					return true;
				}
			}
			return false;
		}

		public int GetCount () {
			return entries.Count;
		}
	
}
