using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text.Json;

// ReSharper disable ArrangeThisQualifier
// ReSharper disable InconsistentNaming
// ReSharper disable IntroduceOptionalParameters.Local
// ReSharper disable MemberCanBePrivate.Local
// ReSharper disable MemberHidesStaticFromOuterClass
// ReSharper disable RedundantArgumentDefaultValue
// ReSharper disable RedundantJumpStatement
#pragma warning disable CA1066

/// <summary>Represents a collection of keys and values.</summary>
[Category("Settings")]
internal sealed partial class HtmlParameterDictionary :
    IDictionary<string, HtmlParameter>,
    ICollection<KeyValuePair<string, HtmlParameter>>,
    IEnumerable<KeyValuePair<string, HtmlParameter>>,
    IEnumerable,
    IDictionary,
    ICollection {
    List<int> indexRemovedList;
    Dictionary<string, Entry2> inner;
    int removedItemCount;
    KeyCollection keys;
    ValueCollection2 values;

    /// <summary>Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.</summary>
    [Category("Settings")]
    [Description("Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.")]
    public HtmlParameterDictionary () {
        this.inner = new Dictionary<string, Entry2>();
    }

    /// <summary>Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.</summary>
    /// <param name="capacity">The number of elements that the HtmlParameterDictionary.HtmlParameterDictionary() can initially store.</param>
    [Category("Settings")]
    [Description("Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.")]
    public HtmlParameterDictionary (int capacity) {
        this.inner = new Dictionary<string, Entry2>(capacity);
    }

    /// <summary>Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.</summary>
    /// <param name="comparer">The IEqualityComparer implementation to use when comparing keys, or null to use the default EqualityComparer for the type of the key.</param>
    [Category("Settings")]
    [Description("Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.")]
    public HtmlParameterDictionary (IEqualityComparer<string> comparer) {
        this.inner = new Dictionary<string, Entry2>(comparer);
    }

    /// <summary>Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.</summary>
    /// <param name="capacity">The number of elements that the HtmlParameterDictionary.HtmlParameterDictionary() can initially store.</param>
    /// <param name="comparer">The IEqualityComparer implementation to use when comparing keys, or null to use the default EqualityComparer for the type of the key.</param>
    [Category("Settings")]
    [Description("Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.")]
    public HtmlParameterDictionary (int capacity, IEqualityComparer<string> comparer) {
        this.inner = new Dictionary<string, Entry2>(capacity, comparer);
    }

    /// <summary>Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.</summary>
    /// <param name="dictionary">The IDictionary whose elements are copied to the new HtmlParameterDictionary.</param>
    /// <exception cref="ArgumentNullException"><paramref name="dictionary" /> is null.</exception>
    /// <exception cref="ArgumentException">There are duplicate keys in <paramref name="dictionary" />.</exception>
    [Category("Settings")]
    [Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.")]
    public HtmlParameterDictionary (IDictionary<string, HtmlParameter> dictionary) : this(dictionary, EqualityComparer<string>.Default) { }

    /// <summary>Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.</summary>
    /// <param name="dictionary">The IDictionary whose elements are copied to the new HtmlParameterDictionary.</param>
    /// <param name="comparer">The IEqualityComparer implementation to use when comparing keys, or null to use the default EqualityComparer for the type of the key.</param>
    /// <exception cref="ArgumentNullException"><paramref name="dictionary" /> is null.</exception>
    /// <exception cref="ArgumentException">There are duplicate keys in <paramref name="dictionary" />.</exception>
    [Category("Settings")]
    [Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.")]
    public HtmlParameterDictionary (IDictionary<string, HtmlParameter> dictionary, IEqualityComparer<string> comparer) {
        if (dictionary == null) {
            throw new ArgumentNullException(ManifestStrings.ResolveString(-42025106));
        }
        this.inner = new Dictionary<string, Entry2>(dictionary.Count, comparer);
        foreach (var kVP in dictionary) {
            Add(kVP.Key, kVP.Value);
        }
    }

    /// <summary>
    /// Fills the table from a packed block of bufferSize records. A record with Reserved equal to 1
    /// marks its name as removed and keeps slot j. Any other record stores its parameter with the
    /// state taken from Reserved. When a name repeats, the later record wins, and the slot held by
    /// the earlier one is queued in indexRemovedList so that ExportEntries reports it.
    /// </summary>
    internal HtmlParameterDictionary (int keyOffset, nint buffer, int bufferSize, bool ordinal) {
        var stringComparer = ordinal ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
        this.inner = new Dictionary<string, Entry2>(stringComparer);
        for (var j=0; j<bufferSize; j++) {
            var updateItem = HtmlParameterJSON.FromBuffer(keyOffset, buffer, j);
            if (!inner.TryGetValue(updateItem.Name, out var pair)) {
                if (updateItem.Reserved != 1) {
                    inner[updateItem.Name] = new(updateItem);
                } else {
                    inner[updateItem.Name] = new(j);
                    removedItemCount++;
                }
            } else {
                // The list is created only when a name first repeats, so a block without
                // duplicates never allocates it.
                indexRemovedList ??= [];
                indexRemovedList.Add(pair.Index);
                // If the earlier record had marked the name removed, it was counted in
                // removedItemCount. That count is undone here before the new record decides the
                // state again, so each removed entry is counted only once.
                if (pair.State == EntryState.Removed) {
                    removedItemCount--;
                }
                if (updateItem.Reserved != 1) {
                    pair.Update(updateItem);
                } else {
                    pair.Update(j);
                    removedItemCount++;
                }
            }
        }
    }

    /// <summary>
    /// Exports the differences. indexRemoved holds the slots queued by duplicate names plus the
    /// slot of every entry now in the Removed state, sorted ascending. bufferValue holds one record
    /// for each Added or Modified entry. Either output is null when it has nothing to hold.
    /// </summary>
    internal void ExportEntries (out int[] indexRemoved, out HtmlParameterJSON[] bufferValue) {
        // The array size is removedItemCount plus the queued duplicate slots. For example, 2
        // removed entries and 1 duplicate slot give an array of 3, with the duplicate slot copied
        // to position 0. The removed slots then fill positions 1 and 2 through num2.
        var num = removedItemCount;
        var num2 = 0;
        if (indexRemovedList != null) {
            num2 = indexRemovedList.Count;
            num += indexRemovedList.Count;
        }
        int[] array = null;
        if (num > 0) {
            array = new int[num];
            if (indexRemovedList != null) {
                indexRemovedList.CopyTo(array);
            }
        }
        List<HtmlParameterJSON> list = null;
        foreach (var keyValuePair in inner) {
            if (keyValuePair.Value.State == EntryState.Removed) {
                // The array is sized by removedItemCount, so that counter has to equal the number
                // of entries in the Removed state, or this write runs past the end or leaves zero
                // slots in the array.
                array[num2] = keyValuePair.Value.Index;
                num2++;
            } else if (keyValuePair.Value.State != EntryState.Unchanged) {
                (list ??= []).Add(keyValuePair.Value.ToRecord(keyValuePair.Key));
            }
        }
        if (array != null) {
            // The duplicate slots and the removed slots are gathered in two separate runs, so only
            // this sort puts them in ascending order.
            Array.Sort(array);
        }
        indexRemoved = array;
        bufferValue = list?.ToArray();
    }

    /// <summary>Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.</summary>
    [Category("Settings")]
    [Description("Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.")]
    public IEqualityComparer<string> Comparer => this.inner.Comparer;

    /// <summary>Gets a collection containing the keys.</summary>
    [Category("Settings")]
    [Description("Gets a collection containing the keys.")]
    public KeyCollection AllKeys => keys ??= new (this);

    /// <summary>Gets a collection containing the values.</summary>
    [Category("Settings")]
    [Description("Gets a collection containing the values.")]
    public ValueCollection2 AllValues => values ??= new (this);

    /// <summary>
    /// Scans every live entry in turn, so the cost grows with the size of the table. Removed
    /// entries hold default values and are skipped. The value is called as the receiver of Equals,
    /// so it must not be null.
    /// </summary>
    [Category("Settings")]
    public bool ContainsValue (HtmlParameter value) {
        if (Count <= 0) {
            return false;
        }
        foreach (var pair in inner.Values) {
            if (pair.State != EntryState.Removed && value.Equals(pair.Value)) {
                return true;
            }
        }
        return false;
    }

    ICollection<string> IDictionary<string, HtmlParameter>.Keys => AllKeys;

    ICollection<HtmlParameter> IDictionary<string, HtmlParameter>.Values => AllValues;

    /// <summary>Gets or sets the value associated with the specified key.</summary>
    /// <param name="key">The key of the value to get or set.</param>
    /// <exception cref="ArgumentNullException"><paramref name="key" /> is null.</exception>
    /// <exception cref="KeyNotFoundException">The property is retrieved and key does not exist in the collection.</exception>
    [Category("Settings")]
    [Description("Gets or sets the value associated with the specified key.")]
    public HtmlParameter this [string key] {
        get {
            // On an empty table a null key still gets ArgumentNullException rather than
            // KeyNotFoundException, which keeps the error the same as when the table has entries.
            if (Count <= 0) {
                if (key == null) {
                    throw new ArgumentNullException(ManifestStrings.ResolveString(-42025115));
                }
                throw new KeyNotFoundException(ManifestStrings.ResolveString(-42061408));
            }
            if (!inner.TryGetValue(key, out var pair)) {
                throw new KeyNotFoundException(ManifestStrings.ResolveString(-42061408));
            }
            // A Removed entry stays in inner only so that its slot can be exported later. Callers
            // have to see it as absent.
            if (pair.State == EntryState.Removed) {
                throw new KeyNotFoundException(ManifestStrings.ResolveString(-42061408));
            }
            return pair.Value;
        }
        set {
            if (!inner.TryGetValue(key, out var pair)) {
                inner[key] = new(value);
                return;
            }
            pair.Value = value;
            if (pair.State == EntryState.Removed) {
                pair.State = EntryState.Added;
                removedItemCount--;
                return;
            }
            if (pair.State != EntryState.Added) {
                pair.State = EntryState.Modified;
            }
        }
    }

    /// <summary>Determines whether the HtmlParameterDictionary contains the specified key.</summary>
    /// <param name="key">The key to locate in the HtmlParameterDictionary.</param>
    /// <exception cref="ArgumentNullException"><paramref name="key" /> is null.</exception>
    [Category("Settings")]
    [Description("Determines whether the HtmlParameterDictionary contains the specified key.")]
    public bool ContainsKey (string key) {
        // Count can be zero while inner still holds Removed entries. The early return also means a
        // null key gives false on an empty table instead of the exception that inner would throw.
        if (Count <= 0) {
            return false;
        }
        if (!inner.TryGetValue(key, out var pair)) {
            return false;
        }
        return pair.State != EntryState.Removed;
    }

    /// <summary>Gets the value associated with the specified key.</summary>
    /// <param name="key">The key whose value to get.</param>
    /// <param name="value">When this method returns, the value associated with the specified key, if the key is found; otherwise, the default value for the type of the value parameter. This parameter is passed uninitialized.</param>
    [Category("Settings")]
    [Description("Gets the value associated with the specified key.")]
    public bool TryGetValue (string key, out HtmlParameter value) {
        if (Count <= 0) {
            value = default;
            return false;
        }
        if (!inner.TryGetValue(key, out var pair)) {
            value = default;
            return false;
        }
        if (pair.State == EntryState.Removed) {
            value = default;
            return false;
        }
        value = pair.Value;
        return true;
    }

    /// <summary>Adds the specified key and value to the dictionary.</summary>
    /// <param name="key">The key of the element to add.</param>
    /// <param name="value">The value of the element to add. The value can be null for reference types.</param>
    /// <exception cref="ArgumentNullException"><paramref name="key" /> is null.</exception>
    /// <exception cref="ArgumentException">An element with the same key already exists in the HtmlParameterDictionary.</exception>
    [Category("Settings")]
    [Description("Adds the specified key and value to the dictionary.")]
    public void Add (string key, HtmlParameter value) {
        if (!inner.TryGetValue(key, out var pair)) {
            inner.Add(key, new(value));
            return;
        }
        // Only a live key is a duplicate. A Removed entry is reused as Added and keeps its slot.
        if (pair.State != EntryState.Removed) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42012200), ManifestStrings.ResolveString(-42025104));
        }
        pair.State = EntryState.Added;
        pair.Value = value;
        removedItemCount--;
    }

    /// <summary>Removes the value with the specified key.</summary>
    /// <param name="key">The key of the element to remove.</param>
    /// <exception cref="ArgumentNullException"><paramref name="key" /> is null.</exception>
    [Category("Settings")]
    [Description("Removes the value with the specified key.")]
    public bool Remove (string key) {
        if (Count <= 0) {
            return false;
        }
        if (!inner.TryGetValue(key, out var pair)) {
            return false;
        }
        if (pair.State == EntryState.Removed) {
            return false;
        }
        // An entry with Index below zero was added after loading and has no slot in the block. It
        // is dropped outright and does not count as removed, so ExportEntries never reports it.
        if (pair.Index < 0) {
            return inner.Remove(key);
        }
        pair.State = EntryState.Removed;
        // The value is cleared so that a removed entry holds no reference to its parameter. Export
        // then reports only its slot.
        pair.Value = default;
        removedItemCount++;
        return true;
    }

    /// <summary>Gets the number of key/value pairs contained.</summary>
    [Category("Settings")]
    [Description("Gets the number of key/value pairs contained.")]
    public int Count => inner.Count - removedItemCount;

    bool ICollection<KeyValuePair<string, HtmlParameter>>.IsReadOnly => false;

    bool ICollection<KeyValuePair<string, HtmlParameter>>.Contains (KeyValuePair<string, HtmlParameter> item) {
        if (Count <= 0) {
            return false;
        }
        if (!inner.TryGetValue(item.Key, out var pair)) {
            return false;
        }
        if (pair.State == EntryState.Removed) {
            return false;
        }
        return item.Value.Equals(pair.Value);
    }

    void ICollection<KeyValuePair<string, HtmlParameter>>.Add (KeyValuePair<string, HtmlParameter> item) {
        Add(item.Key, item.Value);
    }

    /// <summary>Removes all keys and values.</summary>
    [Category("Settings")]
    [Description("Removes all keys and values.")]
    public void Clear () {
        if (Count <= 0) {
            return;
        }
        var num = 0;
        string[] array = null;
        foreach (var keyValuePair in inner) {
            if (keyValuePair.Value.State == EntryState.Removed) {
                continue;
            }
            if (keyValuePair.Value.Index < 0) {
                // Count is taken before any entry in this loop is marked, so the array can hold
                // every entry that has no slot.
                array ??= new string[Count];
                array[num] = keyValuePair.Key;
                num++;
            } else {
                keyValuePair.Value.State = EntryState.Removed;
                removedItemCount++;
            }
        }
        for (var k = 0; k < num; k++) {
            inner.Remove(array[k]);
        }
    }

    bool ICollection<KeyValuePair<string, HtmlParameter>>.Remove (KeyValuePair<string, HtmlParameter> item) {
        if (Count <= 0) {
            return false;
        }
        if (!inner.TryGetValue(item.Key, out var pair)) {
            return false;
        }
        if (pair.State == EntryState.Removed || !item.Value.Equals(pair.Value)) {
            return false;
        }
        // Handled the same way as Remove(string): an entry with no slot leaves inner, and an entry
        // with a slot is only marked Removed.
        if (pair.Index < 0) {
            return inner.Remove(item.Key);
        }
        pair.State = EntryState.Removed;
        pair.Value = default;
        removedItemCount++;
        return true;
    }

    /// <summary>
    /// The bounds check uses Count, the number of live entries. Removed entries take no place in
    /// the target array.
    /// </summary>
    void ICollection<KeyValuePair<string, HtmlParameter>>.CopyTo (KeyValuePair<string, HtmlParameter>[] array, int index) {
        if (array == null) {
            throw new ArgumentNullException(ManifestStrings.ResolveString(-42025137));
        }
        if (index < 0 || index > array.Length) {
            throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42025126));
        }
        if (index + Count > array.Length) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
        }
        if (Count <= 0) {
            return;
        }
        foreach (var keyValuePair in inner) {
            if (keyValuePair.Value.State != EntryState.Removed) {
                array[index] = new(keyValuePair.Key, keyValuePair.Value.Value);
                index++;
            }
        }
    }

    bool IDictionary.IsFixedSize => false;

    bool IDictionary.IsReadOnly => false;

    ICollection IDictionary.Keys => AllKeys;

    ICollection IDictionary.Values => AllValues;

    object IDictionary.this [object key] {
        get {
            // A key that is not a string can never be present, so the getter returns null rather
            // than throwing, as IDictionary allows.
            if (key is not string key2) {
                if (key == null) {
                    throw new ArgumentNullException(ManifestStrings.ResolveString(-42025135));
                }
                return null;
            }
            // Unlike the typed indexer, a missing or removed key gives null here and never
            // KeyNotFoundException.
            if (!inner.TryGetValue(key2, out var pair)) {
                return null;
            }
            if (pair.State == EntryState.Removed) {
                return null;
            }
            return pair.Value;
        }
        set {
            if (key is not string key2) {
                if (key == null) {
                    throw new ArgumentNullException(ManifestStrings.ResolveString(-42025044));
                }
                throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061), key, typeof(string), typeof(HtmlParameterDictionary)), ManifestStrings.ResolveString(-42025029));
            }
            // A null value fails this type test, so null is turned away with ArgumentException.
            if (value is not HtmlParameter) {
                throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), ManifestStrings.ResolveString(-42025034));
            }
            this[key2] = (HtmlParameter)value;
        }
    }

    bool IDictionary.Contains (object key) {
        if (key is not string key2) {
            if (key == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42025075));
            }
            return false;
        }
        return ContainsKey(key2);
    }

    void IDictionary.Add (object key, object value) {
        if (key is not string key2) {
            if (key == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42025064));
            }
            throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061), key, typeof(string), typeof(HtmlParameterDictionary)), ManifestStrings.ResolveString(-42025065));
        }
        if (value is not HtmlParameter) {
            throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), ManifestStrings.ResolveString(-42024990));
        }
        Add(key2, (HtmlParameter)value);
    }

    void IDictionary.Remove (object key) {
        if (key is not string key2) {
            if (key == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42024967));
            }
            return;
        }
        Remove(key2);
    }

    bool ICollection.IsSynchronized => false;

    object ICollection.SyncRoot => this;

    void ICollection.CopyTo (Array array, int index) {
        if (array == null) {
            throw new ArgumentNullException(ManifestStrings.ResolveString(-42024972));
        }
        if (index < 0 || index > array.Length) {
            throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42025021));
        }
        if (index + Count > array.Length) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
        }
        // This checks inner.Count, which still counts Removed entries. The loop below skips those
        // entries, so no live entry is missed.
        if (inner.Count <= 0) {
            return;
        }
        foreach (var keyValuePair in inner) {
            if (keyValuePair.Value.State != EntryState.Removed) {
                array.SetValue(new KeyValuePair<string, HtmlParameter>(keyValuePair.Key, keyValuePair.Value.Value), index);
                index++;
            }
        }
    }

    #region IEnumerable<KeyValuePair<string,T>> メンバ

    /// <summary>Returns an IEnumerator that iterates through the HtmlParameterDictionary.</summary>
    [Category("Settings")]
    public Enumerator2 CreateEnumerator () {
        // The core iterator reads inner directly, so changing the table during enumeration throws
        // the usual Dictionary exception.
        return new (GetEnumeratorCore(inner));
    }

    static IEnumerator<KeyValuePair<string, HtmlParameter>> GetEnumeratorCore (Dictionary<string, Entry2> entries) {
        foreach (var kVP in entries) {
            var pair = kVP.Value;
            if (pair.State == EntryState.Removed) {
                continue;
            }
            yield return new (kVP.Key, pair.Value);
        }
    }

    IEnumerator<KeyValuePair<string, HtmlParameter>> IEnumerable<KeyValuePair<string, HtmlParameter>>.GetEnumerator () {
        return this.CreateEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator () {
        return this.CreateEnumerator();
    }

    IDictionaryEnumerator IDictionary.GetEnumerator () {
        return this.CreateEnumerator();
    }

    #endregion

    #region クラス

    /// <summary>
    /// A struct wrapper around the compiler-built iterator. Reset is passed through to that
    /// iterator, which throws NotSupportedException.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [Category("Settings")]
    internal struct Enumerator2 : IEnumerator<KeyValuePair<string, HtmlParameter>>, IEnumerator, IDisposable, IDictionaryEnumerator {
        IEnumerator<KeyValuePair<string, HtmlParameter>> inner;

        internal Enumerator2 (IEnumerator<KeyValuePair<string, HtmlParameter>> source) {
            this.inner = source;
        }

        /// <summary>Releases all resources used by the HtmlParameterDictionary.Enumerator.</summary>
        [Category("Settings")]
        [Description("Releases all resources used by the HtmlParameterDictionary.Enumerator.")]
        public void Dispose () {
            inner.Dispose();
        }

        /// <summary>Gets the element at the current position of the enumerator.</summary>
        [Category("Settings")]
        [Description("Gets the element at the current position of the enumerator.")]
        public KeyValuePair<string, HtmlParameter> Current => inner.Current;

        /// <summary>Advances the enumerator to the next element of the HtmlParameterDictionary.</summary>
        [Category("Settings")]
        [Description("Advances the enumerator to the next element of the HtmlParameterDictionary.")]
        public bool MoveNext () {
            return inner.MoveNext();
        }

        /// <summary>
        /// The non-generic paths return a DictionaryEntry, as IDictionaryEnumerator expects. Only
        /// the typed Current returns a KeyValuePair.
        /// </summary>
        object IEnumerator.Current {
            get {
                var current = this.inner.Current;
                return new DictionaryEntry(current.Key, current.Value);
            }
        }

        DictionaryEntry IDictionaryEnumerator.Entry {
            get {
                var current = this.inner.Current;
                return new DictionaryEntry(current.Key, current.Value);
            }
        }

        void IEnumerator.Reset () {
            inner.Reset();
        }

        object IDictionaryEnumerator.Key => this.inner.Current.Key;

        object IDictionaryEnumerator.Value => this.inner.Current.Value;

    }

    #endregion

    /// <summary>
    /// A read-only view of the values of live entries. It reads the owning table each time, so it
    /// always reflects the current contents. All changes through this view throw
    /// NotSupportedException.
    /// </summary>
    [Category("Settings")]
    internal sealed class ValueCollection2 : ICollection<HtmlParameter>, IEnumerable<HtmlParameter>, IEnumerable, ICollection {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        HtmlParameterDictionary inner;

        /// <summary>Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.</summary>
        /// <param name="dictionary">The HtmlParameterDictionary whose values are reflected in the new instance.</param>
        [Category("Settings")]
        [Description("Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.")]
        public ValueCollection2 (HtmlParameterDictionary dictionary) {
            this.inner = dictionary;
        }

        /// <summary>Gets the number of elements contained.</summary>
        [Category("Settings")]
        [Description("Gets the number of elements contained.")]
        public int Count => this.inner.Count;

        /// <summary>
        /// Reports read-only because the view cannot be changed, even though the dictionary it
        /// reflects can be.
        /// </summary>
        bool ICollection<HtmlParameter>.IsReadOnly => true;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => ((ICollection)this.inner).SyncRoot;

        bool ICollection<HtmlParameter>.Contains (HtmlParameter item) {
            return this.inner.ContainsValue(item);
        }

        void ICollection<HtmlParameter>.Clear () {
            throw new NotSupportedException(ManifestStrings.ResolveString(-42061642));
        }

        void ICollection<HtmlParameter>.Add (HtmlParameter item) {
            throw new NotSupportedException(ManifestStrings.ResolveString(-42061642));
        }

        bool ICollection<HtmlParameter>.Remove (HtmlParameter item) {
            throw new NotSupportedException(ManifestStrings.ResolveString(-42061642));
        }

        /// <summary>Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.</summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from HtmlParameterDictionary.ValueCollection. The Array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <paramref name="array" /> at which copying begins.</param>
        /// <exception cref="ArgumentNullException"><paramref name="array" /> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index" /> is less than 0.-or-<paramref name="index" /> is greater than the length of the destination <paramref name="array" />.</exception>
        /// <exception cref="ArgumentException">The number of elements in the source HtmlParameterDictionary.ValueCollection is greater than the available space from index to the end of the destination <paramref name="array" />.</exception>
        [Category("Settings")]
        [Description("Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
        public void CopyTo (HtmlParameter[] array, int index) {
            if (array == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42025166));
            }
            if (index < 0 || index > array.Length) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42025207));
            }
            if (index + this.inner.Count > array.Length) {
                throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
            }
            if (this.inner.Count <= 0) {
                return;
            }
            // Reads the entries of the owning table directly and skips Removed ones, so the values
            // come out in the same order as the keys in the KeyCollection.
            foreach (var pair in this.inner.inner.Values) {
                if (pair.State != EntryState.Removed) {
                    array[index] = pair.Value;
                    index++;
                }
            }
        }

        void ICollection.CopyTo (Array array, int index) {
            if (array == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42025212));
            }
            if (index < 0 || index > array.Length) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42025197));
            }
            if (index + inner.Count > array.Length) {
                throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
            }
            if (inner.Count <= 0) {
                return;
            }
            foreach (var pair in this.inner.inner.Values) {
                if (pair.State != EntryState.Removed) {
                    array.SetValue(pair.Value, index);
                    index++;
                }
            }
        }

        #region IEnumerable<T> メンバ

        /// <summary>Returns an IEnumerator that iterates through the HtmlParameterDictionary.ValueCollection.</summary>
        [Category("Settings")]
        public ValueEnumerator GetValueEnumerator () {
            return new (GetEnumeratorCore(inner.inner));
        }

        static IEnumerator<HtmlParameter> GetEnumeratorCore (Dictionary<string, Entry2> entries) {
            foreach (var pair in entries.Values) {
                if (pair.State == EntryState.Removed) {
                    continue;
                }
                yield return pair.Value;
            }
        }

        IEnumerator<HtmlParameter> IEnumerable<HtmlParameter>.GetEnumerator () {
            return this.GetValueEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator () {
            return this.GetValueEnumerator();
        }

        #endregion

        #region クラス

        [StructLayout(LayoutKind.Auto)]
        [Category("Settings")]
        internal struct ValueEnumerator : IEnumerator<HtmlParameter>, IEnumerator, IDisposable {
            IEnumerator<HtmlParameter> inner;

            internal ValueEnumerator (IEnumerator<HtmlParameter> source) {
                this.inner = source;
            }

            /// <summary>Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.</summary>
            [Category("Settings")]
            [Description("Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.")]
            public void Dispose () {
                this.inner.Dispose();
            }

            /// <summary>Gets the element at the current position of the enumerator.</summary>
            [Category("Settings")]
            [Description("Gets the element at the current position of the enumerator.")]
            public HtmlParameter Current => this.inner.Current;

            /// <summary>Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.</summary>
            [Category("Settings")]
            [Description("Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.")]
            public bool MoveNext () {
                return this.inner.MoveNext();
            }

            object IEnumerator.Current => this.inner.Current;

            void IEnumerator.Reset () {
                this.inner.Reset();
            }

        }

        #endregion

    }

    /// <summary>
    /// Holds the state of one key. Index is the slot in the packed block, or -1 for an entry added
    /// after loading. Value is default while State is Removed.
    /// </summary>
    private sealed class Entry2 {
        public EntryState State;
        public int Index;
        public HtmlParameter Value;

        public Entry2 (int index) {
            this.State = EntryState.Removed;
            this.Index = index;
        }

        public Entry2 (HtmlParameterJSON item) {
            // The numeric value of Reserved is taken as the EntryState, so the values stored in
            // the block and the EntryState members must agree. Only the value 1 is handled apart
            // as a removed record when loading.
            this.State = (EntryState)item.Reserved;
            // The record's Count field carries the entry's slot number.
            this.Index = item.Count;
            this.Value = new (item);
        }

        public Entry2 (HtmlParameter value) {
            this.State = EntryState.Added;
            this.Index = -1;
            this.Value = value;
        }

        public void Update (int index) {
            this.State = EntryState.Removed;
            this.Index = index;
            this.Value = default;
        }

        public void Update (HtmlParameterJSON item) {
            this.State = (EntryState)item.Reserved;
            this.Index = item.Count;
            this.Value = new (item);
        }

        public HtmlParameterJSON ToRecord (string key) {
            // The state and slot are written back into the exported record, the reverse of how the
            // record is read when loading.
            return Value.ToRecord((int)State, Index, key);
        }

    }

    /// <summary>
    /// A read-only view of the keys of live entries. It reads the owning table each time. All
    /// changes through this view throw NotSupportedException.
    /// </summary>
    [Category("Settings")]
    internal sealed class KeyCollection : ICollection<string>, IEnumerable<string>, IEnumerable, ICollection {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        HtmlParameterDictionary inner;

        /// <summary>Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.</summary>
        /// <param name="dictionary">The HtmlParameterDictionary whose keys are reflected in the new instance.</param>
        [Category("Settings")]
        [Description("Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.")]
        public KeyCollection (HtmlParameterDictionary dictionary) {
            this.inner = dictionary;
        }

        /// <summary>Gets the number of elements contained.</summary>
        [Category("Settings")]
        [Description("Gets the number of elements contained.")]
        public int Count => this.inner.Count;

        bool ICollection<string>.IsReadOnly => true;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => ((ICollection)this.inner).SyncRoot;

        /// <summary>
        /// Goes through ContainsKey, so keys that are present only as Removed entries are reported
        /// as absent.
        /// </summary>
        bool ICollection<string>.Contains (string item) {
            return this.inner.ContainsKey(item);
        }

        void ICollection<string>.Clear () {
            throw new NotSupportedException(ManifestStrings.ResolveString(-42060898));
        }

        void ICollection<string>.Add (string item) {
            throw new NotSupportedException(ManifestStrings.ResolveString(-42060898));
        }

        bool ICollection<string>.Remove (string item) {
            throw new NotSupportedException(ManifestStrings.ResolveString(-42060898));
        }

        /// <summary>Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.</summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from HtmlParameterDictionary.KeyCollection. The Array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <paramref name="array" /> at which copying begins.</param>
        /// <exception cref="ArgumentNullException"><paramref name="array" /> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index" /> is less than 0.-or-<paramref name="index" /> is greater than the length of the destination <paramref name="array" />.</exception>
        /// <exception cref="ArgumentException">The number of elements in the source HtmlParameterDictionary.KeyCollection is greater than the available space from index to the end of the destination <paramref name="array" />.</exception>
        [Category("Settings")]
        [Description("Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
        public void CopyTo (string[] array, int index) {
            if (array == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42025274));
            }
            if (index < 0 || index > array.Length) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42025251));
            }
            if (index + this.inner.Count > array.Length) {
                throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
            }
            if (this.inner.Count <= 0) {
                return;
            }
            // Enumerates the owning table's inner Dictionary and skips Removed entries, so the
            // number of keys written equals Count, which the bounds check relies on.
            foreach (var keyValuePair in this.inner.inner) {
                if (keyValuePair.Value.State != EntryState.Removed) {
                    array[index] = keyValuePair.Key;
                    index++;
                }
            }
        }

        void ICollection.CopyTo (Array array, int index) {
            if (array == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42025176));
            }
            if (index < 0 || index > array.Length) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42025177));
            }
            if (index + inner.Count > array.Length) {
                throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
            }
            if (inner.Count <= 0) {
                return;
            }
            foreach (var keyValuePair in this.inner.inner) {
                if (keyValuePair.Value.State != EntryState.Removed) {
                    array.SetValue(keyValuePair.Key, index);
                    index++;
                }
            }
        }

        #region IEnumerable<T> メンバ

        /// <summary>Returns an IEnumerator that iterates through the HtmlParameterDictionary.KeyCollection.</summary>
        [Category("Settings")]
        public KeyEnumerator GetKeyEnumerator () {
            return new (GetEnumeratorCore(inner.inner));
        }

        static IEnumerator<string> GetEnumeratorCore (Dictionary<string, Entry2> entries) {
            foreach (var kVP in entries) {
                if (kVP.Value.State == EntryState.Removed) {
                    continue;
                }
                yield return kVP.Key;
            }
        }

        IEnumerator<string> IEnumerable<string>.GetEnumerator () {
            return this.GetKeyEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator () {
            return this.GetKeyEnumerator();
        }

        #endregion

        #region クラス

        /// <summary>
        /// A struct wrapper around the compiler-built key iterator. Reset is passed through to that
        /// iterator and throws NotSupportedException.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        [Category("Settings")]
        internal struct KeyEnumerator : IEnumerator<string>, IEnumerator, IDisposable {
            IEnumerator<string> inner;

            internal KeyEnumerator (IEnumerator<string> source) {
                inner = source;
            }

            /// <summary>Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.</summary>
            [Category("Settings")]
            [Description("Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.")]
            public void Dispose () {
                this.inner.Dispose();
            }

            /// <summary>Gets the element at the current position of the enumerator.</summary>
            [Category("Settings")]
            [Description("Gets the element at the current position of the enumerator.")]
            public string Current => inner.Current;

            /// <summary>Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.</summary>
            [Category("Settings")]
            [Description("Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.")]
            public bool MoveNext () {
                return this.inner.MoveNext();
            }

            object IEnumerator.Current => this.inner.Current;

            void IEnumerator.Reset () {
                this.inner.Reset();
            }

        }

        #endregion

    }

}
