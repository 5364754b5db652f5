/*
 * Wraps a native atom pointer in a value type and forwards reads, writes, comparisons and
 * enumerations to a native library, picking the 32-bit or 64-bit export at each call from
 * Product.Uses32Bit. The constructor hands the pointer to AtomHandles.Mark and Release deletes the
 * native object and then calls AtomHandles.UnMark, so every constructed wrapper expects a matching
 * Release. Most forwarding methods call ProductGuard.Check before reaching native code. Bulk reads
 * pass the library a managed callback: ArrayPin supplies a pinned buffer for the library to fill,
 * while the builder classes decode the arrays of string pointers, lengths and values handed back
 * and collect them into arrays or dictionaries. All P/Invoke signatures sit in the nested
 * NativeMethods class, with each entry point declared against both DLLs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
internal partial struct Atom2 : IAtomBase, IAtomHandle
{
    /// <summary>
    /// Raw native pointer and the wrapper's only state; IntPtr.Zero is what IsNull treats as null.
    /// Because Atom2 is a struct, copying it copies this pointer only, so several copies can refer
    /// to one native object.
    /// </summary>
    private IntPtr _atom;
    /// <summary>
    /// Stores the pointer and passes it to AtomHandles.Mark without checking it first, so a zero
    /// pointer is passed to Mark as well. Release passes the same value to AtomHandles.UnMark,
    /// which keeps the two calls paired.
    /// </summary>
    internal Atom2(IntPtr init)
    {
        _atom = init;
        AtomHandles.Mark(_atom);
    }
    /// <summary>
    /// Static, so it needs no Atom2 instance: the native call receives the shared
    /// AtomHandles.Handle() together with the caller's pointer rather than this wrapper's _atom.
    /// </summary>
    public static void FreeData(IntPtr atom)
    {
        // The guard-then-branch pattern used by most methods below: the guard runs first, then
        // Product.Uses32Bit selects the export from the 32-bit DLL or its counterpart with the 64
        // suffix. The chosen DLL has to match the process bitness, since loading a native DLL of
        // the other bitness fails with BadImageFormatException.
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.FreeData(AtomHandles.Handle(), atom);
        else
            NativeMethods.FreeData64(AtomHandles.Handle(), atom);
    }
    /// <summary>
    /// Looks only at the managed pointer and makes no native call, so it costs nothing and is
    /// usable before any guard check.
    /// </summary>
    public bool IsNull()
    {
        return _atom == IntPtr.Zero;
    }
    /// <summary>
    /// Passes the raw pointer straight to AtomText.GetTypeName; unlike the setters, no
    /// ProductGuard.Check runs here.
    /// </summary>
    public string GetString()
    {
        return AtomText.GetTypeName(_atom);
    }
    /// <summary>
    /// Exposes the raw pointer inside the assembly, for example to hand to native calls that take
    /// an atom directly.
    /// </summary>
    internal IntPtr GetHandle()
    {
        return _atom;
    }
    /// <summary>
    /// A null obj or a boxed value of any other type gives false; otherwise the result is the
    /// pointer comparison done by operator ==.
    /// </summary>
    public override bool Equals(object obj)
    {
        return (obj is Atom2) && (this == (Atom2)obj);
    }
    /// <summary>
    /// Hashes the same single field that Equals compares, so equal wrappers always produce equal
    /// hash codes.
    /// </summary>
    public override int GetHashCode()
    {
        return _atom.GetHashCode();
    }
    /// <summary>
    /// Identity of the wrapper pointer only. Two different pointers compare unequal here even when
    /// HandlesEqual or Compare would report them as matching.
    /// </summary>
    public static bool operator ==(Atom2 atom1, Atom2 atom2)
    {
        return atom1._atom == atom2._atom;
    }
    /// <summary>
    /// Exact negation of operator ==, comparing the same field.
    /// </summary>
    public static bool operator !=(Atom2 atom1, Atom2 atom2)
    {
        return atom1._atom != atom2._atom;
    }
    /// <summary>
    /// Compares what the wrappers resolve to rather than the wrappers themselves. Cases: both null
    /// gives true; only one null gives false; both non-null gives true only when GetUnwrappedAtom
    /// returns the same pointer for each, so two distinct wrappers around one underlying atom count
    /// as equal.
    /// </summary>
    public static bool HandlesEqual(Atom2 atom1, Atom2 atom2)
    {
        // Testing nulls first means GetUnwrappedAtom is never called on a zero pointer; the
        // !atom2.IsNull() test below short-circuits the same way for the second argument.
        if (atom1.IsNull())
        {
            return atom2.IsNull();
        }
        else if (!atom2.IsNull() && atom1.GetUnwrappedAtom() == atom2.GetUnwrappedAtom())
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Deletes the native object through the DLL matching the bitness, then unregisters the
    /// pointer. _atom keeps its value afterwards, and any copy of this struct still holds the same
    /// pointer, so IsNull keeps reporting false after the call.
    /// </summary>
    public void Release()
    {
        if (Product.Uses32Bit)
            NativeMethods.Delete(_atom);
        else
            NativeMethods.Delete64(_atom);
        // Runs after the native delete and receives the same pointer value that the constructor
        // passed to AtomHandles.Mark.
        AtomHandles.UnMark(_atom);
    }
    /// <summary>
    /// Resolves the pointer the native side reports for this atom; HandlesEqual relies on this to
    /// compare two wrappers. No guard check runs first.
    /// </summary>
    public IntPtr GetUnwrappedAtom()
    {
        if (Product.Uses32Bit)
            return NativeMethods.GetUnwrappedAtom(_atom);
        else
            return NativeMethods.GetUnwrappedAtom64(_atom);
    }
    /// <summary>
    /// Native comparison with the third argument fixed at 1, which the import names bDeep. Any
    /// nonzero native result maps to true and zero maps to false, so the answer can differ from
    /// operator ==, which compares pointers only.
    /// </summary>
    public bool Compare(Atom2 atom)
    {
        if (Product.Uses32Bit)
            return NativeMethods.Compare(_atom, atom._atom, 1) != 0;
        else
            return NativeMethods.Compare64(_atom, atom._atom, 1) != 0;
    }
    /// <summary>
    /// Passes both raw pointers and the three positions through unchanged. No bounds are checked in
    /// managed code before the call, and src is not checked for null.
    /// </summary>
    public void InsertRange(int pos, Atom2 src, int iFirst, int iLim)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.InsertRange(_atom, pos, src._atom, iFirst, iLim);
        else
            NativeMethods.InsertRange64(_atom, pos, src._atom, iFirst, iLim);
    }
    /// <summary>
    /// The set methods below share one shape: id selects the property, index selects the slot, and
    /// the value is passed by value after the guard check.
    /// </summary>
    public void SetPropInt32(int id, int index, int value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.SetPropInt32(_atom, id, index, value);
        else
            NativeMethods.SetPropInt3264(_atom, id, index, value);
    }
    public void SetPropInt64(int id, int index, long value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.SetPropInt64(_atom, id, index, value);
        else
            NativeMethods.SetPropInt6464(_atom, id, index, value);
    }
    public void SetPropDouble(int id, int index, double value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.SetPropDouble(_atom, id, index, value);
        else
            NativeMethods.SetPropDouble64(_atom, id, index, value);
    }
    /// <summary>
    /// With CharSet.Unicode on the import, value is marshaled as a UTF-16 string for the duration
    /// of the call.
    /// </summary>
    public void SetPropString(int id, int index, string value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.SetPropString(_atom, id, index, value);
        else
            NativeMethods.SetPropString64(_atom, id, index, value);
    }
    /// <summary>
    /// Both outputs come straight from the native call: data is a native address and size is its
    /// length as reported there. Neither is validated or copied into managed memory here.
    /// </summary>
    public void GetPropData(int id, int index, out IntPtr data, out int size)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.GetPropData(_atom, id, index, out data, out size);
        else
            NativeMethods.GetPropData64(_atom, id, index, out data, out size);
    }
    /// <summary>
    /// size is passed separately and is not compared with data.Length, so the caller must keep it
    /// within the array.
    /// </summary>
    public void SetPropData(int id, int index, byte[] data, int size)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.SetPropData(_atom, id, index, data, size);
        else
            NativeMethods.SetPropData64(_atom, id, index, data, size);
    }
    /// <summary>
    /// Only value's raw pointer crosses to native code; this method neither marks, releases nor
    /// otherwise changes value.
    /// </summary>
    public void SetPropIntPtr(int id, int index, Atom2 value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.SetPropIntPtr(_atom, id, index, value._atom);
        else
            NativeMethods.SetPropIntPtr64(_atom, id, index, value._atom);
    }
    /// <summary>
    /// The Named setters below address a property by id plus a string key instead of a numeric
    /// index; the key is marshaled as UTF-16 like every string parameter in these imports.
    /// </summary>
    public void SetNamedIntPtr(int id, string key, Atom2 value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.SetNamedIntPtr(_atom, id, key, value._atom);
        else
            NativeMethods.SetNamedIntPtr64(_atom, id, key, value._atom);
    }
    public void SetNamedInt32(int id, string key, int value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.SetNamedInt32(_atom, id, key, value);
        else
            NativeMethods.SetNamedInt3264(_atom, id, key, value);
    }
    public void SetNamedDouble(int id, string key, double value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.SetNamedDouble(_atom, id, key, value);
        else
            NativeMethods.SetNamedDouble64(_atom, id, key, value);
    }
    public void SetNamedString(int id, string key, string value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.SetNamedString(_atom, id, key, value);
        else
            NativeMethods.SetNamedString64(_atom, id, key, value);
    }
    /// <summary>
    /// The native side sizes the result: it calls store.GetPointer with a length, receives the
    /// address of a pinned int array of that length and writes into it. Example: if it requests 4,
    /// Items becomes new int[4], is pinned, filled natively, unpinned and returned. If the callback
    /// is never called, Items stays null and null is returned.
    /// </summary>
    public int[] GetIndexedInt32Array(NSoupHandle owner, int id, int lim)
    {
        // Created before the guard so the finally below always has an instance to unpin, even
        // though nothing is pinned until the callback first runs.
        ArrayPin<int> store = new ArrayPin<int>();
        ProductGuard.Check();
        try
        {
            // store.GetPointer is passed as a delegate; the marshaler keeps it alive only for the
            // duration of this call, so the native side may invoke it only before the call
            // returns.
            if (Product.Uses32Bit)
                NativeMethods.GetArrFromIndexedInt32(_atom, owner.GetHandle(), id, lim, store.GetPointer);
            else
                NativeMethods.GetArrFromIndexedInt3264(_atom, owner.GetHandle(), id, lim, store.GetPointer);
        }
        finally
        {
            // Runs on success and on exceptions alike, so the array is never left pinned; if
            // nothing was pinned, Unpin does nothing.
            store.Unpin();
        }
        return store.Items;
    }
    /// <summary>
    /// Same pinned-buffer flow as GetIndexedInt32Array with a double array; empty is forwarded
    /// unchanged in place of the int lim argument.
    /// </summary>
    public double[] GetIndexedDoubleArray(NSoupHandle owner, int id, double empty)
    {
        ArrayPin<double> store = new ArrayPin<double>();
        ProductGuard.Check();
        try
        {
            if (Product.Uses32Bit)
                NativeMethods.GetArrFromIndexedDouble(_atom, owner.GetHandle(), id, empty, store.GetPointer);
            else
                NativeMethods.GetArrFromIndexedDouble64(_atom, owner.GetHandle(), id, empty, store.GetPointer);
        }
        finally
        {
            store.Unpin();
        }
        return store.Items;
    }
    /// <summary>
    /// Nothing is pinned here, so no try/finally is needed: the builder allocates its array on the
    /// first callback and fills it slot by slot. If the native side never calls back, the result is
    /// null rather than an empty array.
    /// </summary>
    public string[] EnumIndexedStrings(NSoupHandle owner, int id)
    {
        StringListBuilder arr = new StringListBuilder();
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.EnumIndexedString(_atom, owner.GetHandle(), id, arr.OnStringEntry);
        else
            NativeMethods.EnumIndexedString64(_atom, owner.GetHandle(), id, arr.OnStringEntry);
        return arr.Items;
    }
    /// <summary>
    /// The builder creates the dictionary on the first callback, using that callback's first
    /// argument as the initial capacity. With no callback at all, Result stays null and null is
    /// returned.
    /// </summary>
    public Dictionary<string, int> EnumMappedInt32(NSoupHandle owner, int id, int empty)
    {
        Int32MapBuilder map = new Int32MapBuilder();
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.EnumMappedInt32(_atom, owner.GetHandle(), id, empty, map.OnInt32Entry);
        else
            NativeMethods.EnumMappedInt3264(_atom, owner.GetHandle(), id, empty, map.OnInt32Entry);
        return map.Result;
    }
    /// <summary>
    /// Same flow as EnumMappedInt32, except the builder reinterprets each value as 8 bytes holding
    /// a double.
    /// </summary>
    public Dictionary<string, double> EnumMappedDouble(NSoupHandle owner, int id, double empty)
    {
        DoubleMapBuilder map = new DoubleMapBuilder();
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.EnumMappedDouble(_atom, owner.GetHandle(), id, empty, map.OnDoubleEntry);
        else
            NativeMethods.EnumMappedDouble64(_atom, owner.GetHandle(), id, empty, map.OnDoubleEntry);
        return map.Result;
    }
    /// <summary>
    /// Both keys and values arrive as pointer and length arrays; a zero value pointer becomes a
    /// null value in the dictionary.
    /// </summary>
    public Dictionary<string, string> EnumMappedString(NSoupHandle owner, int id)
    {
        StringMapBuilder map = new StringMapBuilder();
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.EnumMappedString(_atom, owner.GetHandle(), id, map.OnStringEntry);
        else
            NativeMethods.EnumMappedString64(_atom, owner.GetHandle(), id, map.OnStringEntry);
        return map.Result;
    }
    /// <summary>
    /// Reads the int property AtomKind.ObjectType at index 0 and casts it to AtomObject; the cast
    /// performs no range check, so an integer with no named member still passes through.
    /// </summary>
    public AtomObject GetAtomObject()
    {
        return (AtomObject)GetPropInt32(AtomKind.ObjectType, 0);
    }
    /// <summary>
    /// The three ref parameters are sent to native code with the caller's current values and hold
    /// whatever the native side writes back after the call.
    /// </summary>
    public void GetArrayData(int id, int pos, int lines, int cols,
        ref IntPtr atom, ref int rpos, ref int rcols)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.GetArrayData(_atom, id, pos, lines, cols,
                ref atom, ref rpos, ref rcols);
        else
            NativeMethods.GetArrayData64(_atom, id, pos, lines, cols,
                ref atom, ref rpos, ref rcols);
    }
    /// <summary>
    /// pri is a delegate marshaled for this call only, and srcFile is sent as a UTF-16 string; this
    /// wrapper's pointer is passed as the first argument.
    /// </summary>
    public void FindArrayOpAtoms(int id, int count, WorkerCallback pri, IntPtr opBak, string srcFile)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.FindArrayOpAtoms(_atom, id, count, pri, opBak, srcFile);
        else
            NativeMethods.FindArrayOpAtoms64(_atom, id, count, pri, opBak, srcFile);
    }
    /// <summary>
    /// Static like FreeData: the shared AtomHandles.Handle() replaces an instance pointer, and the
    /// ref parameters carry values both into and back out of the native call.
    /// </summary>
    public static void GetListData(int id, WorkerCallback pri, IntPtr opBak, int skip, int size,
        ref IntPtr data, ref int rskip, ref int rsize)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.GetListData(AtomHandles.Handle(), id, pri, opBak, skip, size,
                ref data, ref rskip, ref rsize);
        else
            NativeMethods.GetListData64(AtomHandles.Handle(), id, pri, opBak, skip, size,
                ref data, ref rskip, ref rsize);
    }
    /// <summary>
    /// Static counterpart of FindArrayOpAtoms that uses the shared handle and takes no count.
    /// </summary>
    public static void FindListOpAtoms(int id, WorkerCallback pri, IntPtr opBak, string srcFile)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
            NativeMethods.FindListOpAtoms(AtomHandles.Handle(), id, pri, opBak, srcFile);
        else
            NativeMethods.FindListOpAtoms64(AtomHandles.Handle(), id, pri, opBak, srcFile);
    }
    /// <summary>
    /// Collects string-to-int entries that the native enumeration delivers, possibly across several
    /// callbacks, into one dictionary.
    /// </summary>
    private sealed class Int32MapBuilder
    {
        public Dictionary<string, int> Result;
        /// <summary>
        /// atom points at count string pointers, key at count int lengths, and value at count int
        /// values, all read at the same index i.
        /// </summary>
        public bool OnInt32Entry(int empty, int count, IntPtr atom, IntPtr key, IntPtr value)
        {
            // Created only on the first call, so later callbacks add to the same dictionary and
            // capacity comes from the first call's argument alone.
            if (Result == null) Result = new Dictionary<string, int>(empty);
            // With count zero or less the dictionary still exists but gains nothing, so the caller
            // gets an empty dictionary instead of null.
            if (count > 0)
            {
                // Pointer stride is 4 bytes in a 32-bit process and 8 in a 64-bit one, while the
                // int arrays always step by 4.
                int psize = Marshal.SizeOf(typeof(IntPtr));
                int isize = Marshal.SizeOf(typeof(int));
                for (int i = 0; i < count; i++)
                {
                    // Example in a 64-bit process with i = 2: the string pointer is read at byte
                    // offset 16, its length at offset 8 of key, and the value at offset 8 of
                    // value.
                    IntPtr p0 = MemoryHelper.ReadIntPtr(atom, psize * i);
                    string str0 = (p0 == IntPtr.Zero) ?
                        null : MemoryHelper.StrFromPtrAndBytes(p0, MemoryHelper.ReadInt32(key, isize * i));
                    int i0 = MemoryHelper.ReadInt32(value, isize * i);
                    // The indexer overwrites, so a repeated key keeps the last value seen rather
                    // than throwing.
                    Result[str0] = i0;
                }
            }
            // Returns true in every case, whatever was read.
            return true;
        }
    }
    /// <summary>
    /// Lazily allocates and pins an array for a native callee to write into; Unpin must follow,
    /// which the callers do in a finally block.
    /// </summary>
    internal sealed class ArrayPin<T>
    {
        /// <summary>
        /// Left null until GetPointer allocates it; a caller may also assign it beforehand, in
        /// which case that array is pinned as-is.
        /// </summary>
        public T[] Items;
        /// <summary>
        /// Default (unallocated) until the first GetPointer call; IsAllocated tells the two methods
        /// whether a pin is outstanding.
        /// </summary>
        public GCHandle PinHandle;
        /// <summary>
        /// iLim sizes the array only on the first call. Later calls skip allocation and return the
        /// address of the same pinned array, whatever iLim they pass.
        /// </summary>
        public IntPtr GetPointer(int iLim)
        {
            // Pinning stops the garbage collector from moving the array while native code writes
            // through the returned address.
            if (!PinHandle.IsAllocated)
            {
                // A preset Items is kept, so its length rather than iLim decides how much the
                // native side may write.
                if (Items == null)
                {
                    Items = new T[iLim];
                }
                PinHandle = MemoryHelper.NewPin(Items, GCHandleType.Pinned);
            }
            return MemoryHelper.Ptr(ref PinHandle);
        }
        /// <summary>
        /// When nothing was pinned, for example because the native side never asked for a buffer,
        /// this does nothing.
        /// </summary>
        public void Unpin()
        {
            if (PinHandle.IsAllocated)
            {
                MemoryHelper.Unpin(ref PinHandle);
            }
        }
    }
    /// <summary>
    /// Collects string-to-string entries: keys come from the atom and key arrays, values from the
    /// val1 pointers and val2 lengths.
    /// </summary>
    private sealed class StringMapBuilder
    {
        public Dictionary<string, string> Result;
        /// <summary>
        /// All four arrays share index i; pointer arrays step by the pointer size and length arrays
        /// by 4 bytes.
        /// </summary>
        public bool OnStringEntry(int empty, int count, IntPtr atom, IntPtr key, IntPtr val1, IntPtr val2)
        {
            if (Result == null) Result = new Dictionary<string, string>(empty);
            if (count > 0)
            {
                int psize = Marshal.SizeOf(typeof(IntPtr));
                int isize = Marshal.SizeOf(typeof(int));

                for (int i = 0; i < count; ++i)
                {
                    // starts of strings
                    IntPtr p0 = MemoryHelper.ReadIntPtr(atom, psize * i);
                    string str0 = (p0 == IntPtr.Zero) ?
                        null : MemoryHelper.StrFromPtrAndBytes(p0, MemoryHelper.ReadInt32(key, isize * i));
                    // p0 is reused for the value pointer once the key string has been built from
                    // it.
                    p0 = MemoryHelper.ReadIntPtr(val1, psize * i);
                    string str1 = (p0 == IntPtr.Zero) ?
                        null : MemoryHelper.StrFromPtrAndBytes(p0, MemoryHelper.ReadInt32(val2, isize * i));

                    // set items in map
                    Result[str0] = str1;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Appends count ints read from a native buffer to a list that this class never creates.
    /// </summary>
    internal sealed class IntListBuilder
    {
        /// <summary>
        /// Must be assigned before ReadInt32s runs; a null list would make Add throw
        /// NullReferenceException.
        /// </summary>
        public List<int> Items;
        public void ReadInt32s(IntPtr item, int count)
        {
            // A zero or negative count adds nothing.
            if (count <= 0) return;
            int isize = Marshal.SizeOf(typeof(int));
            for (int i = 0; i < count; ++i)
            {
                // Example: i = 3 reads the 4 bytes at offset 12.
                int i1 = MemoryHelper.ReadInt32(item, isize * i);
                Items.Add(i1);
            }
        }
    }
    /// <summary>
    /// Same decoding as Int32MapBuilder, except each value is an 8-byte double.
    /// </summary>
    private sealed class DoubleMapBuilder
    {
        public Dictionary<string, double> Result;
        public bool OnDoubleEntry(int empty, int count, IntPtr atom, IntPtr key, IntPtr value)
        {
            int i;
            if (Result == null) Result = new Dictionary<string, double>(empty);
            if (count > 0)
            {
                int psize = Marshal.SizeOf(typeof(IntPtr));
                int isize = Marshal.SizeOf(typeof(int));
                // Doubles step by 8 bytes, so i = 3 reads the value at byte offset 24 while its
                // length is read at offset 12 of key.
                int dsize = Marshal.SizeOf(typeof(double));
                for (i = 0; i < count; i++)
                {
                    // starts of string
                    IntPtr p0 = MemoryHelper.ReadIntPtr(atom, psize * i);
                    string str0 = (p0 == IntPtr.Zero) ?
                        null : MemoryHelper.StrFromPtrAndBytes(p0, MemoryHelper.ReadInt32(key, isize * i));
                    // Reads the raw 64-bit pattern and reinterprets it, so the double arrives bit
                    // for bit, including NaN payloads and negative zero.
                    double d0 = BitConverter.Int64BitsToDouble(MemoryHelper.ReadInt64(value, dsize * i));

                    // set items in map
                    Result[str0] = d0;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Fills a string array of a fixed total size in chunks, each callback writing count entries
    /// starting at start.
    /// </summary>
    internal sealed class StringListBuilder
    {
        public string[] Items;
        /// <summary>
        /// Example: size 5, a first call with start 0 and count 3 fills slots 0 to 2, then start 3
        /// and count 2 fills 3 and 4. start + count must stay within the size from the first call,
        /// or the array indexer throws IndexOutOfRangeException.
        /// </summary>
        public bool OnStringEntry(int size, int start, int count, IntPtr atom, IntPtr key)
        {
            // Only the first call's size is used; later calls write into the same array.
            if (Items == null) Items = new string[size];
            if (count > 0)
            {
                int psize = Marshal.SizeOf(typeof(IntPtr));
                int isize = Marshal.SizeOf(typeof(int));
                for (int i = 0; i < count; i++)
                {
                    IntPtr p0 = MemoryHelper.ReadIntPtr(atom, psize * i);
                    string str0 = (p0 == IntPtr.Zero) ?
                        null : MemoryHelper.StrFromPtrAndBytes(p0, MemoryHelper.ReadInt32(key, isize * i));
                    // A zero string pointer leaves the slot null, the same as a slot no callback
                    // ever wrote.
                    Items[start + i] = str0;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Signature of ArrayPin.GetPointer: the native side passes a requested length and receives a
    /// buffer address.
    /// </summary>
    internal delegate IntPtr IntPtrProvider(int iLim);
    /// <summary>
    /// Callback shape taking a native pointer and a count; the NewArrayFromStream and
    /// NewArrayFromLayers imports take it as their err argument.
    /// </summary>
    internal delegate void DataCallback(IntPtr str, int count);
    /// <summary>
    /// Signature of StringListBuilder.OnStringEntry, used by the EnumIndexedString imports.
    /// </summary>
    internal delegate bool IndexedStringCallback(int size, int start, int count, IntPtr atom, IntPtr key);
    /// <summary>
    /// Skips the code-access security stack walk on each call into these imports, which the runtime
    /// would otherwise perform at every native call.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        /// <summary>
        /// Attributes shared by every import below: ExactSpelling stops the runtime from probing
        /// for A or W suffixed names, CharSet.Unicode sends string parameters as UTF-16,
        /// SetLastError keeps the native error code for Marshal.GetLastWin32Error, and Cdecl has
        /// the caller clean the stack.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void FreeData(IntPtr h, IntPtr atom);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void FreeData64(IntPtr h, IntPtr atom);
        /// <summary>
        /// The New imports return a raw native pointer that the managed side must wrap itself.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_NewFromType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewFromType(IntPtr h, int type);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_NewFromType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewFromType64(IntPtr h, int type);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewFromString(IntPtr h, string str);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewFromString64(IntPtr h, string str);
        /// <summary>
        /// data is passed as a byte array with a separate size that the marshaler does not check
        /// against data.Length; err is a delegate valid only while the call runs.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_NewArrayFromStream", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewArrayFromStream(IntPtr h, byte[] data, int size, DataCallback err);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_NewArrayFromStream", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewArrayFromStream64(IntPtr h, byte[] data, int size, DataCallback err);
        /// <summary>
        /// The layers array is marshaled as a block of count pointers, and the BStr out parameter
        /// is converted to a managed string and freed by the marshaler.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewArrayFromLayers(IntPtr h, IntPtr[] layers, int count, DataCallback err,
            [MarshalAs(UnmanagedType.BStr)] out string str);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewArrayFromLayers64(IntPtr h, IntPtr[] layers, int count, DataCallback err,
            [MarshalAs(UnmanagedType.BStr)] out string str);
        /// <summary>
        /// Same entry point as the array overload, but takes the first pointer by reference so a
        /// caller can pass one element or the start of a block it already holds.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewArrayFromLayers(IntPtr h, ref IntPtr layers, int count, DataCallback err,
            [MarshalAs(UnmanagedType.BStr)] out string str);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewArrayFromLayers64(IntPtr h, ref IntPtr layers, int count, DataCallback err,
            [MarshalAs(UnmanagedType.BStr)] out string str);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Delete(IntPtr atom);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Delete64(IntPtr atom);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_UnwrappedAtom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetUnwrappedAtom(IntPtr atom);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_UnwrappedAtom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetUnwrappedAtom64(IntPtr atom);
        /// <summary>
        /// bDeep is passed as a plain int; the Compare method of the struct always sends 1.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_Compare", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Compare(IntPtr atom1, IntPtr atom2, int bDeep);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_Compare", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Compare64(IntPtr atom1, IntPtr atom2, int bDeep);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_InsertRange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void InsertRange(IntPtr dst, int pos, IntPtr src, int iFirst, int iLim);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_InsertRange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void InsertRange64(IntPtr dst, int pos, IntPtr src, int iFirst, int iLim);
        /// <summary>
        /// Returns an int from native code; the struct's own methods do not call this import.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_AllocRotateRange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AllocRotateRange(IntPtr atom, int pos, int iFirst, int iLim);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_AllocRotateRange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AllocRotateRange64(IntPtr atom, int pos, int iFirst, int iLim);
        /// <summary>
        /// The get imports take the same id and index pair as the matching set imports and return
        /// the value directly.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetPropInt32(IntPtr atom, int id, int index);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetPropInt3264(IntPtr atom, int id, int index);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropInt32(IntPtr atom, int id, int index, int value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropInt3264(IntPtr atom, int id, int index, int value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern long GetPropInt64(IntPtr atom, int id, int index);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern long GetPropInt6464(IntPtr atom, int id, int index);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropInt64(IntPtr atom, int id, int index, long value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropInt6464(IntPtr atom, int id, int index, long value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern double GetPropDouble(IntPtr atom, int id, int index);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern double GetPropDouble64(IntPtr atom, int id, int index);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropDouble(IntPtr atom, int id, int index, double value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropDouble64(IntPtr atom, int id, int index, double value);
        /// <summary>
        /// With a BStr return, the marshaler copies the native string into a managed string and
        /// then frees the BSTR, so callers receive an ordinary string.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetPropString(IntPtr atom, int id, int index);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetPropString64(IntPtr atom, int id, int index);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropString(IntPtr atom, int id, int index, string value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropString64(IntPtr atom, int id, int index, string value);
        /// <summary>
        /// Both outputs are written by native code; data is an unmanaged address the managed side
        /// does not own through this signature.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetPropData(IntPtr atom, int id, int index, out IntPtr data, out int size);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetPropData64(IntPtr atom, int id, int index, out IntPtr data, out int size);
        /// <summary>
        /// The byte array is marshaled for the duration of the call only, so native code may not
        /// keep the address afterwards.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropData(IntPtr atom, int id, int index, byte[] data, int size);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropData64(IntPtr atom, int id, int index, byte[] data, int size);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetPropIntPtr(IntPtr atom, int id, int index);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetPropIntPtr64(IntPtr atom, int id, int index);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropIntPtr(IntPtr atom, int id, int index, IntPtr value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPropIntPtr64(IntPtr atom, int id, int index, IntPtr value);
        /// <summary>
        /// Named accessors address a value by id and a UTF-16 string key rather than by numeric
        /// index.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetNamedIntPtr(IntPtr atom, int id, string key);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetNamedIntPtr64(IntPtr atom, int id, string key);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_set_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNamedIntPtr(IntPtr atom, int id, string key, IntPtr value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_set_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNamedIntPtr64(IntPtr atom, int id, string key, IntPtr value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetNamedInt32(IntPtr atom, int id, string key);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetNamedInt3264(IntPtr atom, int id, string key);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_set_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNamedInt32(IntPtr atom, int id, string key, int value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_set_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNamedInt3264(IntPtr atom, int id, string key, int value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern double GetNamedDouble(IntPtr atom, int id, string key);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern double GetNamedDouble64(IntPtr atom, int id, string key);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_set_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNamedDouble(IntPtr atom, int id, string key, double value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_set_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNamedDouble64(IntPtr atom, int id, string key, double value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_get_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetNamedString(IntPtr atom, int id, string key);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_get_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetNamedString64(IntPtr atom, int id, string key);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_set_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNamedString(IntPtr atom, int id, string key, string value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_set_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNamedString64(IntPtr atom, int id, string key, string value);
        /// <summary>
        /// Returns an index as an int; the item argument is a raw pointer.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetIndexOfItem", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetIndexOfItem(IntPtr atom, int id, int iFirst, int iItem, IntPtr item);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetIndexOfItem", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetIndexOfItem64(IntPtr atom, int id, int iFirst, int iItem, IntPtr item);
        /// <summary>
        /// A bool return with no MarshalAs is marshaled as a 4-byte Win32 BOOL, and the ref int
        /// carries a value both in and out.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetInt32(IntPtr atom, IntPtr item, int id, ref int value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetInt3264(IntPtr atom, IntPtr item, int id, ref int value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetDouble(IntPtr atom, IntPtr item, int id, ref double value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetDouble64(IntPtr atom, IntPtr item, int id, ref double value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetString(IntPtr atom, IntPtr item, int id);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetString64(IntPtr atom, IntPtr item, int id);
        /// <summary>
        /// Indexed item readers add an index to the item pointer and id, and write the result
        /// through the ref argument.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetIndexedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetIndexedItemInt32(IntPtr atom, IntPtr item, int id, int index, ref int value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetIndexedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetIndexedItemInt3264(IntPtr atom, IntPtr item, int id, int index, ref int value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetIndexedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetIndexedItemDouble(IntPtr atom, IntPtr item, int id, int index, ref double value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetIndexedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetIndexedItemDouble64(IntPtr atom, IntPtr item, int id, int index, ref double value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetIndexedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetIndexedItemString(IntPtr atom, IntPtr item, int id, int index);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetIndexedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetIndexedItemString64(IntPtr atom, IntPtr item, int id, int index);
        /// <summary>
        /// cb is the IntPtrProvider through which the native side requests a buffer of lim or
        /// another length; GetIndexedInt32Array passes ArrayPin.GetPointer here.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetArrFromIndexedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetArrFromIndexedInt32(IntPtr atom, IntPtr item, int id, int lim, IntPtrProvider cb);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetArrFromIndexedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetArrFromIndexedInt3264(IntPtr atom, IntPtr item, int id, int lim, IntPtrProvider cb);
        /// <summary>
        /// Takes a double where the int import takes lim; GetIndexedDoubleArray forwards its empty
        /// argument here.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetArrFromIndexedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetArrFromIndexedDouble(IntPtr atom, IntPtr item, int id, double empty, IntPtrProvider cb);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetArrFromIndexedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetArrFromIndexedDouble64(IntPtr atom, IntPtr item, int id, double empty, IntPtrProvider cb);
        /// <summary>
        /// cb receives chunks of string pointers and lengths; EnumIndexedStrings passes
        /// StringListBuilder.OnStringEntry.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_EnumIndexedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnumIndexedString(IntPtr atom, IntPtr item, int id, IndexedStringCallback cb);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_EnumIndexedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnumIndexedString64(IntPtr atom, IntPtr item, int id, IndexedStringCallback cb);
        /// <summary>
        /// Mapped item readers take a string key and write the found value through the ref
        /// argument.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetMappedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetMappedItemInt32(IntPtr atom, IntPtr item, int id, string key, ref int value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetMappedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetMappedItemInt3264(IntPtr atom, IntPtr item, int id, string key, ref int value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetMappedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetMappedItemDouble(IntPtr atom, IntPtr item, int id, string key, ref double value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetMappedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetMappedItemDouble64(IntPtr atom, IntPtr item, int id, string key, ref double value);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetMappedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetMappedItemString(IntPtr atom, IntPtr item, int id, string key);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetMappedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetMappedItemString64(IntPtr atom, IntPtr item, int id, string key);
        /// <summary>
        /// cb delivers arrays of keys and values; EnumMappedInt32 passes
        /// Int32MapBuilder.OnInt32Entry.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_EnumMappedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnumMappedInt32(IntPtr atom, IntPtr item, int id, int empty, MappedInt32Callback cb);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_EnumMappedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnumMappedInt3264(IntPtr atom, IntPtr item, int id, int empty, MappedInt32Callback cb);
        /// <summary>
        /// Uses the MappedInt32Callback type because values arrive as a pointer, so
        /// DoubleMapBuilder.OnDoubleEntry fits the same five-argument shape.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_EnumMappedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnumMappedDouble(IntPtr atom, IntPtr item, int id, double empty, MappedInt32Callback cb);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_EnumMappedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnumMappedDouble64(IntPtr atom, IntPtr item, int id, double empty, MappedInt32Callback cb);
        /// <summary>
        /// The six-argument callback carries separate pointer and length arrays for keys and for
        /// values.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_EnumMappedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnumMappedString(IntPtr atom, IntPtr item, int id, MappedStringCallback cb);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_EnumMappedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnumMappedString64(IntPtr atom, IntPtr item, int id, MappedStringCallback cb);
        /// <summary>
        /// The three trailing ref parameters are both read and written by the native side.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetArrayData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetArrayData(IntPtr atom, int id, int pos, int lines, int cols, ref IntPtr atom2, ref int rpos, ref int rcols);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetArrayData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetArrayData64(IntPtr atom, int id, int pos, int lines, int cols, ref IntPtr atom2, ref int rpos, ref int rcols);
        /// <summary>
        /// pri is a WorkerCallback delegate kept alive by the marshaler only for this call.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_FindArrayOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void FindArrayOpAtoms(IntPtr atom, int id, int count, WorkerCallback pri, IntPtr opBak, string srcFile);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_FindArrayOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void FindArrayOpAtoms64(IntPtr atom, int id, int count, WorkerCallback pri, IntPtr opBak, string srcFile);
        /// <summary>
        /// Static-style import keyed by the shared handle h rather than an atom; skip and size go
        /// in while data, rskip and rsize come back by reference.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_GetListData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetListData(IntPtr h, int id, WorkerCallback pri, IntPtr opBak, int skip, int size, ref IntPtr data, ref int rskip, ref int rsize);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_GetListData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetListData64(IntPtr h, int id, WorkerCallback pri, IntPtr opBak, int skip, int size, ref IntPtr data, ref int rskip, ref int rsize);
        /// <summary>
        /// Called with the shared handle, an id, the worker callback, opBak and a UTF-16 file name
        /// string.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NAtom_FindListOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern void FindListOpAtoms(IntPtr h, int id, WorkerCallback pri, IntPtr opBak, string srcFile);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NAtom_FindListOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern void FindListOpAtoms64(IntPtr h, int id, WorkerCallback pri, IntPtr opBak, string srcFile);
        /// <summary>
        /// Matches Int32MapBuilder.OnInt32Entry and DoubleMapBuilder.OnDoubleEntry: a capacity
        /// value, an entry count and three native arrays.
        /// </summary>
        internal delegate bool MappedInt32Callback(int empty, int count, IntPtr atom, IntPtr key, IntPtr value);
        /// <summary>
        /// Matches StringMapBuilder.OnStringEntry, adding a second pointer and length pair for the
        /// values.
        /// </summary>
        internal delegate bool MappedStringCallback(int empty, int count, IntPtr atom, IntPtr key, IntPtr val1, IntPtr val2);
    }
}
