/*
 * Presents a natively held array atom as a .NET list of Atom values. Element reads and writes go
 * through its AtomHandle using a LookupKeys key and an index, and GC.KeepAlive after those handle
 * calls keeps the managed wrappers reachable until each call has returned. Factories parse text,
 * bytes or one or more stream objects into a handle, or build a fresh array from strings, names or
 * numbers. Typed Get/Set pairs read and write single elements and map a no-value read to the
 * caller's default. The IList and ICollection members are thin adapters over the typed Atom
 * members, and range operations check bounds before a single handle call.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG.Atoms;
using System.ComponentModel;

[Category("Component")]
internal sealed partial class ArrayAtom : Atom, IList<Atom>, IList, IEquatable<ArrayAtom>, IComparable<ArrayAtom> {

    internal ArrayAtom(AtomHandle handle) : base(handle) {}
    [Category("Settings"), Description("ArrayAtom constructor.")]
    public ArrayAtom() {
        Handle = AtomHandle.Create(AtomFlags.Array);
    }
    [Category("Settings")]
    public static ArrayAtom FindArray(XRect2 rect) {
        // Wraps the rectangle's text form in parentheses and parses it as an atom. The as-cast
        // yields null when the result is not an ArrayAtom, so callers must check for null; the
        // transform overload below works the same way.
        return Atom.FromString("(" + rect.ToString() + ")") as ArrayAtom;
    }
    [Category("Settings")]
    public static ArrayAtom FindArray(AffineTransform transform) {
        return Atom.FromString("(" + transform.ToString() + ")") as ArrayAtom;
    }
    [Category("Settings")]
    public static ArrayAtom FromText(string text) {
        // Converts the text to bytes and defers to FromBytes, so it gets the same content-stream
        // settings.
        return FromBytes(ImageGlueHelpers2.ToByteArray(text));
    }
    [Category("Settings")]
    public static ArrayAtom FromBytes(byte[] data) {
        // The direct cast throws InvalidCastException when the bytes parse to some other kind of
        // atom, unlike FindArray's as-cast. A null data array fails at data.Length.
        var array = (ArrayAtom)Atom.Wrap(AtomHandle.Parse(data, data.Length));
        // Content-stream mode and 20 items per line are set on every array built from bytes or
        // streams; the string, name and number builders below set neither.
        array.ContentStream = true;
        array.ItemsPerLine = 20;
        return array;
    }
    /// <summary>
    /// Same as FromBytes above, but also returns the offsets list that AtomHandle.Parse fills.
    /// </summary>
    [Category("Settings")]
    public static ArrayAtom FromBytes(byte[] data, out IList<int> offsets) {
        var array = (ArrayAtom)Atom.Wrap(AtomHandle.Parse(data, data.Length, out offsets));
        array.ContentStream = true;
        array.ItemsPerLine = 20;
        return array;
    }
    internal static ArrayAtom FromHandle(StreamObject stream) {
        IList<int> offsets;
        return LoadFromStream(stream, false, out offsets);
    }
    internal static ArrayAtom FromHandle(StreamObject stream, out IList<int> offsets) {
        return LoadFromStream(stream, true, out offsets);
    }
    /// <summary>
    /// Shared body of both FromHandle overloads. withOffsets picks the Load overload that also
    /// fills offsets; otherwise offsets is null. A non-null error string becomes an IGException
    /// before the handle is used, and a handle whose IsSatisfied() is true yields null instead of a
    /// wrapper.
    /// </summary>
    static private ArrayAtom LoadFromStream(StreamObject stream, bool withOffsets, out IList<int> offsets) {
        string error = null;
        AtomHandle handle;
        if (withOffsets) {
            handle = AtomHandle.Load(stream.Handle, out offsets, out error);
        }
        else {
            offsets = null;
            handle = AtomHandle.Load(stream.Handle, out error);
        }
        // Keeps the StreamObject reachable until Load has finished with its handle, so the
        // collector cannot reclaim it mid-call.
        GC.KeepAlive(stream);
        if (error!=null) throw IGException.Create(error);
        if (handle.IsSatisfied()) return null;
        var array = (ArrayAtom)Atom.Wrap(handle);
        array.ContentStream = true;
        array.ItemsPerLine = 20;
        return array;
    }
    internal static ArrayAtom FromHandles(IList<StreamObject> streams) {
        IList<int> offsets;
        return LoadFromStreams(streams, false, out offsets);
    }
    internal static ArrayAtom FromHandles(IList<StreamObject> streams, out IList<int> offsets) {
        return LoadFromStreams(streams, true, out offsets);
    }
    /// <summary>
    /// Passes each stream's raw handle pointer in list order. A null list is allowed and loads with
    /// a null pointer array and count 0, but a null entry inside the list throws before anything is
    /// loaded.
    /// </summary>
    static private ArrayAtom LoadFromStreams(IList<StreamObject> streams, bool withOffsets, out IList<int> offsets) {
        nint[] pointers = null;
        if (streams!=null) {
            pointers = new nint[streams.Count];
            for (var index = 0; index<streams.Count; index++) {
                var stream = streams[index];
                if (stream==null) throw new Exception("ConvertAtoms: null Atom");
                pointers[index] = stream.Handle.GetRawPointer();
            }
        }
        string error = null;
        AtomHandle handle;
        if (withOffsets) {
            handle = AtomHandle.Load(pointers, streams==null?0:streams.Count, out offsets, out error);
        }
        else {
            offsets = null;
            handle = AtomHandle.Load(pointers, streams==null?0:streams.Count, out error);
        }
        // Keeps the list, and through it each StreamObject whose raw pointer was taken, reachable
        // until Load returns.
        GC.KeepAlive(streams);
        if (error!=null) throw IGException.Create(error);
        if (handle.IsSatisfied()) return null;
        var array = (ArrayAtom)Atom.Wrap(handle);
        array.ContentStream = true;
        array.ItemsPerLine = 20;
        return array;
    }
    [Category("Settings")]
    public static ArrayAtom FromStrings(IList<string> items) {
        // A null list gives null, not an empty array. Each string becomes a StringAtom here, while
        // FromNames below builds NameAtoms.
        if (items==null) return null;
        var array = new ArrayAtom();
        foreach (var item in items) array.Append(new StringAtom(item));
        return array;
    }
    [Category("Settings")]
    public static ArrayAtom FromNames(IList<string> items) {
        if (items==null) return null;
        var array = new ArrayAtom();
        foreach (var item in items) array.Append(new NameAtom(item));
        return array;
    }
    [Category("Settings")]
    public static ArrayAtom FromDoubles(IList<int> items) {
        // Each int is passed to a NumberAtom. A null list gives null, and an empty list gives an
        // empty array.
        if (items==null) return null;
        var array = new ArrayAtom();
        foreach (var item in items) array.Append(new NumberAtom(item));
        return array;
    }
    [Category("Settings")]
    public static ArrayAtom FromDoubles(IList<double> items) {
        if (items==null) return null;
        var array = new ArrayAtom();
        foreach (var item in items) array.Append(new NumberAtom(item));
        return array;
    }
    /// <summary>
    /// The wrapper reads through this array rather than copying it, so later changes show through
    /// it.
    /// </summary>
    internal ReadOnlyCollection<Atom> AsReadOnly() {
        return new ReadOnlyCollection<Atom>(this);
    }
    [Category("Settings"), Description("Copies the Atoms into an array.")]
    public void CopyTo(Atom[] array, int arrayIndex) {
        // Count is read once before the loop, and each element is a fresh wrapper from the
        // indexer. SetValue does the bounds checking, so a target that is too short throws
        // partway, after the earlier slots are written.
        for (int count = Count, index = 0; index<count; index++) {
            array.SetValue(this[index], arrayIndex);
            arrayIndex++;
        }
    }
    [Category("Settings"), Description("Gets or sets the Atom at the specified index.")]
    public Atom this[int index] {
        get {
            // An item whose IsSatisfied() is true is treated as out of range. The array's
            // ContentStream flag is passed for both Wrap flags of the returned element.
            var item = Handle.GetAtomProp(LookupKeys.LookupKey17, index);
            GC.KeepAlive(this);
            if (item.IsSatisfied()) throw new ArgumentOutOfRangeException("ArrayAtom.this[]");
            var contentStream = ContentStream;
            return Atom.Wrap(item, contentStream, contentStream);
        }
        set {
            // Unlike Insert, index must be strictly below the LookupKey22 value, so the setter can
            // replace an element but not append one. EnsureOwned may return a different Atom, and
            // the handle of that returned atom is the one stored.
            if (index<0 || index>=Handle.GetInt32Prop(LookupKeys.LookupKey22, 0)) throw new ArgumentOutOfRangeException("ArrayAtom.this[]");
            value = Atom.EnsureOwned(value);
            Handle.SetAtomProp(LookupKeys.LookupKey17, index, value.Handle);
            GC.KeepAlive(this);
            GC.KeepAlive(value);
        }
    }
    /// <summary>
    /// int.MinValue from the handle is treated as no value and gives defaultValue, so an element
    /// that actually holds int.MinValue also reads as defaultValue. No range check is made on
    /// reads.
    /// </summary>
    public int GetInt(int index, int defaultValue) {
        int value = Handle.GetInt32Prop(LookupKeys.LookupKey18, index);
        GC.KeepAlive(this);
        return value!=int.MinValue?value:defaultValue;
    }
    /// <summary>
    /// Each Set* method makes the indexer setter's range check and writes through the same key its
    /// Get* counterpart reads.
    /// </summary>
    public void SetInt(int index, int defaultValue, int value) {
        if (index<0 || index>=Handle.GetInt32Prop(LookupKeys.LookupKey22, 0)) throw new ArgumentOutOfRangeException("ArrayAtom.SetAtomInt");
        Handle.SetInt32Prop(LookupKeys.LookupKey18, index, value);
        GC.KeepAlive(this);
    }
    public double GetDouble(int index, double defaultValue) {
        double value = Handle.GetDoubleProp(LookupKeys.LookupKey19, index);
        GC.KeepAlive(this);
        // Here double.MaxValue is the no-value marker, so a stored double.MaxValue also returns
        // defaultValue.
        return value!=double.MaxValue?value:defaultValue;
    }
    public void SetDouble(int index, double defaultValue, double value) {
        if (index<0 || index>=Handle.GetInt32Prop(LookupKeys.LookupKey22, 0)) throw new ArgumentOutOfRangeException("ArrayAtom.SetAtomDouble");
        Handle.SetDoubleProp(LookupKeys.LookupKey19, index, value);
        GC.KeepAlive(this);
    }
    public string GetString(int index, string defaultValue) {
        string value = Handle.GetStringProp(LookupKeys.LookupKey20, index);
        GC.KeepAlive(this);
        // The marker is the string resolved from ManifestStrings. Because != on strings compares
        // contents, any returned string equal to it falls back to defaultValue.
        return value!=ManifestStrings.ResolveString(-42061162)?value:defaultValue;
    }
    public void SetString(int index, string defaultValue, string value) {
        if (index<0 || index>=Handle.GetInt32Prop(LookupKeys.LookupKey22, 0)) throw new ArgumentOutOfRangeException("ArrayAtom.SetAtomString");
        Handle.SetStringProp(LookupKeys.LookupKey20, index, value);
        GC.KeepAlive(this);
    }
    public string GetEnum(int index, Enum defaultValue) {
        string value = Handle.GetStringProp(LookupKeys.LookupKey21, index);
        GC.KeepAlive(this);
        // Uses the same marker test as GetString, but falls back to defaultValue's ToString()
        // text, or to null when no default is given. The result stays a string, not an Enum.
        return value!=ManifestStrings.ResolveString(-42061162)?value:defaultValue!=null?defaultValue.ToString():null;
    }
    public void SetEnum(int index, Enum defaultValue, string value) {
        if (index<0 || index>=Handle.GetInt32Prop(LookupKeys.LookupKey22, 0)) throw new ArgumentOutOfRangeException("ArrayAtom.SetAtomEnum");
        Handle.SetStringProp(LookupKeys.LookupKey21, index, value);
        GC.KeepAlive(this);
    }
    public byte[] GetBytes(int index, byte[] defaultValue) {
        // Only a null from ReadBytesSkipping falls back to defaultValue; an empty array is
        // returned as it is.
        var value = ImageGlueHelpers2.ReadBytesSkipping(Handle, LookupKeys.LookupKey15, index, 0, 0);
        GC.KeepAlive(this);
        return value!=null?value:defaultValue;
    }
    public void SetBytes(int index, byte[] defaultValue, byte[] value) {
        if (index<0 || index>=Handle.GetInt32Prop(LookupKeys.LookupKey22, 0)) throw new ArgumentOutOfRangeException("ArrayAtom.SetAtomBytes");
        // value.Length is evaluated before the call, so a null value throws NullReferenceException
        // before anything is written.
        Handle.SetDataProp(LookupKeys.LookupKey15, index, value, value.Length);
        GC.KeepAlive(this);
    }
    [Category("Settings")]
    public int Append(Atom item) {
        item = Atom.EnsureOwned(item);
        // Writes through LookupKey24 at index 0 rather than at a position. The returned index is
        // Count-1, read afterwards, so the first append to an empty array returns 0.
        Handle.SetAtomProp(LookupKeys.LookupKey24, 0, item.Handle);
        GC.KeepAlive(this);
        GC.KeepAlive(item);
        return Count-1;
    }
    [Category("Settings")]
    public int Append(int value) {
        // Uses the GetInt/SetInt key with int.MaxValue as the index and no range check, and
        // reports the new last index like Append(Atom). The double and string overloads follow the
        // same pattern with their own keys.
        Handle.SetInt32Prop(LookupKeys.LookupKey18, int.MaxValue, value);
        GC.KeepAlive(this);
        return Count-1;
    }
    [Category("Settings")]
    public int Append(double value) {
        Handle.SetDoubleProp(LookupKeys.LookupKey19, int.MaxValue, value);
        GC.KeepAlive(this);
        return Count-1;
    }
    [Category("Settings")]
    public int Append(string value) {
        Handle.SetStringProp(LookupKeys.LookupKey20, int.MaxValue, value);
        GC.KeepAlive(this);
        return Count-1;
    }
    [Category("Settings"), Description("Removes all Atoms from the array.")]
    public void Clear() {
        // Only a read of LookupKey23 is issued, and its result is discarded; this method takes no
        // other step to empty the array.
        Handle.GetInt32Prop(LookupKeys.LookupKey23, 0);
        GC.KeepAlive(this);
    }
    [Category("Settings"), Description("Determines whether the array contains a specific Atom.")]
    public bool Contains(Atom item) {
        return IndexOf(item)>=0;
    }
    [Category("Settings"), Description("Determines the index of a specific Atom.")]
    public int IndexOf(Atom item) {
        if (item!=null) {
            // A null item returns -1 without scanning. Otherwise a linear scan compares each
            // freshly wrapped element by Equals and returns the first match, so for duplicates the
            // lowest index is reported.
            for (int count = Count, index = 0; index<count; index++) if (this[index].Equals(item)) return index;
        }
        return -1;
    }
    [Category("Settings"), Description("Inserts an Atom into the array at the specified position.")]
    public void Insert(int index, Atom item) {
        // index may equal the LookupKey22 value, which inserts at the end; the indexer setter
        // rejects that same position.
        if (index<0 || index>Handle.GetInt32Prop(LookupKeys.LookupKey22, 0)) throw new ArgumentOutOfRangeException("ArrayAtom.Insert");
        item = Atom.EnsureOwned(item);
        Handle.SetAtomProp(LookupKeys.LookupKey25, index, item.Handle);
        GC.KeepAlive(this);
        GC.KeepAlive(item);
    }
    [Category("Settings"), Description("Removes an Atom from the array.")]
    public bool Remove(Atom item) {
        // Only the first equal element is removed.
        int index = IndexOf(item);
        if (index<0) return false;
        RemoveAt(index);
        return true;
    }
    [Category("Settings"), Description("Removes an Atom at a specified position from the array.")]
    public void RemoveAt(int index) {
        // Range checking is left to the handle: a zero result from LookupKey26 is taken to mean
        // nothing was removed and becomes ArgumentOutOfRangeException.
        int result = Handle.GetInt32Prop(LookupKeys.LookupKey26, index);
        GC.KeepAlive(this);
        if (result==0) throw new ArgumentOutOfRangeException("ArrayAtom.RemoveAt");
    }
    [Category("Settings"), Description("Gets an enumerator for the Collection.")]
    public IEnumerator<Atom> GetEnumerator() {
        return new AtomEnumerator(this);
    }
    bool ICollection<Atom>.IsReadOnly {
        get {
            return false;
        }
    }
    void ICollection<Atom>.Add(Atom item) {
        // The index that Append returns is discarded to fit ICollection's void Add.
        Append(item);
    }
    bool IList.IsFixedSize {
        get {
            return false;
        }
    }
    bool IList.IsReadOnly {
        get {
            return false;
        }
    }
    object IList.this[int index] {
        get {
            return this[index];
        }
        set {
            // The cast throws InvalidCastException for a non-Atom value; null passes the cast.
            this[index] = (Atom)value;
        }
    }
    int IList.Add(object value) {
        return Append((Atom)value);
    }
    bool IList.Contains(object value) {
        // A non-Atom value is reported as absent instead of throwing. A null value goes on to
        // Contains, whose IndexOf returns -1 for it.
        if (value!=null && !(value is Atom)) return false;
        return Contains((Atom)value);
    }
    int IList.IndexOf(object value) {
        if (value!=null && !(value is Atom)) return -1;
        return IndexOf((Atom)value);
    }
    void IList.Insert(int index, object value) {
        Insert(index, (Atom)value);
    }
    void IList.Remove(object value) {
        // Non-Atom values are ignored without error, in the same way as IList.Contains.
        if (value==null || value is Atom) Remove((Atom)value);
    }
    bool ICollection.IsSynchronized {
        get {
            return false;
        }
    }
    object ICollection.SyncRoot {
        get {
            return this;
        }
    }
    void ICollection.CopyTo(Array array, int arrayIndex) {
        for (int count = Count, index = 0; index<count; index++) {
            array.SetValue(this[index], arrayIndex);
            arrayIndex++;
        }
    }
    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    [Category("Settings"), Description("Test whether the two ArrayAtoms are the same.")]
    public bool Equals(ArrayAtom other) { return base.Equals(other); }
    public int CompareTo(ArrayAtom other) { return base.CompareTo(other); }
    public void InsertArray(int index, ArrayAtom array) {
        // The errors name InsertRange because InsertRange forwards ArrayAtom sources here. The
        // whole source, from position 0 to array.Count-1, is copied in one handle call, and index
        // may equal Count to append.
        if (array==null) throw new ArgumentNullException("ArrayAtom.InsertRange");
        if (index<0 || index>this.Count) throw new ArgumentOutOfRangeException("ArrayAtom.InsertRange");
        Handle.InsertRange(index, array.Handle, 0, array.Count);
        GC.KeepAlive(this);
        GC.KeepAlive(array);
    }
    public void InsertRange(int index, ICollection<Atom> items) {
        // An ArrayAtom source takes the single-call InsertArray path. A null items gives null from
        // the as-cast and so reaches the null check below.
        ArrayAtom array = items as ArrayAtom;
        if (array!=null) {
            this.InsertArray(index, array);
            return;
        }
        if (items==null) throw new ArgumentNullException("ArrayAtom.InsertRange");
        if (index<0 || index>this.Count) throw new ArgumentOutOfRangeException("ArrayAtom.InsertRange");
        int count = items.Count;
        if (count<=0) return;
        int inserted = 0;
        var list = items as IList<Atom>;
        // A single item goes through Insert. For a non-list collection, the enumerator must yield
        // exactly one item; if it yields none or more than one, nothing is inserted, inserted
        // stays 0, and the ArgumentException at the end is thrown.
        if (count==1) {
            if (list!=null) { this.Insert(index, list[0]); return; }
            using (var enumerator = items.GetEnumerator()) if (enumerator.MoveNext()) { var item = enumerator.Current; if (!enumerator.MoveNext()) { this.Insert(index, item); return; } }
        }
        else {
            // Opens count empty slots starting at index in one call. The handle must report
            // index+count back (for example, 5 for index 2 and count 3); any other result is
            // treated as a memory failure.
            if (Handle.ReserveRange(index, count)!=index+count) throw new OutOfMemoryException();
            try {
                if (list!=null) {
                    for (; inserted<count; inserted++) {
                        var item = Atom.EnsureOwned(list[inserted]);
                        // LookupKey17 is the indexer's key, so each reserved slot is filled as the
                        // indexer setter would fill it, but without its range check.
                        Handle.SetAtomProp(LookupKeys.LookupKey17, index+inserted, item.Handle);
                        GC.KeepAlive(item);
                    }
                }
                else {
                    foreach (var source in items) {
                        // Handles a collection that yields more items than its Count claimed: the
                        // extra item pushes inserted to count+1, so the mismatch is caught below.
                        if (inserted>=count) { inserted++; break; }
                        var item = Atom.EnsureOwned(source);
                        Handle.SetAtomProp(LookupKeys.LookupKey17, index+inserted, item.Handle);
                        GC.KeepAlive(item);
                        inserted++;
                    }
                }
            }
            finally {
                // On any mismatch, including an exception thrown while filling, the whole block of
                // count reserved slots at index is removed with RemoveRange's key, which restores
                // the original length. A plain mismatch then leads to the ArgumentException below;
                // an exception propagates unchanged.
                if (inserted!=count) Handle.SetInt32Prop(LookupKeys.LookupKey28, index, count);
            }
        }
        if (inserted!=count) throw new ArgumentException("The number of elements actually inserted did not match the number of elements in the collection.", "InsertRange");
    }
    public void AppendArray(ArrayAtom array) { this.InsertArray(this.Count, array); }
    public void AppendRange(ICollection<Atom> items) { this.InsertRange(this.Count, items); }
    public ArrayAtom Slice(int index, int count) {
        if (index<0 || count<0) throw new ArgumentOutOfRangeException();
        // Requires index+count <= Count: with 5 elements, Slice(3,2) is allowed and Slice(3,3)
        // throws ArgumentException. The copy goes into an array made by the public constructor,
        // which does not get the factories' content-stream settings.
        if (index+count>this.Count) throw new System.ArgumentException();
        ArrayAtom slice = new ArrayAtom();
        slice.Handle.InsertRange(0, this.Handle, index, count);
        return slice;
    }
    public void RemoveRange(int index, int count) {
        if (index<0 || count<0) throw new ArgumentOutOfRangeException();
        if (index+count>this.Count) throw new System.ArgumentException();
        // Uses the same bounds as Slice, and the whole block is removed in a single handle call.
        Handle.SetInt32Prop(LookupKeys.LookupKey28, index, count);
        GC.KeepAlive(this);
    }
    /// <summary>
    /// Stored on the handle as 1 or 0, and any non-zero value reads back as true. The indexer
    /// passes it to Atom.Wrap for each element it returns.
    /// </summary>
    [Category("Settings"), Description("Determines whether the ArrayAtom represents a content stream or not.")]
    public bool ContentStream { get { return Handle.GetInt32Prop(LookupKeys.LookupKey30, 0) != 0; } set { Handle.SetInt32Prop(LookupKeys.LookupKey30, 0, value?1:0); GC.KeepAlive(this); } }
    /// <summary>
    /// Write-only; the byte- and stream-based factories set it to 20.
    /// </summary>
    [Category("Settings"), Description("Determines the number of items that will be output per line when serializing an array.")]
    public int ItemsPerLine { set { Handle.SetInt32Prop(LookupKeys.LookupKey29, 0, value); GC.KeepAlive(this); } }
}
