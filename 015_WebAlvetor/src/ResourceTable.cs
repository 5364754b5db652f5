/*
 * Keeps a name-keyed table of parsed atoms, each stored with its parse context, tag and cache
 * entry. Alongside the table it holds the source context and root taken from a source location.
 * The table is created on the first Add, so Find on a fresh instance returns nulls. Clone gives a
 * copy whose later additions do not affect the original, though both share the same atom
 * references.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;

internal sealed class ResourceTable {
	[StructLayout(LayoutKind.Auto)]
	private struct ResourceEntry {
		public ParseContext space;

		public string tag;

		public Atom item;

		public CacheEntry info;

		public ResourceEntry(ParseContext space, string tag, Atom item, CacheEntry info) {
			this.space = space;
			this.tag = tag;
			this.item = item;
			this.info = info;
		}
	}

	/// <summary>
	/// Null until the first Add, which creates it with ordinal string comparison.
	/// </summary>
	private SortedList<string, ResourceEntry> entries;

	public readonly ParseContext source;

	public readonly Atom root;

	public ResourceTable(in SourceLocation location) {
		source = location.Context;
		root = location.Root;
	}

	public ResourceTable Clone(in SourceLocation location) {
		ResourceTable copy = new ResourceTable(in location);
		if (entries != null) {
			copy.entries = new SortedList<string, ResourceEntry>(entries);
		}
		return copy;
	}

	/// <summary>
	/// For an unknown name, TryGetValue yields a default entry. As a result every out value and the
	/// return value are null, the same as for an empty table.
	/// </summary>
	public Atom Find(string name, out ParseContext space, out string tag, out CacheEntry info) {
		if (entries == null) {
			space = null;
			tag = null;
			info = null;
			return null;
		}
		entries.TryGetValue(name, out var value);
		space = value.space;
		tag = value.tag;
		info = value.info;
		return value.item;
	}

	public void Add(string name, Atom item, ParseContext space, string tag, CacheEntry info) {
		if (entries == null) {
			entries = new SortedList<string, ResourceEntry>(StringComparer.Ordinal);
		}
		// Adding a name that already exists replaces its entry.
		entries[name] = new ResourceEntry(space, tag, item, info);
	}
}
