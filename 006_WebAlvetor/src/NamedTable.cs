using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

internal class NamedTable : AtomProvider {
	#region constructors

	public NamedTable() {
		// Names compare ordinally, so keys differing only in case are separate entries.
		Entries = new System.Collections.Generic.Dictionary<string, NamedTable.Entry2>(System.StringComparer.Ordinal);
	}
	#endregion
	#region public methods

	/// <summary>
	/// Number of entries in the table.
	/// </summary>
	public int CountEntries() {
		return Entries.Count;
	}

	/// <summary>
	/// Converts the entries into a dictionary atom.
	/// </summary>
	/// <returns>Dictionary atom holding every entry.</returns>
	public override WebAlvetor.IG.Atoms.Atom GetAtom() {
		DictAtom atom;
		atom = new DictAtom();

		foreach (NamedTable.Entry2 entry in Entries.Values) {
			atom[entry.Symbol.GetSymbol()] = entry.Value.GetAtom();
		}
		return atom;
	}

	public override string ToString() {
		System.Text.StringBuilder builder = new System.Text.StringBuilder(ManifestStrings.ResolveString(-42045728));

		foreach (NamedTable.Entry2 entry in this.Entries.Values) {
			builder.Append(entry.Symbol).Append(' ').Append(entry.Value.ToString()).Append(ManifestStrings.ResolveString(-42045813));
		}

		builder.Append(ManifestStrings.ResolveString(-42045697));
		return builder.ToString();
	}

	/// <summary>
	/// Copies the entries into a dictionary atom, merging nested tables into existing dictionaries.
	/// </summary>
	/// <param name="document">Document used to resolve atoms.</param>
	/// <param name="target">Dictionary to fill.</param>
	public void FillAtom(IndirectObject document, DictAtom target) {
		// A nested table is merged into an existing dictionary under the same name; otherwise the
		// value replaces what was there.
		foreach (NamedTable.Entry2 entry in this.Entries.Values) {
			NamedTable nested;
			nested = (entry.Value as NamedTable);

			if (nested == null) {
				target[entry.Symbol.GetSymbol()] = entry.Value.GetAtom();
			}

			else {
				DictAtom existing;
				existing = (document.ResolveAtom(target[entry.Symbol.GetSymbol()]) as DictAtom);
				if (existing == null) {
					target[entry.Symbol.GetSymbol()] = nested.GetAtom();
				}

				else {
					nested.FillAtom(document, existing);
				}
			}
		}
	}
	#endregion
	#region protected methods

	/// <summary>
	/// Reports if a name is already taken outside the table.
	/// </summary>
	/// <param name="name">Name being tested.</param>
	/// <returns>True if the name is reserved.</returns>
	protected virtual bool IsReserved(string name) {
		return false;
	}


	/// <summary>
	/// Chooses a default name for an object.
	/// </summary>
	/// <param name="document">Object to name.</param>
	/// <returns>Name, or null if none can be chosen.</returns>
	protected virtual string ComputeDefaultName(IndirectObject document) {
		return null;
	}
	#endregion
	#region public methods

	public virtual void ClearEntries() {
		this.Entries.Clear();
	}

	/// <summary>
	/// Adds a named entry to the table.
	/// </summary>
	/// <param name="name">Entry name.</param>
	/// <param name="value">Entry value.</param>
	public SymbolReference AddEntry(string name, AtomProvider value) {
		SymbolReference symbol;
		symbol = new SymbolReference(name);
		// Dictionary.Add throws when the name already exists.
		Entries.Add(name, new NamedTable.Entry2(
			symbol,
			value
			));
		return symbol;
	}

	/// <summary>
	/// Adds an entry for an object, named by prefix and object id.
	/// </summary>
	/// <param name="prefix">Name prefix.</param>
	/// <param name="counter">Next number to try.</param>
	/// <param name="document">Object to add.</param>
	public SymbolReference Declare(string prefix, ref int counter, IndirectObject document) {
		System.Globalization.NumberFormatInfo format;
		format = System.Globalization.NumberFormatInfo.InvariantInfo;
		string name;
		name = prefix + document.ObjectId.ToString(format);
		// Reserved names are tested without the first character of the name, which is the prefix.
		if (!Entries.ContainsKey(name) && !this.IsReserved(name.Substring(1))) {
			return this.AddEntry(name, new PointAtom(document));
		}
		else {
			// Name taken, use a numbered one.
			return this.DeclareNext(prefix, ref counter, document);
		}
	}

	/// <summary>
	/// Finds the entry for an object or adds a new one.
	/// </summary>
	/// <param name="prefix">Name prefix.</param>
	/// <param name="counter">Next number to try.</param>
	/// <param name="document">Object to find or add.</param>
	public SymbolReference Resolve(string prefix, ref int counter, IndirectObject document) {
		System.Globalization.NumberFormatInfo format;
		format = System.Globalization.NumberFormatInfo.InvariantInfo;
		string name = prefix + document.ObjectId.ToString(format);
		NamedTable.Entry2 entry;
		// First looks up the name built from prefix and object id; a matching entry is returned as
		// it is.
		bool taken = Entries.TryGetValue(name, out entry);
		if (taken) {
			PointAtom point;
			point = (entry.Value as PointAtom);
			if (point != null && point.Matches(document)) {
				// Already added.
				document = point.GetPoint();
				return entry.Symbol;
			}
		}
		else if (Entries.Count > 0) {
			taken = this.IsReserved(name.Substring(1));
		}

		// Empty table.
		else {
			string defaultName;
			defaultName = this.ComputeDefaultName(document);
			if (defaultName != null) {
				return this.AddEntry(ManifestStrings.ResolveString(-42045708) + defaultName, new PointAtom(document));
			}

			return this.AddEntry(name, new PointAtom(document));
		}

		// The object may already be stored under another name, so all entries are searched before
		// adding.
		foreach (NamedTable.Entry2 existing in Entries.Values) {
			PointAtom point;
			point = (existing.Value as PointAtom);
			if (point != null && point.Matches(document)) {
				// Already added.
				document = point.GetPoint();
				return existing.Symbol;
			}
		}


		string otherName = this.ComputeDefaultName(document);
		if (otherName != null) {
			return this.AddEntry(ManifestStrings.ResolveString(-42045708) + otherName, new PointAtom(document));
		}
		if (!taken) {
			return this.AddEntry(name, new PointAtom(document));
		}
		else {
			return this.DeclareNext(prefix, ref counter, document);
		}
	}

	/// <summary>
	/// Adds an entry under the first free numbered name.
	/// </summary>
	/// <param name="prefix">Name prefix.</param>
	/// <param name="counter">Next number to try.</param>
	/// <param name="document">Object to add.</param>
	/// <returns>Symbol of the new entry, or null if no name is free.</returns>
	private SymbolReference DeclareNext(string prefix, ref int counter, IndirectObject document) {
		System.Globalization.NumberFormatInfo format;
		format = System.Globalization.NumberFormatInfo.InvariantInfo;

		// Counting starts at one when counter is zero or negative.
		int start = (counter <= 0) ? 1 : counter;
		int number = start;

		do {
			string name = prefix + number.ToString(format);

			// Wrap around.
			if (number >= int.MaxValue) {
				number = 1;
			}

			else {
				number++;
			}

			if (!Entries.ContainsKey(name) && !this.IsReserved(name.Substring(1))) {
				// Remember the next number.
				counter = number;
				return this.AddEntry(name, new PointAtom(document));
			}
		}
		while (number != start);

		// Null means every numbered name is taken or reserved.
		return null;
	}
	#endregion
	#region fields

	#pragma warning disable 8618, 0414
	// Table entries.
	protected System.Collections.Generic.Dictionary<string, NamedTable.Entry2> Entries;

	/// <summary>
	/// Entry of the table.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	protected struct Entry2 {
		#region constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="symbol">Entry symbol.</param>
		/// <param name="value">Entry value.</param>
		public Entry2(SymbolReference symbol, AtomProvider value) {
			Symbol = symbol;
			Value = value;
		}
		#endregion
		#region fields

		/// <summary>
		/// Entry symbol.
		/// </summary>
		public SymbolReference Symbol;
		/// <summary>
		/// Entry value.
		/// </summary>
		public AtomProvider Value;
		#endregion
	}
	#pragma warning restore 8618, 0414
	#endregion
}
