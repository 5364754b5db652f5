/*
 * Provides two collection layers over stored objects: a read-only view that shows a dictionary
 * with other key types as one keyed by char, and a Bookmark node that acts as a mutable list of
 * its child bookmarks. The view turns a char into a source key with MapIndex for lookups. It turns
 * a source key back into a char with TryGetChar for enumeration and copying, and leaves out
 * entries that have no char. Bookmark caches its children in an array built from ids stored in a
 * native string property, loading it the first time a list member needs it. Insert, RemoveAt and
 * Reparent update the native side and then replace the cached array, and LoadChildren and Reparent
 * set the parent links. BaseBookmarkEnumerator walks an ObjectCollection by index and throws if
 * the collection shrinks during the walk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

/// <summary>
/// The view translates keys in both directions through charMap and stores no entries of its own.
/// Every mutating member throws NotSupportedException. TDictionary must implement both the generic
/// and the non-generic IDictionary, so the non-generic Values and SyncRoot can cast the same source
/// object.
/// </summary>
internal sealed class CharKeyedDictionaryView<TDictionary, TKey, TValue> : IDictionary<char, TValue>, ICollection<KeyValuePair<char, TValue>>, IEnumerable<KeyValuePair<char, TValue>>, IEnumerable, IDictionary, ICollection where TDictionary : class, IDictionary<TKey, TValue>, IDictionary {
    /// <summary>
    /// This is the wrapped dictionary, held by reference, so lookups and enumeration always see its
    /// current contents.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IDictionary<TKey, TValue> source;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ICharacterRangeMap<TKey> charMap;
    /// <summary>
    /// Holds the number of source entries whose key charMap does not know, or -1 while it has not
    /// been counted yet. Count fills it on first use and reuses it after that.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int unmappedCount;
    /// <summary>
    /// Created on the first read of either the generic or the non-generic Keys property and then
    /// shared by both, so repeated calls return the same collection.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CharKeyCollection keys;
    public CharKeyedDictionaryView(TDictionary dictionary, ICharacterRangeMap<TKey> map) {
        this.source = dictionary;
        this.unmappedCount = -1;
        this.charMap = map;
    }
    public bool IsReadOnly {
        get {
            return true;
        }
    }
    /// <summary>
    /// The result is source.Count minus the entries that IsKnown rejects. Example: with 5 source
    /// entries and 2 unknown keys, the first call walks the source, stores 2 and returns 3. Later
    /// calls return source.Count - 2 without walking the source again.
    /// </summary>
    public int Count {
        get {
            if (unmappedCount < 0) {
                int count = 0;
                foreach (KeyValuePair<TKey, TValue> pair in source) {
                    if (!charMap.IsKnown(pair.Key)) {
                        count++;
                    }
                }
                unmappedCount = count;
            }
            return source.Count - unmappedCount;
        }
    }
    public TValue this[char key] {
        get {
            // A surrogate char is refused before MapIndex is reached, so it always raises
            // KeyNotFoundException here rather than depending on how the map handles it.
            if (char.IsSurrogate(key)) {
                throw new System.Collections.Generic.KeyNotFoundException(ManifestStrings.ResolveString(-42301946) + key + ManifestStrings.ResolveString(-42301848));
            }
            // For any other char, a key that is absent from the source behaves however the
            // source's own indexer handles a missing mapped key.
            return source[charMap.MapIndex(key)];
        }
        set {
            throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
        }
    }
    public ICollection<char> Keys {
        get {
            return keys ?? (keys = new CharKeyCollection(this));
        }
    }
    public ICollection<TValue> Values {
        get {
            return source.Values;
        }
    }
    public void Clear() {
        throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
    }
    public bool Contains(KeyValuePair<char, TValue> item) {
        // A pair matches only when the source holds both the mapped key and the value, compared by
        // the source's own pair check. A surrogate key always gives false.
        return !char.IsSurrogate(item.Key) && source.Contains(new KeyValuePair<TKey, TValue>(charMap.MapIndex(item.Key), item.Value));
    }
    public bool ContainsKey(char key) {
        return !char.IsSurrogate(key) && source.ContainsKey(charMap.MapIndex(key));
    }
    /// <summary>
    /// Scans every source entry, including entries whose key has no char mapping. A null value
    /// matches with == null. Otherwise both branches use EqualityComparer&lt;TValue&gt;.Default,
    /// and the reference-type branch keeps the comparer in a local. An empty source returns false.
    /// </summary>
    public bool ContainsValue(TValue value) {
        if (value == null) {
            foreach (KeyValuePair<TKey, TValue> pair in source) {
                if (pair.Value == null) {
                    return true;
                }
            }
        } else if (typeof(TValue).IsValueType) {
            foreach (KeyValuePair<TKey, TValue> pair in source) {
                if (EqualityComparer<TValue>.Default.Equals(pair.Value, value)) {
                    return true;
                }
            }
        } else {
            EqualityComparer<TValue> comparer = EqualityComparer<TValue>.Default;
            foreach (KeyValuePair<TKey, TValue> pair in source) {
                if (comparer.Equals(pair.Value, value)) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// A surrogate gets default(TValue) and false without touching the source. Any other char is
    /// mapped and passed straight to the source's TryGetValue.
    /// </summary>
    public bool TryGetValue(char key, out TValue value) {
        if (char.IsSurrogate(key)) {
            value = default(TValue);
            return false;
        }
        return source.TryGetValue(charMap.MapIndex(key), out value);
    }
    public void Add(char key, TValue value) {
        throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
    }
    public void Add(KeyValuePair<char, TValue> item) {
        throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
    }
    public bool Remove(char key) {
        throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
    }
    public bool Remove(KeyValuePair<char, TValue> item) {
        throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
    }
    /// <summary>
    /// Room is checked against Count, which counts only entries that have a char key. Example: an
    /// array of length 10 with index 7 accepts Count 3, since 10 - 7 = 3, but rejects Count 4.
    /// Entries are written in source enumeration order starting at index.
    /// </summary>
    public void CopyTo(KeyValuePair<char, TValue>[] array, int index) {
        if (array == null) {
            throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42301881));
        }
        if (index < 0 || array.Length - index < Count) {
            throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301870), index, ManifestStrings.ResolveString(-42046519));
        }
        int position = index;
        foreach (KeyValuePair<TKey, TValue> pair in source) {
            char key;
            if (charMap.TryGetChar(pair.Key, out key)) {
                array[position++] = new KeyValuePair<char, TValue>(key, pair.Value);
            }
        }
    }
    /// <summary>
    /// Walks the source lazily and yields only the entries that TryGetChar can turn into a char,
    /// keeping source order. Changing the source during the walk follows the source enumerator's
    /// rules.
    /// </summary>
    public IEnumerator<KeyValuePair<char, TValue>> GetEnumerator() {
        foreach (KeyValuePair<TKey, TValue> pair in source) {
            char key;
            if (charMap.TryGetChar(pair.Key, out key)) {
                yield return new KeyValuePair<char, TValue>(key, pair.Value);
            }
        }
    }
    IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    bool IDictionary.IsFixedSize {
        get {
            return true;
        }
    }
    ICollection IDictionary.Keys {
        get {
            return keys ?? (keys = new CharKeyCollection(this));
        }
    }
    /// <summary>
    /// The cast goes through object because the field is typed as IDictionary&lt;TKey, TValue&gt;,
    /// while the TDictionary constraint is what guarantees non-generic IDictionary.
    /// </summary>
    ICollection IDictionary.Values {
        get {
            return ((IDictionary)(object)source).Values;
        }
    }
    bool ICollection.IsSynchronized {
        get {
            return false;
        }
    }
    /// <summary>
    /// Uses the source's SyncRoot, so locking the view locks the same object as locking the source.
    /// </summary>
    object ICollection.SyncRoot {
        get {
            return ((ICollection)(object)source).SyncRoot;
        }
    }
    /// <summary>
    /// Unlike the generic indexer, a missing key, a surrogate or a key that is not a char yields
    /// null instead of throwing. Only a null key throws ArgumentNullException.
    /// </summary>
    object IDictionary.this[object key] {
        get {
            if (key is char) {
                char c = (char)key;
                TValue value;
                if (!char.IsSurrogate(c) && source.TryGetValue(charMap.MapIndex(c), out value)) {
                    return value;
                }
            } else if (key == null) {
                throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42301783));
            }
            return null;
        }
        set {
            throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
        }
    }
    /// <summary>
    /// A key that is not a char gives false and a null key throws. A char goes through ContainsKey,
    /// which applies the surrogate check.
    /// </summary>
    bool IDictionary.Contains(object key) {
        if (key is char) {
            char c = (char)key;
            return ContainsKey(c);
        }
        if (key == null) {
            throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42301788));
        }
        return false;
    }
    void IDictionary.Add(object key, object value) {
        throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
    }
    void IDictionary.Remove(object key) {
        throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
    }
    /// <summary>
    /// Checks that the array is one-dimensional, zero-based and has room for Count items from
    /// index. A DictionaryEntry[] is filled directly with boxed char keys. Any other array receives
    /// boxed KeyValuePair&lt;char, TValue&gt; items through SetValue, and an
    /// ArrayTypeMismatchException from that is rethrown as ArgumentException.
    /// </summary>
    void ICollection.CopyTo(System.Array array, int index) {
        if (array == null) {
            throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42301773));
        }
        if (array.Rank != 1) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42303078));
        }
        if (array.GetLowerBound(0) != 0) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42302987));
        }
        if (index < 0 || array.Length - index < Count) {
            throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301810), index, ManifestStrings.ResolveString(-42046519));
        }
        int position = index;
        DictionaryEntry[] entries = array as DictionaryEntry[];
        if (entries != null) {
            foreach (KeyValuePair<TKey, TValue> pair in source) {
                char key;
                if (charMap.TryGetChar(pair.Key, out key)) {
                    entries[position++] = new DictionaryEntry(key, pair.Value);
                }
            }
        } else {
            try {
                foreach (KeyValuePair<TKey, TValue> pair in source) {
                    char key;
                    if (charMap.TryGetChar(pair.Key, out key)) {
                        array.SetValue(new KeyValuePair<char, TValue>(key, pair.Value), position++);
                    }
                }
            } catch (ArrayTypeMismatchException) {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42301915));
            }
        }
    }
    /// <summary>
    /// Wraps the generic iterator so non-generic callers get DictionaryEntry items with the same
    /// filtering and order.
    /// </summary>
    IDictionaryEnumerator IDictionary.GetEnumerator() {
        return new DictionaryEntryEnumerator(GetEnumerator());
    }
    /// <summary>
    /// This adapter exposes a KeyValuePair iterator through IDictionaryEnumerator. Current returns
    /// the boxed DictionaryEntry.
    /// </summary>
    private sealed class DictionaryEntryEnumerator : IDictionaryEnumerator, IEnumerator {
        /// <summary>
        /// Key, Value and Entry all read inner.Current, so they only hold meaning after MoveNext
        /// has returned true.
        /// </summary>
        private IEnumerator<KeyValuePair<char, TValue>> inner;
        public DictionaryEntryEnumerator(IEnumerator<KeyValuePair<char, TValue>> enumerator) {
            this.inner = enumerator;
        }
        public object Current {
            get {
                return Entry;
            }
        }
        public object Key {
            get {
                return inner.Current.Key;
            }
        }
        public object Value {
            get {
                return inner.Current.Value;
            }
        }
        /// <summary>
        /// Builds a new DictionaryEntry from inner.Current on every read. Current returns this
        /// entry boxed.
        /// </summary>
        public DictionaryEntry Entry {
            get {
                KeyValuePair<char, TValue> pair = inner.Current;
                return new DictionaryEntry(pair.Key, pair.Value);
            }
        }
        public bool MoveNext() {
            return inner.MoveNext();
        }
        /// <summary>
        /// Forwards to the wrapped iterator. The enumerator of a C# iterator method, such as the
        /// one GetEnumerator returns, throws NotSupportedException from Reset.
        /// </summary>
        public void Reset() {
            inner.Reset();
        }
    }
    /// <summary>
    /// Acts as a read-only live view of the owner's keys. It stores no keys and reads owner.source
    /// and owner.charMap on every call, so its contents follow the owner.
    /// </summary>
    internal sealed class CharKeyCollection : ICollection<char>, IEnumerable<char>, System.Collections.IEnumerable, ICollection {
        private CharKeyedDictionaryView<TDictionary, TKey, TValue> owner;
        public CharKeyCollection(CharKeyedDictionaryView<TDictionary, TKey, TValue> view) {
            this.owner = view;
        }
        public bool IsReadOnly {
            get {
                return true;
            }
        }
        public int Count {
            get {
                // Uses the owner's cached Count, so only keys that have a char mapping are
                // counted.
                return owner.Count;
            }
        }
        public void Clear() {
            throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
        }
        public bool Contains(char item) {
            return owner.ContainsKey(item);
        }
        public void Add(char item) {
            throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
        }
        public bool Remove(char item) {
            throw new System.NotSupportedException(ManifestStrings.ResolveString(-42303162));
        }
        /// <summary>
        /// Applies the same room check as the owner's CopyTo and writes the chars in source order
        /// starting at index.
        /// </summary>
        public void CopyTo(char[] array, int index) {
            if (array == null) {
                throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42303067));
            }
            if (index < 0 || array.Length - index < Count) {
                throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42303056), index, ManifestStrings.ResolveString(-42046519));
            }
            int position = index;
            foreach (KeyValuePair<TKey, TValue> pair in owner.source) {
                char key;
                if (owner.charMap.TryGetChar(pair.Key, out key)) {
                    array[position++] = key;
                }
            }
        }
        public IEnumerator<char> GetEnumerator() {
            foreach (KeyValuePair<TKey, TValue> pair in owner.source) {
                char key;
                if (owner.charMap.TryGetChar(pair.Key, out key)) {
                    yield return key;
                }
            }
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
        bool ICollection.IsSynchronized {
            get {
                return false;
            }
        }
        object ICollection.SyncRoot {
            get {
                return ((System.Collections.ICollection)(object)owner.source).SyncRoot;
            }
        }
        void ICollection.CopyTo(System.Array array, int index) {
            char[] chars = array as char[];
            if (chars != null) {
                CopyTo(chars, index);
            }
            // The general path checks for null, rank, a zero lower bound and room for Count. It
            // then boxes each mapped key into the array with SetValue and turns an
            // ArrayTypeMismatchException into ArgumentException.
            if (array == null) {
                throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42303089));
            }
            if (array.Rank != 1) {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42303078));
            }
            if (array.GetLowerBound(0) != 0) {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42302987));
            }
            if (index < 0 || array.Length - index < Count) {
                throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301906), index, ManifestStrings.ResolveString(-42046519));
            }
            int position = index;
            try {
                foreach (KeyValuePair<TKey, TValue> pair in owner.source) {
                    char key;
                    if (owner.charMap.TryGetChar(pair.Key, out key)) {
                        array.SetValue(key, position++);
                    }
                }
            } catch (ArrayTypeMismatchException) {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42301915));
            }
        }
    }
}
/// <summary>
/// A List&lt;int&gt; whose constructor takes a bool it ignores; it adds no members of its own.
/// </summary>
internal sealed class IntList : System.Collections.Generic.List<int> {
    public IntList(bool unused) {
    }
}
[Category("Component")]
internal partial class Bookmark : IndirectObject, System.Collections.Generic.IList<Bookmark>, System.Collections.Generic.ICollection<Bookmark>, System.Collections.Generic.IEnumerable<Bookmark>, System.Collections.IEnumerable, System.Collections.IList, System.Collections.ICollection, System.IEquatable<Bookmark> {
    /// <summary>
    /// Holds the cached child bookmarks, or null until LoadChildren runs. Every list member that
    /// reads it loads it first when it is null. Changes replace the array with a new one of the
    /// right length instead of resizing in place. Entries can be null, and LoadChildren,
    /// IndexOfTitle and RemoveAt check for that.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Bookmark[] children;
    /// <summary>
    /// Set by LoadChildren and Reparent on the children they place under a bookmark. Parent returns
    /// it, and Reparent walks it to detect cycles.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Bookmark parentBookmark;
    internal Bookmark(NativeThingHandle handle, ObjectCollection soup) : base(handle, soup) {
    }
    /// <summary>
    /// Calls IndirectObject.Create with a resolved string and casts the result, so a result of any
    /// other type throws InvalidCastException.
    /// </summary>
    internal static Bookmark Create() {
        return (Bookmark)IndirectObject.Create(ManifestStrings.ResolveString(-42427275));
    }
    [Category("Settings")]
    [Description("Test whether the two Bookmarks are the same.")]
    public bool Equals(Bookmark other) {
        // Defers to the base class comparison. IndexOf, Contains and Remove all find children
        // through it.
        return base.Equals(other);
    }
    [Category("Settings")]
    [Description("Whether the bookmark appears open or closed.")]
    public virtual bool IsOpen {
        // The property has a setter only. GC.KeepAlive keeps this object reachable until the
        // native call has returned, here and after every other native property call in the class.
        set {
            NativeBridge.SetPropBool(LookupKeys3.LookupKey032, 0, value);
            GC.KeepAlive(this);
        }
    }
    [Category("Settings")]
    [Description("The parent of this bookmark.")]
    public virtual Bookmark Parent {
        get {
            return parentBookmark;
        }
    }
    [Category("Settings")]
    [Description("The destination Page associated with this bookmark.")]
    public virtual PageRef Destination {
        // Resolves DestinationId through Soup. It returns null when there is no Soup or when the
        // object stored under that id is not a PageRef.
        get {
            if (Soup != null) {
                return Soup[DestinationId] as PageRef;
            }
            return null;
        }
        set {
            // Stores the page's ObjectId, or 0 when value is null.
            DestinationId = value != null ? value.ObjectId : 0;
        }
    }
    [Category("Settings")]
    [Description("The destination Page ID associated with this bookmark.")]
    public virtual int DestinationId {
        get { int id = NativeBridge.GetPropInt32(LookupKeys3.LookupKey002, 0); GC.KeepAlive(this); return id; }
        set {
            NativeBridge.SetPropInt32(LookupKeys3.LookupKey002, 0, value);
            GC.KeepAlive(this);
        }
    }
    [Category("Settings")]
    [Description("The bookmark title to be displayed on screen.")]
    public virtual string Title {
        get { string title = NativeBridge.GetPropString(LookupKeys3.LookupKey033, 0); GC.KeepAlive(this); return title; }
        set {
            NativeBridge.SetPropString(LookupKeys3.LookupKey033, 0, value);
            GC.KeepAlive(this);
        }
    }
    [Category("Settings")]
    public virtual void LoadChildren() {
        string ids = NativeBridge.GetPropString(LookupKeys3.LookupKey034, 0);
        GC.KeepAlive(this);
        children = ResolveChildren(Utilities.ParseCommaIntList(ids), Soup);
        for (int i = 0; i < children.Length; i++) {
            var child = children[i];
            if (child != null)
                child.parentBookmark = this;
        }
    }
    [Category("Settings")]
    public void Reparent(Bookmark bookmark) {
        Reparent(bookmark, false);
    }
    /// <summary>
    /// Moves bookmark from its current parent to the end of this bookmark's children. When quiet is
    /// true, each rejected case returns silently; the public overload passes false, so those cases
    /// throw IGException instead. The checks run in this order: same Soup, same id, ancestor cycle,
    /// a known parent, then presence in that parent.
    /// </summary>
    private void Reparent(Bookmark bookmark, bool quiet) {
        if (children == null) {
            LoadChildren();
        }
        if (!object.ReferenceEquals(bookmark.Soup, Soup)) {
            if (quiet) {
                return;
            }
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42427223));
        }
        // Moving a bookmark under itself returns silently rather than failing.
        if (ObjectId == bookmark.ObjectId) {
            return;
        }
        Bookmark node;
        int targetId = bookmark.ObjectId;
        node = this;
        // Walks up from this bookmark through Parent, looking for bookmark; finding it means the
        // move would make bookmark its own ancestor. The walk stops at a null parent or after 1000
        // steps.
        for (int depth = 0; depth < 1000; depth++) {
            if (node.ObjectId == targetId) {
                if (quiet) {
                    return;
                }
                throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42427247));
            }
            node = node.Parent;
            if (node == null) {
                break;
            }
        }
        // Only a bookmark with a loaded parent link can be moved. A bookmark whose parentBookmark
        // is null is rejected.
        node = bookmark.Parent;
        if (node == null) {
            if (quiet) {
                return;
            }
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42427192));
        }
        var index = node.IndexOf(bookmark);
        if (index < 0) {
            if (quiet) {
                return;
            }
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42427104));
        }
        // Removes the bookmark from the old parent's cached array. Example: with 4 children and
        // the bookmark at index 1, the new array of 3 holds old children 0, 2 and 3.
        var items = new Bookmark[node.children.Length - 1];
        Array.Copy(node.children, 0, items, 0, index);
        Array.Copy(node.children, index + 1, items, index, node.children.Length - index - 1);
        node.children = items;
        // Sets a native int property on the moved bookmark to 0 after it is detached and before it
        // is attached here.
        bookmark.NativeBridge.SetPropInt32(LookupKeys3.LookupKey005, 0, 0);
        GC.KeepAlive(bookmark);
        // Appends the bookmark to this bookmark's cached array, records the parent link, and then
        // writes the bookmark's id into a native int property of this bookmark.
        items = new Bookmark[children.Length + 1];
        Array.Copy(children, 0, items, 0, children.Length);
        items[children.Length] = bookmark;
        children = items;
        bookmark.parentBookmark = this;
        NativeBridge.SetPropInt32(LookupKeys3.LookupKey036, 0, bookmark.ObjectId);
        GC.KeepAlive(this);
    }
    [Category("Settings")]
    [Description("The number of Bookmarks in the collection.")]
    public int Count {
        get {
            if (children == null) {
                LoadChildren();
            }
            return children.Length;
        }
    }
    /// <summary>
    /// The ReadOnlyCollection reads through this list, so later changes are visible in it.
    /// </summary>
    internal ReadOnlyCollection<Bookmark> AsReadOnly() {
        return new ReadOnlyCollection<Bookmark>(this);
    }
    [Category("Settings")]
    [Description("Copies the Bookmarks into an array.")]
    public void CopyTo(Bookmark[] array, int index) {
        if (children == null) {
            LoadChildren();
        }
        for (int count = Count, i = 0; i < count; i++) {
            array.SetValue(children[i], index);
            index++;
        }
    }
    [Category("Settings")]
    [Description("Gets or sets the Bookmark at the specified index.")]
    public Bookmark this[int index] {
        get {
            if (children == null) {
                LoadChildren();
            }
            if (index < 0 || index >= children.Length) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42427117));
            }
            return children[index];
        }
        // Replacement is done as RemoveAt followed by Insert at the same index. The old child is
        // deleted through the root handle and the new one goes through Soup.AddObject. The index
        // must already exist, whereas Insert also accepts Count.
        set {
            if (children == null) {
                LoadChildren();
            }
            if (index < 0 || index >= children.Length) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42427026));
            }
            RemoveAt(index);
            Insert(index, value);
        }
    }
    [Category("Settings")]
    public int Append(Bookmark bookmark) {
        if (children == null) {
            LoadChildren();
        }
        Insert(children.Length, bookmark);
        return children.Length - 1;
    }
    [Category("Settings")]
    public int AppendTitled(string title) {
        if (children == null) {
            LoadChildren();
        }
        InsertTitled(children.Length, title);
        return children.Length - 1;
    }
    [Category("Settings")]
    [Description("Removes all child Bookmarks.")]
    public void Clear() {
        if (children == null) {
            LoadChildren();
        }
        for (int count = children.Length, i = 0; i < count; i++) {
            RemoveAt(0);
        }
    }
    [Category("Settings")]
    [Description("Determines whether the array contains a specific Bookmark.")]
    public bool Contains(Bookmark bookmark) {
        return IndexOf(bookmark) >= 0;
    }
    [Category("Settings")]
    [Description("Determines the index of a specific Bookmark.")]
    public int IndexOf(Bookmark bookmark) {
        if (bookmark != null) {
            for (int count = Count, i = 0; i < count; i++) {
                if (bookmark.Equals(this[i])) {
                    return i;
                }
            }
        }
        return -1;
    }
    [Category("Settings")]
    public int IndexOfTitle(string title) {
        if (title != null) {
            for (int count = Count, i = 0; i < count; i++) {
                if (this[i] != null && this[i].Title == title)
                    return i;
            }
        }
        return -1;
    }
    [Category("Settings")]
    [Description("Inserts a Bookmark into the list at the specified position.")]
    public void Insert(int index, Bookmark bookmark) {
        if (children == null) {
            LoadChildren();
        }
        if (index < 0 || index > children.Length) {
            throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42427035));
        }
        bookmark = (Bookmark)Soup[Soup.AddObject(bookmark)];
        NativeBridge.SetPropInt32(LookupKeys3.LookupKey035, index, bookmark.ObjectId);
        var items = new Bookmark[children.Length + 1];
        Array.Copy(children, 0, items, 0, index);
        items[index] = bookmark;
        Array.Copy(children, index, items, index + 1, children.Length - index);
        children = items;
        GC.KeepAlive(this);
    }
    [Category("Settings")]
    public void InsertTitled(int index, string title) {
        CreateAndInsert(index, title);
    }
    /// <summary>
    /// The index is checked here before Create, so a bad index throws before any object is made.
    /// After insertion the title is set. If Soup has a root handle whose CurrentPage is non-zero,
    /// the new bookmark's destination is set to that page.
    /// </summary>
    private Bookmark CreateAndInsert(int index, string title) {
        if (children == null) {
            LoadChildren();
        }
        if (index < 0 || index > children.Length) {
            throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42427024));
        }
        var bookmark = Create();
        Insert(index, bookmark);
        bookmark.Title = title;
        if (Soup != null && Soup.GetRootHandle() != null) {
            int pageId = Soup.GetRootHandle().CurrentPage;
            if (pageId != 0) {
                bookmark.DestinationId = pageId;
            }
        }
        return bookmark;
    }
    [Category("Settings")]
    [Description("Removes a Bookmark.")]
    public bool Remove(Bookmark bookmark) {
        var index = IndexOf(bookmark);
        if (index < 0) {
            return false;
        }
        RemoveAt(index);
        return true;
    }
    [Category("Settings")]
    [Description("Removes a Bookmark at a specified position.")]
    public void RemoveAt(int index) {
        if (children == null) {
            LoadChildren();
        }
        if (index < 0 || index >= children.Length) {
            throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42427057));
        }
        if (Soup != null && Soup.GetRootHandle() != null) {
            Bookmark bookmark = this[index];
            if (bookmark != null) {
                Soup.GetRootHandle().Delete(bookmark.ObjectId);
            }
            var items = new Bookmark[children.Length - 1];
            Array.Copy(children, 0, items, 0, index);
            Array.Copy(children, index + 1, items, index, children.Length - index - 1);
            children = items;
        }
    }
    [Category("Settings")]
    [Description("Gets an enumerator for the Collection.")]
    public System.Collections.Generic.IEnumerator<Bookmark> GetEnumerator() {
        return new IndexedEnumerator(this);
    }
    bool System.Collections.Generic.ICollection<Bookmark>.IsReadOnly {
        get {
            return false;
        }
    }
    /// <summary>
    /// Appending is the only way this interface adds, so items always go at the end.
    /// </summary>
    void System.Collections.Generic.ICollection<Bookmark>.Add(Bookmark bookmark) {
        Append(bookmark);
    }
    bool System.Collections.IList.IsFixedSize {
        get {
            return false;
        }
    }
    bool System.Collections.IList.IsReadOnly {
        get {
            return false;
        }
    }
    /// <summary>
    /// The setter casts value to Bookmark, so a value of any other type throws
    /// InvalidCastException.
    /// </summary>
    object System.Collections.IList.this[int index] {
        get {
            return this[index];
        }
        set {
            this[index] = (Bookmark)value;
        }
    }
    int System.Collections.IList.Add(object value) {
        return Append((Bookmark)value);
    }
    /// <summary>
    /// A value that is not a Bookmark gives false instead of throwing. Null passes through to
    /// Contains, which returns false because IndexOf(null) is -1.
    /// </summary>
    bool System.Collections.IList.Contains(object value) {
        if (value != null && !(value is Bookmark)) {
            return false;
        }
        return Contains((Bookmark)value);
    }
    int System.Collections.IList.IndexOf(object value) {
        if (value != null && !(value is Bookmark)) {
            return -1;
        }
        return IndexOf((Bookmark)value);
    }
    void System.Collections.IList.Insert(int index, object value) {
        Insert(index, (Bookmark)value);
    }
    /// <summary>
    /// Values that are not Bookmarks are ignored without error. Null reaches Remove, which returns
    /// false.
    /// </summary>
    void System.Collections.IList.Remove(object value) {
        if (value == null || value is Bookmark) {
            Remove((Bookmark)value);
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
    /// <summary>
    /// Copies through the indexer in order from index, relying on SetValue for bounds and type
    /// checks.
    /// </summary>
    void System.Collections.ICollection.CopyTo(System.Array array, int index) {
        for (int count = Count, i = 0; i < count; i++) {
            array.SetValue(this[i], index);
            index++;
        }
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
}
/// <summary>
/// Walks an ObjectCollection by position. It records the collection's count when constructed, stops
/// at that count, and throws if the collection later holds fewer items. Items added after
/// construction are not visited.
/// </summary>
internal sealed class BaseBookmarkEnumerator : System.Collections.Generic.IEnumerator<IndirectObject>, System.Collections.IEnumerator, System.IDisposable {
    private ObjectCollection collection;
    private int index;
    private int count;
    private IndirectObject current;
    public BaseBookmarkEnumerator(ObjectCollection objects) {
        this.collection = objects;
        this.index = -1;
        this.count = collection.Count;
        this.current = null;
    }
    /// <summary>
    /// The enumerator holds nothing that needs releasing.
    /// </summary>
    void System.IDisposable.Dispose() {
    }
    public IndirectObject Current {
        get {
            return current;
        }
    }
    object System.Collections.IEnumerator.Current {
        get {
            return Current;
        }
    }
    public bool MoveNext() {
        index++;
        current = null;
        // The shrink check runs before the end-of-range check, so even the last MoveNext throws
        // once items have been removed.
        if (count > collection.Count) {
            throw new System.InvalidOperationException();
        }
        if (index < 0 || index >= count) {
            return false;
        }
        current = collection[index];
        return true;
    }
    /// <summary>
    /// Rewinds to before the first item but keeps the count recorded at construction.
    /// </summary>
    public void Reset() {
        index = -1;
        current = null;
    }
}
