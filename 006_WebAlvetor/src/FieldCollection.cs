/// <summary>
/// Keeps a list of form fields that are stored as references inside an owning field's atom
/// dictionary, exposes it through the generic and non-generic list interfaces, and defines related
/// element types. FieldCollection reads the entry array from the owner's content again on most
/// calls. It resolves each reference to a FormField3 cached by object id, and keeps a name-to-index
/// map that name lookups check and rebuild when it is stale. Its mutators create the entry array on
/// demand and give each inserted field a back-reference to the owner unless the collection is root.
/// FieldBinding answers hit tests from its Operand bounds. ChoiceFieldElement, GroupElement16 and
/// NumericArrayElement2 wrap dictionary atoms with typed accessors and walk their keys for a
/// ContentVisitor, and StringGreaterOperator compares two popped strings ordinally.
/// </summary>
[System.ComponentModel.Category("Component")]
internal sealed class FieldCollection : System.Collections.Generic.IList<FormField3>, System.Collections.Generic.ICollection<FormField3>, System.Collections.Generic.IEnumerable<FormField3>, System.Collections.IEnumerable, System.Collections.IList, System.Collections.ICollection {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal FormField3 Owner;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal bool Locked;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal System.Collections.Generic.Dictionary<int, FormField3> FieldsById = new System.Collections.Generic.Dictionary<int, FormField3>();
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal System.Collections.Generic.Dictionary<string, int> FieldIndexByName = new System.Collections.Generic.Dictionary<string, int>();
	/// <summary>
	/// A null owner is rejected with NullReferenceException rather than ArgumentNullException.
	/// </summary>
	internal FieldCollection(FormField3 a) {
		if (a == null) {
			throw new System.NullReferenceException();
		}

		Owner = a;
	}

	/// <summary>
	/// Root status depends only on whether the owner's content has a child under one key, the same
	/// key GetEntries uses to choose where the entry array lives.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Whether this is the root element of the Fields tree.")]
	public bool IsRoot {
		get {
			return WebAlvetor.IG.Atoms.Atom.GetChild(Owner.Content, ManifestStrings.ResolveString(-42073731)) != null;
		}
	}

	/// <summary>
	/// Returns null when the owner has no object id or when the resolved value is not an ArrayAtom,
	/// and callers treat null as an empty collection; it creates nothing, so read-only members
	/// leave the owner's content unchanged.
	/// </summary>
	private ArrayAtom GetEntries() {
		if (Owner.ObjectId == 0) {
			return null;
		}

		// The direct cast throws InvalidCastException when the owner's content is some other kind
		// of atom.
		DictAtom a = (DictAtom)(object)Owner.Content;
		WebAlvetor.IG.Atoms.Atom b = Owner.ResolveAtom(a[ManifestStrings.ResolveString(-42073731)]);
		// With the nested child present the array is taken from inside it under one key; otherwise
		// it is taken from the owner's content under another key.
		if (b != null) {
			return (object)Owner.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(b, ManifestStrings.ResolveString(-42024209))) as ArrayAtom;
		}
		else {
			return (object)Owner.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(a, ManifestStrings.ResolveString(-42021727))) as ArrayAtom;
		}
	}

	/// <summary>
	/// Write-side counterpart of GetEntries, called by Insert when no array exists yet; it builds
	/// any missing dictionary and array in the owner's content and returns the array it stored.
	/// </summary>
	private ArrayAtom GetOrCreateEntries() {
		if (Owner.ObjectId == 0) {
			return null;
		}

		DictAtom a = (DictAtom)(object)Owner.Content;
		// Selects the nested layout when a name-valued child of the owner's content equals one
		// fixed name.
		bool i = WebAlvetor.IG.Atoms.Atom.GetNameText(Owner.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(a, ManifestStrings.ResolveString(-42045466)))) == ManifestStrings.ResolveString(-42072561);
		if (i) {
			DictAtom g = (object)Owner.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(a, ManifestStrings.ResolveString(-42073731))) as DictAtom;
			// A missing nested dictionary is created and stored under the key that IsRoot and
			// GetEntries look for.
			if (g == null) {
				g = new DictAtom();
				a[ManifestStrings.ResolveString(-42073731)] = g;
			}

			a = g;
		}

		// The array key differs between the nested and direct layouts and matches the two keys
		// GetEntries reads.
		string b = i ? ManifestStrings.ResolveString(-42024209) : ManifestStrings.ResolveString(-42021727);
		ArrayAtom e = (object)Owner.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(a, b)) as ArrayAtom;
		// An existing value that is not an ArrayAtom yields null from the as cast and is replaced
		// by a new empty array.
		if (e == null) {
			e = new ArrayAtom();
			a[b] = e;
		}

		return e;
	}

	/// <summary>
	/// Reads the entry array afresh each time, so the count reflects direct edits to the owner's
	/// content; a missing array counts as 0.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The number of Fields in the collection.")]
	public int Count {
		get {
			ArrayAtom a = GetEntries();
			if (a == null) {
				return 0;
			}

			return a.Count;
		}
	}

	internal FormField3[] ToFieldArray() {
		// The array is sized from Count and filled by CopyTo from index 0; an entry that does not
		// resolve leaves null in its slot.
		FormField3[] a = new FormField3[Count];
		CopyTo(a, 0);
		return a;
	}

	internal System.Collections.Generic.List<string> GetFieldNames() {
		System.Collections.Generic.List<string> a = new System.Collections.Generic.List<string>();
		// Names are added in enumeration order, and duplicates are kept.
		foreach (FormField3 e in this) {
			a.Add(e.PartialName);
		}

		return a;
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Copies the Fields into an array.")]
	public void CopyTo(FormField3[] a, int b) {
		// Copies nothing when there is no entry array; a target too small for all the entries
		// fails in SetValue partway through the copy.
		ArrayAtom e = GetEntries();
		if (e == null) {
			return;
		}

		for (int g = e.Count, i = 0; i < g; i++) {
			a.SetValue(GetField(i, e), b);
			b++;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets or sets the Field at the specified index.")]
	public FormField3 this[int a] {
		get {
			ArrayAtom b = GetEntries();
			// The index must lie in 0 through Count minus 1; with no entry array, every index is
			// out of range.
			if (b == null || a < 0 || a >= b.Count) {
				throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42374528));
			}

			return GetField(a, b);
		}

		set {
			if (Locked) {
				throw new System.NotSupportedException();
			}

			ArrayAtom b = GetEntries();
			if (b == null || a < 0 || a >= b.Count) {
				throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42374497));
			}

			// Replacement is a removal followed by an insert at the same index, so the new field
			// passes Insert's checks and gets the owner back-reference; if Insert throws, the old
			// entry is already gone.
			RemoveAt(a);
			Insert(a, value);
		}
	}

	/// <summary>
	/// Resolves the reference at index a to an indirect object and returns the cached FormField3
	/// for its object id, building and caching one on first use; an unresolvable entry yields null.
	/// </summary>
	private FormField3 GetField(int a, ArrayAtom b) {
		IndirectObject e = Owner.ResolveObject(b[a]);
		if (e == null) {
			return null;
		}

		FormField3 g = null;
		if (FieldsById.TryGetValue(e.ObjectId, out g)) {
			return g;
		}

		g = FormField3.FromObject(e.ObjectId, Owner.ObjectSoup);
		FieldsById[g.ObjectId] = g;
		return g;
	}

	/// <summary>
	/// Fast path: if the name map points to an index whose field still carries this name, that
	/// field is returned without a scan.
	/// </summary>
	private FormField3 GetField(string a, ArrayAtom b) {
		int e = -1;
		if (FieldIndexByName.TryGetValue(a, out e)) {
			// The stored index is checked against Count because the map can hold an index past the
			// current end.
			FormField3 g = e < Count ? GetField(e, b) : null;
			if (g != null && g.PartialName == a) {
				return g;
			}
		}

		// On a miss, the whole map is rebuilt by scanning every entry and skipping unresolvable
		// ones; with duplicate names the later index overwrites the earlier, so names "x" at 0 and
		// 2 map to 2.
		FieldIndexByName.Clear();
		int i = b.Count;
		for (int m = 0; m < i; m++) {
			FormField3 n = GetField(m, b);
			if (n != null) {
				FieldIndexByName[n.PartialName] = m;
			}
		}

		if (FieldIndexByName.TryGetValue(a, out e)) {
			return GetField(e, b);
		}

		return null;
	}

	/// <summary>
	/// A null name throws; an owner without an entry array returns null without scanning.
	/// </summary>
	public FormField3 FindField(string a) {
		if (a == null) {
			throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42374422));
		}

		ArrayAtom b = GetEntries();
		if (b == null) {
			return null;
		}

		return GetField(a, b);
	}

	/// <summary>
	/// Sets the field's PartialName and then appends it, so an existing field with the same name is
	/// not replaced, and the rename stays even if AppendField throws.
	/// </summary>
	public void SetField(string a, FormField3 b) {
		if (Locked) {
			throw new System.NotSupportedException();
		}

		if (b == null) {
			throw new System.ArgumentNullException();
		}

		b.PartialName = a;
		AppendField(b);
	}

	/// <summary>
	/// Inserts at the current Count and returns that index: with 3 entries, the field lands at
	/// index 3 and 3 is returned.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	public int AppendField(FormField3 a) {
		if (Locked) {
			throw new System.NotSupportedException();
		}

		int b = Count;
		Insert(b, a);
		return b;
	}

	/// <summary>
	/// Empties the entry array and the name map but leaves FieldsById, so a re-added object id gets
	/// its cached instance back.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Removes all Fields.")]
	public void Clear() {
		if (Locked) {
			throw new System.NotSupportedException();
		}

		ArrayAtom a = GetEntries();
		if (a != null) {
			a.Clear();
		}

		FieldIndexByName.Clear();
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Determines whether the list contains a specific Field.")]
	public bool Contains(FormField3 a) {
		return IndexOf(a) >= 0;
	}

	/// <summary>
	/// Linear scan comparing each resolved entry with Equals; a missing array gives -1, and a null
	/// argument throws, which also makes Contains(null) throw.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Determines the index of a specific Field.")]
	public int IndexOf(FormField3 a) {
		if (a == null) {
			throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42374431));
		}

		ArrayAtom b = GetEntries();
		if (b != null) {
			for (int e = Count, g = 0; g < e; g++) {
				FormField3 i = GetField(g, b);
				if (i != null && i.Equals(a)) {
					return g;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// The checks run in this order: Locked, owner without an object id, null field, then the index
	/// range, which allows a equal to Count for appending.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Inserts a Field into the list at the specified position.")]
	public void Insert(int a, FormField3 b) {
		if (Locked) {
			throw new System.NotSupportedException();
		}

		if (Owner.ObjectId == 0) {
			throw new System.NotSupportedException();
		}

		if (b == null) {
			throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42374404));
		}

		ArrayAtom e = GetEntries();
		if (e == null) {
			// The array is created only after the lock, object id and null checks pass, but an
			// out-of-range index is rejected after this point, so that call can leave a new empty
			// array behind.
			e = GetOrCreateEntries();
		}

		if (a < 0 || a > e.Count) {
			throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42374453));
		}

		FormField3 g = b.Parent;
		// A field already listed under its parent, or in the document's top-level field list when
		// it has no parent, is rejected with ArgumentException.
		if ((g == null ? Owner.Document.FormFields.Fields : g.Children).Contains(b)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42374458));
		}

		e.Insert(a, new ReferenceAtom2(b));
		// Non-root collections store a reference back to the owner in the inserted field under a
		// fixed key; root collections remove that key instead.
		if (!IsRoot) {
			WebAlvetor.IG.Atoms.Atom.SetChild(b.Content, ManifestStrings.ResolveString(-42010631), new ReferenceAtom2(Owner));
		}
		else {
			WebAlvetor.IG.Atoms.Atom.RemoveChild(b.Content, ManifestStrings.ResolveString(-42010631));
		}

		// Both caches record the new field, but name-map entries at or after index a are not
		// shifted; the name lookup detects those stale entries and rebuilds.
		FieldsById[b.ObjectId] = b;
		FieldIndexByName[b.PartialName] = a;
	}

	/// <summary>
	/// Returns false instead of throwing when the field is not listed; a null field throws through
	/// IndexOf.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Removes a Field.")]
	public bool Remove(FormField3 a) {
		if (Locked) {
			throw new System.NotSupportedException();
		}

		int b = IndexOf(a);
		if (b < 0) {
			return false;
		}

		RemoveAt(b);
		return true;
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Removes a Field at a specified position.")]
	public void RemoveAt(int a) {
		if (Locked) {
			throw new System.NotSupportedException();
		}

		ArrayAtom b = GetEntries();
		if (b == null || a < 0 || a >= b.Count) {
			throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42374348));
		}

		// Resolving the entry before removal puts its field into FieldsById.
		GetField(a, b);
		b.RemoveAt(a);
		// The name map is rebuilt with indexes above a shifted down by one and the removed index
		// dropped: removing 1 from {a:0, b:1, c:2} gives {a:0, c:1}.
		System.Collections.Generic.Dictionary<string, int> e = new System.Collections.Generic.Dictionary<string, int>();
		foreach (System.Collections.Generic.KeyValuePair<string, int> i in FieldIndexByName) {
			if (i.Value < a) {
				e.Add(i.Key, i.Value);
			}
			else if (i.Value > a) {
				e.Add(i.Key, i.Value - 1);
			}
		}

		FieldIndexByName = e;
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets an enumerator for the Collection.")]
	public System.Collections.Generic.IEnumerator<FormField3> GetEnumerator() {
		return new CollectionEnumerator(this);
	}

	/// <summary>
	/// Read-only when there is no object id to hold entries or when Locked is set; IList's
	/// IsFixedSize and IsReadOnly use the same test.
	/// </summary>
	bool System.Collections.Generic.ICollection<FormField3>.IsReadOnly {
		get {
			return Owner.ObjectId == 0 || Locked;
		}
	}

	void System.Collections.Generic.ICollection<FormField3>.Add(FormField3 a) {
		AppendField(a);
	}

	bool System.Collections.IList.IsFixedSize {
		get {
			return Owner.ObjectId == 0 || Locked;
		}
	}

	bool System.Collections.IList.IsReadOnly {
		get {
			return Owner.ObjectId == 0 || Locked;
		}
	}

	object System.Collections.IList.this[int a] {
		get {
			return this[a];
		}

		set {
			// A non-FormField3 value throws InvalidCastException here, while null reaches Insert
			// and throws ArgumentNullException.
			this[a] = (FormField3)value;
		}
	}

	int System.Collections.IList.Add(object a) {
		return AppendField((FormField3)a);
	}

	bool System.Collections.IList.Contains(object a) {
		// Objects of another type give false without a cast; null is passed on and throws
		// ArgumentNullException from IndexOf.
		if (a != null && !(a is FormField3)) {
			return false;
		}

		return Contains((FormField3)a);
	}

	int System.Collections.IList.IndexOf(object a) {
		if (a != null && !(a is FormField3)) {
			return -1;
		}

		return IndexOf((FormField3)a);
	}

	void System.Collections.IList.Insert(int a, object b) {
		Insert(a, (FormField3)b);
	}

	void System.Collections.IList.Remove(object a) {
		// Objects of another type are ignored silently; null is passed on and throws from IndexOf.
		if (a == null || a is FormField3) {
			Remove((FormField3)a);
		}
	}

	bool System.Collections.ICollection.IsSynchronized {
		get {
			return false;
		}
	}

	object System.Collections.ICollection.SyncRoot {
		get {
			return this;
		}
	}

	void System.Collections.ICollection.CopyTo(System.Array a, int b) {
		// Each element goes through the indexer, which re-reads the entry array; a target array of
		// an incompatible element type fails in SetValue.
		for (int e = Count, g = 0; g < e; g++) {
			a.SetValue(this[g], b);
			b++;
		}
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}

internal sealed partial class FieldBinding : GeometryBase {
	/// <summary>
	/// The bounds from which all three geometry queries below are answered.
	/// </summary>
	public Bounds2 Operand;
	public TextFieldFlags Context;
	public ScannerBase Scope;
	public ushort OperandKind;
	public Color32 Color;
	public ushort SourceKind;
	public ParagraphAlign Style;
	public ushort LeftMargin;
	public ushort RightMargin;
	public ushort Indent;
	public short Leading;
	public string VariableName;
	public string InitialText;
	public ScriptDocument Owner;
	public FieldBinding() {
	}

	public override ElementKind2 Holder() {
			return ElementKind2.FieldBinding;
	}

	/// <summary>
	/// The evaluator and ushort arguments are ignored, so the result depends only on Operand and
	/// the matrix, passed to the base overload.
	/// </summary>
	public override Rectangle2 TransformRect(Evaluator2 a, ushort b, AffineMatrix3 e) {
		return TransformRect(Operand, e);
	}

	/// <summary>
	/// Tests against Operand only, passing e and g through unchanged.
	/// </summary>
	public override bool ContainsPoint(Evaluator2 a, ushort b, double e, double g) {
		return ContainsPoint(Operand, e, g);
	}

	public override bool IntersectsRect(Evaluator2 a, ushort b, Rectangle2 e) {
		return IntersectsRect(Operand, e);
	}
}

internal sealed class ChoiceFieldElement : StyledElement {
	public ChoiceFieldElement() {
	}

	/// <summary>
	/// Throws ArgumentException when Initialize rejects the atom and indirect object pair.
	/// </summary>
	public ChoiceFieldElement(WebAlvetor.IG.Atoms.Atom a, IndirectObject b)
		: this() {
		if (!Initialize(a, b)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ChoiceFieldElement(IndirectObject a)
		: this() {
		if (!Initialize(a)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// CreateMode.None leaves atom ownership at its default; Owned and Unowned set it explicitly
	/// before the element joins the document of a.
	/// </summary>
	public ChoiceFieldElement(WebAlvetor.IG.Elements.Element a, CreateMode b = CreateMode.None)
		: this() {
		if (b == CreateMode.Owned) {
			SetOwnsAtom(true);
		}

		if (b == CreateMode.Unowned) {
			SetOwnsAtom(false);
		}

		AttachDocument(a.GetDocument());
	}

	/// <summary>
	/// Appends, after the base keys, the first eight keys that Accept visits, in the same order;
	/// the key read by GetRequired is not among them.
	/// </summary>
	internal override void CollectKeys(System.Collections.Generic.List<string> a) {
		base.CollectKeys(a);
		a.AddRange(new string[] {
            ManifestStrings.ResolveString(-42058400),
            ManifestStrings.ResolveString(-42055027),
            ManifestStrings.ResolveString(-42070639),
            ManifestStrings.ResolveString(-42070981),
            ManifestStrings.ResolveString(-42029172),
            ManifestStrings.ResolveString(-42029179),
            ManifestStrings.ResolveString(-42071027),
            ManifestStrings.ResolveString(-42073893),
        });
	}

	/// <summary>
	/// A non-zero base classification wins; otherwise the key is switched on by length first, so
	/// only a key whose length matches a case reaches that case's comparisons.
	/// </summary>
	public override ElementFlags GetKeyKind(string a) {
		ElementFlags b = base.GetKeyKind(a);
		if (b != 0) {
			return b;
		}

		if (a != null) {
			switch (a.Length) {
				// The single-letter keys O, P, R and U are all Known without any string lookup.
				case 1:
					switch (a[0]) {
						case 'O':
						case 'P':
						case 'R':
						case 'U':
							b = ElementFlags.Known;
							break;
					}

					break;
				case 2:
					// Testing the first character first avoids resolving a string for most
					// two-letter keys.
					if (a[0] == 'O' && a == ManifestStrings.ResolveString(-42029172)) {
						b = ElementFlags.Inheritable;
					}
					else if (a[0] == 'U' && a == ManifestStrings.ResolveString(-42029179)) {
						b = ElementFlags.Inheritable;
					}

					break;
				case 5:
					if (a == ManifestStrings.ResolveString(-42073893)) {
						b = ElementFlags.Inheritable;
					}

					break;
				case 6:
					if (a == ManifestStrings.ResolveString(-42058400)) {
						b = ElementFlags.Known;
					}

					break;
				case 15:
					if (a == ManifestStrings.ResolveString(-42019626)) {
						b = ElementFlags.Boolean;
					}

					break;
			}
		}

		return b;
	}

	/// <summary>
	/// Visits the keys in a fixed order and reads each value while this element's visitor is set;
	/// exceptions go to ReportError, and because of finally, even a false BeginElement still
	/// reaches EndElement.
	/// </summary>
	public override void Accept(ContentVisitor a) {
		try {
			if (!a.BeginElement(this)) {
				return;
			}

			base.Accept(a);
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42058400));
			string b = GetName14();
			// A missing value opens a block, and a value equal to one fixed name is not passed to
			// ProcessOperator.
			if (b == null) {
				a.BeginBlock();
			}

			if (!(b == ManifestStrings.ResolveString(-42021802)) && b != null) {
				a.ProcessOperator(b);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42055027));
			int e;
			System.Nullable<int> i = GetIndex();
			if (!i.HasValue) {
				a.BeginBlock();
			}

			if (i.HasValue) {
				e = i.GetValueOrDefault();
				// The unsigned subtraction keeps 2 through 5 out of ProcessOperator: 1 becomes
				// (uint)-1, far above 3, and 6 becomes 4, so both are passed, while 5 becomes 3
				// and is skipped.
				if ((uint)(e - 2) > 3u) {
					a.ProcessOperator(i.ToString());
				}
			}

			a.BeginKey(ManifestStrings.ResolveString(-42070639));
			if (GetLabel() == null) {
				a.BeginBlock();
			}

			a.BeginKey(ManifestStrings.ResolveString(-42070981));
			if (GetValue2() == null) {
				a.BeginBlock();
			}

			a.BeginKey(ManifestStrings.ResolveString(-42029172));
			// The result is discarded; the call only makes the value be read while the visitor is
			// set.
			GetTitle();
			a.BeginKey(ManifestStrings.ResolveString(-42029179));
			GetCaption();
			a.BeginKey(ManifestStrings.ResolveString(-42071027));
			if (!GetMaxLength().HasValue) {
				a.BeginBlock();
			}

			a.BeginKey(ManifestStrings.ResolveString(-42073893));
			GetHint();
			a.BeginKey(ManifestStrings.ResolveString(-42019626));
			GetRequired();
		}
		catch (System.Exception g) {
			a.ReportError(this, g);
		}
		finally {
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	/// <summary>
	/// Each accessor pair below maps one key to a typed value through the base Get and Set helpers,
	/// using the same keys that Accept visits.
	/// </summary>
	public System.Nullable<int> GetIndex() {
		return GetIntValue(ManifestStrings.ResolveString(-42055027));
	}

	public void SetIndex(System.Nullable<int> a) {
		SetIntValue(ManifestStrings.ResolveString(-42055027), a);
	}

	public string GetLabel() {
		return GetNameValue(ManifestStrings.ResolveString(-42070639));
	}

	public void SetLabel(string a) {
		SetNameValue(ManifestStrings.ResolveString(-42070639), a);
	}

	public string GetValue2() {
		return GetNameValue(ManifestStrings.ResolveString(-42070981));
	}

	public void SetValue2(string a) {
		SetNameValue(ManifestStrings.ResolveString(-42070981), a);
	}

	public string GetTitle() {
		return GetNameValue(ManifestStrings.ResolveString(-42029172));
	}

	public void SetTitle(string a) {
		SetNameValue(ManifestStrings.ResolveString(-42029172), a);
	}

	public string GetCaption() {
		return GetNameValue(ManifestStrings.ResolveString(-42029179));
	}

	public void SetCaption(string a) {
		SetNameValue(ManifestStrings.ResolveString(-42029179), a);
	}

	public System.Nullable<int> GetMaxLength() {
		return GetIntValue(ManifestStrings.ResolveString(-42071027));
	}

	public void SetMaxLength(System.Nullable<int> a) {
		SetIntValue(ManifestStrings.ResolveString(-42071027), a);
	}

	public string GetHint() {
		return GetNameValue(ManifestStrings.ResolveString(-42073893));
	}

	public void SetHint(string a) {
		SetNameValue(ManifestStrings.ResolveString(-42073893), a);
	}

	public System.Nullable<bool> GetRequired() {
		return GetBoolValue(ManifestStrings.ResolveString(-42019626));
	}

	public void SetRequired(System.Nullable<bool> a) {
		SetBoolValue(ManifestStrings.ResolveString(-42019626), a);
	}

	public override void ResetElements() {
		base.ResetElements();
	}
}

internal sealed partial class GroupElement16 : WebAlvetor.IG.Elements.Element {
	/// <summary>
	/// Child array that Accept gives the visitor to while walking the children; ResetElements
	/// clears it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Items;
	public GroupElement16() {
	}

	public GroupElement16(WebAlvetor.IG.Atoms.Atom a, IndirectObject b)
		: this() {
		if (!Initialize(a, b)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public GroupElement16(IndirectObject a)
		: this() {
		if (!Initialize(a)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public GroupElement16(WebAlvetor.IG.Elements.Element a, CreateMode b = CreateMode.None)
		: this() {
		if (b == CreateMode.Owned) {
			SetOwnsAtom(true);
		}

		if (b == CreateMode.Unowned) {
			SetOwnsAtom(false);
		}

		AttachDocument(a.GetDocument());
	}

	/// <summary>
	/// Succeeds only when base initialization succeeds and the resulting atom is a DictAtom, so the
	/// constructors throw ArgumentException for any other atom.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom a, IndirectObject b) {
		return base.Initialize(a, b) && (GetAtom() is DictAtom);
	}

	/// <summary>
	/// Four keys count as Known when base leaves them unclassified; otherwise the base result is
	/// returned.
	/// </summary>
	public override ElementFlags GetKeyKind(string a) {
		ElementFlags b = base.GetKeyKind(a);
		if (b != 0) {
			return b;
		}

		if (a == ManifestStrings.ResolveString(-42045466)
			|| a == ManifestStrings.ResolveString(-42046352)
			|| a == ManifestStrings.ResolveString(-42045496)
			|| a == ManifestStrings.ResolveString(-42071005)) {
			b = ElementFlags.Known;
		}

		return b;
	}

	/// <summary>
	/// Follows the same visiting pattern as ChoiceFieldElement.Accept, then walks the child
	/// elements.
	/// </summary>
	public override void Accept(ContentVisitor a) {
		try {
			if (!a.BeginElement(this)) {
				return;
			}

			base.Accept(a);
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42045466));
			string b = GetName29();
			if (!(b == ManifestStrings.ResolveString(-42070954)) && b != null) {
				a.ProcessOperator(b);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42046352));
			GetOffset();
			a.BeginKey(ManifestStrings.ResolveString(-42045496));
			string g = GetMode();
			// Five fixed mode values and null are skipped; any other mode string goes to
			// ProcessOperator.
			if (!(g == ManifestStrings.ResolveString(-42045496)) && !(g == ManifestStrings.ResolveString(-42071005)) && !(g == ManifestStrings.ResolveString(-42055011)) && !(g == ManifestStrings.ResolveString(-42070719)) && !(g == ManifestStrings.ResolveString(-42070981)) && g != null) {
				a.ProcessOperator(g);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42071005));
			// Children are visited in index order with the visitor set on Items, and null entries
			// are skipped; Items' visitor is cleared in finally even if a child throws.
			WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> k = GetItems();
			if (k != null) {
				int n = k.Count;
				try {
					Items.SetVisitor(GetVisitor());
					for (int j = 0; j < n; j++) {
						WebAlvetor.IG.Elements.Element i = k[j];
						if (i != null) {
							i.Accept(a);
						}
					}
				}
				finally {
					Items.SetVisitor(null);
				}
			}
		}
		catch (System.Exception h) {
			a.ReportError(this, h);
		}
		finally {
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public string GetName29() {
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetName(string a) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), a);
	}

	public System.Nullable<double> GetOffset() {
		return GetDoubleValue(ManifestStrings.ResolveString(-42046352));
	}

	public void SetOffset(System.Nullable<double> a) {
		SetDoubleValue(ManifestStrings.ResolveString(-42046352), a);
	}

	public string GetMode() {
		return GetStringValue(ManifestStrings.ResolveString(-42045496));
	}

	public void SetMode(string a) {
		SetStringValue(ManifestStrings.ResolveString(-42045496), a);
	}

	/// <summary>
	/// Clears Items together with the base state.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements();
		Items = null;
	}

	private static class ElementCache {
		public static WebAlvetor.IG.Elements.Element.ElementFactory Instance;
	}
}

internal sealed partial class NumericArrayElement2 : WebAlvetor.IG.Elements.Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Values;
	public NumericArrayElement2() {
	}

	public NumericArrayElement2(WebAlvetor.IG.Atoms.Atom a, IndirectObject b)
		: this() {
		if (!Initialize(a, b)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public NumericArrayElement2(IndirectObject a)
		: this() {
		if (!Initialize(a)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public NumericArrayElement2(WebAlvetor.IG.Elements.Element a, CreateMode b = CreateMode.None)
		: this() {
		if (b == CreateMode.Owned) {
			SetOwnsAtom(true);
		}

		if (b == CreateMode.Unowned) {
			SetOwnsAtom(false);
		}

		AttachDocument(a.GetDocument());
	}

	/// <summary>
	/// Has the same DictAtom requirement as GroupElement16.Initialize.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom a, IndirectObject b) {
		return base.Initialize(a, b) && (GetAtom() is DictAtom);
	}

	public override ElementFlags GetKeyKind(string a) {
		ElementFlags b = base.GetKeyKind(a);
		if (b != 0) {
			return b;
		}

		if (a == ManifestStrings.ResolveString(-42045466)
			|| a == ManifestStrings.ResolveString(-42070989)
			|| a == ManifestStrings.ResolveString(-42045578)
			|| a == ManifestStrings.ResolveString(-42070798)
			|| a == ManifestStrings.ResolveString(-42009165)) {
			b = ElementFlags.Known;
		}

		return b;
	}

	public override void Accept(ContentVisitor a) {
		try {
			if (!a.BeginElement(this)) {
				return;
			}

			base.Accept(a);
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42045466));
			string b = GetId();
			// As in the other elements, values equal to a fixed name are not passed to
			// ProcessOperator.
			if (!(b == ManifestStrings.ResolveString(-42009208)) && b != null) {
				a.ProcessOperator(b);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42070989));
			string e = GetLabel();
			if (!(e == ManifestStrings.ResolveString(-42060123)) && e != null) {
				a.ProcessOperator(e);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42045578));
			string g = GetUnit();
			if (!(g == ManifestStrings.ResolveString(-42065539)) && g != null) {
				a.ProcessOperator(g);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42070798));
			// Each number is read and discarded while Values carries the visitor; none of them is
			// passed to ProcessOperator.
			System.Collections.Generic.IList<double> k = GetValues();
			if (k != null) {
				int n = k.Count;
				try {
					Values.SetVisitor(GetVisitor());
					for (int j = 0; j < n; j++) {
						_ = k[j];
					}
				}
				finally {
					Values.SetVisitor(null);
				}
			}

			a.BeginKey(ManifestStrings.ResolveString(-42009165));
			GetEnabled();
		}
		catch (System.Exception h) {
			a.ReportError(this, h);
		}
		finally {
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public string GetId() {
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetId(string a) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), a);
	}

	public string GetLabel() {
		return GetStringValue(ManifestStrings.ResolveString(-42070989));
	}

	public void SetLabel(string a) {
		SetStringValue(ManifestStrings.ResolveString(-42070989), a);
	}

	public string GetUnit() {
		return GetStringValue(ManifestStrings.ResolveString(-42045578));
	}

	public void SetUnit(string a) {
		SetStringValue(ManifestStrings.ResolveString(-42045578), a);
	}

	public System.Nullable<bool> GetEnabled() {
		return GetBoolValue(ManifestStrings.ResolveString(-42009165));
	}

	public void SetEnabled(System.Nullable<bool> a) {
		SetBoolValue(ManifestStrings.ResolveString(-42009165), a);
	}

	public override void ResetElements() {
		base.ResetElements();
		Values = null;
	}
}

internal sealed class StringGreaterOperator : Operation {
	public StringGreaterOperator() {
	}

	public override string ToString() {
		return ManifestStrings.ResolveString(-42059484);
	}

	public override OperatorKind Kind() {
			return OperatorKind.StringGreater;
	}

	/// <summary>
	/// Pops two strings; when PopTwoStrings returns an expression instead, that expression is
	/// returned through NullToUndefined and no comparison is made.
	/// </summary>
	public override Expression2 Accept(Evaluator2 a) {
		string b = ""; string e = ""; Expression2 g = a.PopTwoStrings(out b, out e);
		if (g != null) {
			return a.NullToUndefined(g);
		}

		// Ordinal comparison by UTF-16 code units without culture rules: "b" against "a" pushes
		// true, "B" against "a" pushes false because 66 < 97, and equal strings push false.
		return a.PushBool(string.CompareOrdinal(b, e) > 0);
	}
}
