/*
 * Writes nested marked entries into page content, keeps them balanced across page changes and
 * collects pending values for the document's structure tree. Each Push writes an opening record
 * and each Pop a closing one, after SyncScope has pointed CurrentScope at the document's current
 * page. When the page changes, all open entries are closed on the old page and reopened on the new
 * one. Flush requires every entry to be closed and then merges the pending atom and string values
 * into a fresh StructureTree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class WriteContext
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Document2 document;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PageRef CurrentScope;

	/// <summary>
	/// Open entries, outermost first; Pop checks the last item.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<Entry2> Entries;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal StructureTree structure;

	private Dictionary<string, string> stringValues;

	private Dictionary<string, Atom> atomValues;

	private bool changed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<Binding> Bindings = new List<Binding>();

	private bool enabled = true;

	private WriteContext()
	{
	}

	internal WriteContext(Document2 document)
	{
		this.document = document;
		ResetState();
	}

	public Dictionary<string, string> GetStringValues()
	{
		return stringValues;
	}

	public void SetStringValues(Dictionary<string, string> values)
	{
		stringValues = values;
	}

	public Dictionary<string, Atom> GetAtomValues()
	{
		return atomValues;
	}

	public void SetAtomValues(Dictionary<string, Atom> values)
	{
		atomValues = values;
	}

	public bool IsChanged()
	{
		return changed;
	}

	public void SetChanged(bool value)
	{
		changed = value;
	}

	/// <summary>
	/// Clears the page, entries, tree and pending values; Bindings and enabled keep their values.
	/// </summary>
	internal void ResetState()
	{
		CurrentScope = null;
		Entries = new List<Entry2>();
		structure = null;
		SetStringValues(new Dictionary<string, string>());
		SetAtomValues(new Dictionary<string, Atom>());
		SetChanged(false);
	}

	/// <summary>
	/// Created on first use and kept until ResetState.
	/// </summary>
	public StructureTree GetWriter()
	{
		if (structure == null)
		{
			structure = new StructureTree(document);
		}
		return structure;
	}

	public List<Binding> GetBindings()
	{
		return Bindings;
	}

	public Binding AddBinding(SvgDocument source, XRect2 rect)
	{
		// The binding records the document's PageNumber at the time of the call.
		Binding binding = new Binding(source, document.PageNumber, rect);
		GetBindings().Add(binding);
		return binding;
	}

	/// <summary>
	/// Builds an entry without pushing it; the number from AllocateNumber is stored as its depth
	/// and written after the name by OpenEntry.
	/// </summary>
	public Entry2 CreateEntry(string name)
	{
		return new Entry2(name, AllocateNumber());
	}

	/// <summary>
	/// Writes an opening record followed at once by its closing record.
	/// </summary>
	public Entry2 Scoped(Entry2 entry)
	{
		return Pop(Push(entry));
	}

	public Entry2 Scoped(string name)
	{
		Push(new string[1]
		{
			name
		});
		return Pop(new string[1]
		{
			name
		});
	}

	/// <summary>
	/// The entry must be on top; it is closed and opened again with the same data.
	/// </summary>
	public Entry2 Replace3(Entry2 entry)
	{
		return Push(Pop(entry));
	}

	public Entry2 Replace2(string name)
	{
		// Closes whatever entry is on top, then opens a new one under name; an empty stack throws
		// ArgumentOutOfRangeException.
		Pop(Entries[Entries.Count - 1]);
		return Push(new string[1]
		{
			name
		});
	}

	public Entry2 Push(Entry2 entry)
	{
		SyncScope();
		Entries.Add(entry);
		OpenEntry(entry);
		return entry;
	}

	/// <summary>
	/// Rejects any entry that is not on top by reference; an empty stack throws
	/// ArgumentOutOfRangeException from the indexer.
	/// </summary>
	public Entry2 Pop(Entry2 entry)
	{
		SyncScope();
		Entry2 last = Entries[Entries.Count - 1];
		if (last != entry)
		{
			throw new Exception(ManifestStrings.ResolveString(-42398012));
		}
		CloseEntry(last);
		Entries.RemoveAt(Entries.Count - 1);
		return last;
	}

	/// <summary>
	/// Pushes in array order and returns the last new entry, or null for an empty array.
	/// </summary>
	public Entry2 Push(string[] names)
	{
		SyncScope();
		Entry2 entry = null;
		foreach (string name in names)
		{
			entry = Push(new Entry2(name, AllocateNumber()));
		}
		return entry;
	}

	/// <summary>
	/// Names are matched by value against the top, innermost first: after Push({"A","B"}) this must
	/// be called with {"B","A"}. Returns the last entry popped, or null for an empty array.
	/// </summary>
	public Entry2 Pop(string[] names)
	{
		SyncScope();
		Entry2 entry = null;
		foreach (string text in names)
		{
			entry = Entries[Entries.Count - 1];
			if (entry.GetName() != text)
			{
				throw new Exception(ManifestStrings.ResolveString(-42398012));
			}
			Pop(entry);
		}
		return entry;
	}

	internal void Flush()
	{
		SyncScope();
		if (Entries.Count != 0)
		{
			throw new Exception(ManifestStrings.ResolveString(-42397943));
		}
		// A fresh tree, not the one cached by GetWriter, is built only when there are pending
		// values.
		if (GetAtomValues().Count > 0 || GetStringValues().Count > 0)
		{
			StructureTree tree = new StructureTree(document);
			tree.EnsureStructure();
			MergeAtomValues(tree);
			MergeStringValues(tree);
		}
	}

	/// <summary>
	/// For each key, an existing entry that resolves to text different from the pending atom
	/// throws; an equal one is left alone; a missing one gets a duplicate of the pending atom.
	/// </summary>
	private void MergeAtomValues(StructureTree tree)
	{
		foreach (KeyValuePair<string, Atom> item2 in GetAtomValues())
		{
			DictAtom dict = (DictAtom)tree.GetRoleMap().GetClassElement().GetAtom();
			Atom atom = tree.GetCatalog().ResolveAtom(dict[item2.Key]);
			if (atom != null && atom.ToString() != tree.GetCatalog().ResolveAtom(item2.Value).ToString())
			{
				throw new Exception(ManifestStrings.ResolveString(-42397838) + item2.Key + ManifestStrings.ResolveString(-42397885) + atom.ToString() + ManifestStrings.ResolveString(-42397788) + item2.Value.ToString() + ManifestStrings.ResolveString(-42182077));
			}
			if (atom == null)
			{
				dict[item2.Key] = item2.Value.Duplicate();
			}
		}
	}

	private void MergeStringValues(StructureTree tree)
	{
		foreach (KeyValuePair<string, string> item in GetStringValues())
		{
			DictAtom dict = (DictAtom)tree.GetRoleMap().GetRoleElement().GetAtom();
			Atom atom = dict[item.Key];
			// Same rule as MergeAtomValues, but it compares name text and stores a new NameAtom
			// when the key is missing.
			if (atom != null && Atom.GetNameText(atom) != item.Value)
			{
				throw new Exception(ManifestStrings.ResolveString(-42397793) + item.Key + ManifestStrings.ResolveString(-42397885) + Atom.GetNameText(atom) + ManifestStrings.ResolveString(-42397788) + item.Value + ManifestStrings.ResolveString(-42182077));
			}
			if (atom == null)
			{
				dict[item.Key] = new NameAtom(item.Value);
			}
		}
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	/// <summary>
	/// On the first call a page is added if the document has none, and that page is cached.
	/// </summary>
	public void SyncScope()
	{
		if (CurrentScope == null)
		{
			if (document.CurrentPage == 0)
			{
				document.CurrentPage = document.AddPage();
			}
			CurrentScope = (PageRef)document.IndirectObjectStore[document.CurrentPage];
			return;
		}
		if (CurrentScope.ObjectId != document.CurrentPage)
		{
			// Closing goes innermost first and reopening outermost first, so with [A, B] open the
			// old page gets close B, close A and the new page gets open A, open B.
			for (int num = Entries.Count - 1; num >= 0; num--)
			{
				CloseEntry(Entries[num]);
			}
			CurrentScope = (PageRef)document.IndirectObjectStore[document.CurrentPage];
			for (int i = 0; i < Entries.Count; i++)
			{
				OpenEntry(Entries[i]);
			}
		}
	}

	private int OpenEntry(Entry2 entry)
	{
		string str = ((entry.GetSource() != null) ? (ManifestStrings.ResolveString(-42397713) + entry.GetSource().ObjectId) : string.Empty);
		string text = ((entry.GetAttributes() != null) ? (ManifestStrings.ResolveString(-42397703) + entry.GetAttributes().ToString()) : string.Empty);
		// Only attribute text under 200 characters gets the string replacement and has its line
		// breaks turned into spaces; longer text is written unchanged.
		if (text.Length > 0 && text.Length < 200)
		{
			text = text.Replace(ManifestStrings.ResolveString(-42045813), ManifestStrings.ResolveString(-42056028)).Replace('\n', ' ').Replace('\r', ' ');
		}
		return CurrentScope.AppendContent(ManifestStrings.ResolveString(-42397749) + NameAtom.NormalizeName(entry.GetName()) + ManifestStrings.ResolveString(-42397731) + entry.GetDepth() + str + text + ManifestStrings.ResolveString(-42398679));
	}

	/// <summary>
	/// The closing record is the same for every entry, so the argument is not read.
	/// </summary>
	private int CloseEntry(Entry2 entry)
	{
		return CurrentScope.AppendContent(ManifestStrings.ResolveString(-42398663));
	}

	private int AllocateNumber()
	{
		return document.GetInfoInt(0, ManifestStrings.ResolveString(-42398710));
	}

	internal struct BindingState
	{
		public SvgDocument Source;

		public int Count;

		public bool Hidden;

		public HashSet<string> Names;

		public int Index;

		public RectangleD Options;

		public BindingState(SvgDocument source, int index, in RectangleD options)
		{
			Hidden = false;
			Names = null;
			Source = source;
			// Count is the number of children in source, or 0 when it has none; source itself must
			// be non-null.
			Count = source.GetChildren() != null ? source.GetChildren().Count : 0;
			Index = index;
			Options = options;
		}
	}

	internal sealed class Binding
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BindingState state;

		public Binding(SvgDocument source, int index, XRect2 rect)
		{
			// The rectangle is turned into a builder and read back as a RectangleD for the stored
			// bounds.
			PathCursor cursor = rect.ToBuilder();
			RectangleD bounds = cursor.GetRectangleF();
			state = new BindingState(source, index, in bounds);
		}

		internal BindingState GetState()
		{
			return state;
		}

		public SvgDocument GetSource()
		{
			return state.Source;
		}

		public void SetSource(SvgDocument source)
		{
			state.Source = source;
		}

		public int GetIndex()
		{
			return state.Index;
		}

		public void SetIndex(int index)
		{
			state.Index = index;
		}

		public bool IsVisible()
		{
			return !state.Hidden;
		}

		public void SetVisible(bool visible)
		{
			state.Hidden = !visible;
		}

		public HashSet<string> GetNames()
		{
			return state.Names;
		}

		public void SetNames(HashSet<string> names)
		{
			state.Names = names;
		}
	}

	/// <summary>
	/// Holds the name, number, optional attributes and optional source object that OpenEntry
	/// writes.
	/// </summary>
	internal sealed class Entry2
	{
		private string name;

		private int depth;

		private DictAtom attributes;

		private IndirectObject source;

		private Entry2()
		{
		}

		internal Entry2(string name, int depth)
		{
			SetName(name);
			SetDepth(depth);
		}

		public string GetName()
		{
			return name;
		}

		public void SetName(string value)
		{
			name = value;
		}

		public int GetDepth()
		{
			return depth;
		}

		public void SetDepth(int value)
		{
			depth = value;
		}

		public DictAtom GetAttributes()
		{
			return attributes;
		}

		public void SetAttributes(DictAtom value)
		{
			attributes = value;
		}

		public IndirectObject GetSource()
		{
			return source;
		}

		public void SetSource(IndirectObject value)
		{
			source = value;
		}
	}
}
