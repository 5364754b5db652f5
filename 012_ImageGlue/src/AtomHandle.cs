/*
 * Wraps a pointer to a native ImageGlue atom and forwards every operation to one of two native
 * libraries, picked on each call by Product.Uses32Bit: the 32-bit DLL or the 64-bit DLL. Both
 * libraries export the same entry points. Most methods call Notebook.EnsureInit before they touch
 * native code. Bulk reads hand the native call a delegate bound to a small collector object. The
 * native code then calls back with batches of raw pointers and lengths, or asks for a pinned
 * buffer, and the collector turns these into managed arrays or dictionaries. The constructor
 * registers the pointer with Util.TraceAtom, and Delete frees the native atom and unregisters it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct AtomHandle : ITraceable, IAtomHandle
{
	/// <summary>
	/// The raw native atom pointer. It is the struct's only state, so copies of an AtomHandle share
	/// the same native object, and equality and hashing rest on this value alone.
	/// </summary>
	private IntPtr m_pAtom;

	/// <summary>
	/// Registers the pointer with Util.TraceAtom as soon as it is stored. Delete calls
	/// Util.UntraceAtom for the same pointer, so the two calls stay paired only if every handle
	/// that is created is later deleted through Delete.
	/// </summary>
	internal AtomHandle(IntPtr pAtom)
	{
		m_pAtom = pAtom;
		Util.TraceAtom(m_pAtom);
	}

	/// <summary>
	/// Static because it needs no atom. It passes the pointer from Util.GetNormalPtr, the same kind
	/// of first argument that the NAtom_NewFrom* imports take, along with the data pointer to
	/// release. Initialization runs first so that the normal pointer is ready.
	/// </summary>
	public static void FreeData(IntPtr dataP)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomFreeData2(Util.GetNormalPtr(), dataP);
			return;
		}
		Native.AtomFreeData(Util.GetNormalPtr(), dataP);
	}

	/// <summary>
	/// A zero pointer counts as the null handle. Delete does not reset the field, so a deleted
	/// handle still reports non-null here.
	/// </summary>
	[SpecialName]
	public bool IsNull()
	{
		return m_pAtom == IntPtr.Zero;
	}

	/// <summary>
	/// Conversion is left entirely to NativeStrings.FromAtom. Unlike the property setters, this
	/// method does not call Notebook.EnsureInit first.
	/// </summary>
	public string ReadString()
	{
		return NativeStrings.FromAtom(m_pAtom);
	}

	/// <summary>
	/// Gives other internal code the raw pointer, for example to pass into native calls made
	/// outside this struct.
	/// </summary>
	internal IntPtr GetHandle()
	{
		return m_pAtom;
	}

	/// <summary>
	/// Boxed AtomHandle values compare through operator ==, that is, by raw pointer identity. Any
	/// other type, and null, gives false.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is AtomHandle && this == (AtomHandle)obj;
	}

	/// <summary>
	/// Hashes the same pointer that == compares, so equal handles always give equal hash codes.
	/// </summary>
	public override int GetHashCode()
	{
		return m_pAtom.GetHashCode();
	}

	/// <summary>
	/// Compares the wrapper pointers only. Two distinct wrappers around the same underlying atom
	/// count as unequal here; use GetUnwrappedHandle or DiffersFrom for a deeper comparison.
	/// </summary>
	public static bool operator ==(AtomHandle a, AtomHandle b)
	{
		return a.m_pAtom == b.m_pAtom;
	}

	public static bool operator !=(AtomHandle a, AtomHandle b)
	{
		return !(a == b);
	}

	/// <summary>
	/// Returns true when both handles are null, or when both are non-null and their unwrapped
	/// native handles are equal. Returns false when exactly one is null. The null checks come first
	/// so GetUnwrappedHandle is never called on a zero pointer.
	/// </summary>
	public static bool AreDifferent(AtomHandle a, AtomHandle b)
	{
		if (!a.IsNull())
		{
			return !b.IsNull() && a.GetUnwrappedHandle() == b.GetUnwrappedHandle();
		}
		return b.IsNull();
	}

	/// <summary>
	/// Frees the native atom through the library that matches the process bitness. It skips
	/// Notebook.EnsureInit and does not zero m_pAtom, so this struct and any copies of it keep the
	/// stale pointer after the call.
	/// </summary>
	public void Delete()
	{
		if (Product.Uses32Bit)
		{
			Native.AtomDelete(m_pAtom);
		}
		else
		{
			Native.AtomDelete2(m_pAtom);
		}
		// Unregisters the pointer only after the native delete has returned. If the native call
		// throws, the pointer stays traced.
		Util.UntraceAtom(m_pAtom);
	}

	/// <summary>
	/// Uses the same routing as the other methods with the test inverted: the 64-bit library when
	/// Uses32Bit is false, and the 32-bit one otherwise. No initialization call is made first.
	/// </summary>
	public IntPtr GetUnwrappedHandle()
	{
		if (!Product.Uses32Bit)
		{
			return Native.GetUnwrappedAtom(m_pAtom);
		}
		return Native.GetUnwrappedAtom2(m_pAtom);
	}

	/// <summary>
	/// Calls NAtom_Compare with flags set to 1 and treats any non-zero result as "different". Only
	/// zero means the native side judged the two atoms equal.
	/// </summary>
	public bool DiffersFrom(AtomHandle b)
	{
		return (Product.Uses32Bit ? Native.AtomCompare2(m_pAtom, b.m_pAtom, 1) : Native.AtomCompare(m_pAtom, b.m_pAtom, 1)) != 0;
	}

	/// <summary>
	/// Copies srcCount elements, starting at srcPos in src, into this atom at pos. All three
	/// integers go to native code unchecked, and src is passed by its raw pointer.
	/// </summary>
	public void InsertRange(int pos, AtomHandle src, int srcPos, int srcCount)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomInsertRange(m_pAtom, pos, src.m_pAtom, srcPos, srcCount);
			return;
		}
		Native.AtomInsertRange2(m_pAtom, pos, src.m_pAtom, srcPos, srcCount);
	}

	/// <summary>
	/// Each setter follows the same shape: initialize, then call the import bound to the DLL that
	/// matches Uses32Bit. The "2" suffix on an import name does not show which DLL it uses. Check
	/// the DllImport attribute of each one.
	/// </summary>
	public void SetPropInt32(int prop, int index, int newval)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomSetPropInt322(m_pAtom, prop, index, newval);
			return;
		}
		Native.AtomSetPropInt32(m_pAtom, prop, index, newval);
	}

	public void SetPropInt64(int prop, int index, long newval)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomSetPropInt642(m_pAtom, prop, index, newval);
			return;
		}
		Native.AtomSetPropInt64(m_pAtom, prop, index, newval);
	}

	/// <summary>
	/// Here the unsuffixed AtomSetPropDouble is the 32-bit import and AtomSetPropDouble2 the 64-bit
	/// one, the reverse of the naming used for SetPropInt32 above.
	/// </summary>
	public void SetPropDouble(int prop, int index, double newval)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomSetPropDouble(m_pAtom, prop, index, newval);
			return;
		}
		Native.AtomSetPropDouble2(m_pAtom, prop, index, newval);
	}

	/// <summary>
	/// The string is marshalled as UTF-16 because the imports declare CharSet.Unicode.
	/// </summary>
	public void SetPropString(int prop, int index, string newval)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomSetPropString2(m_pAtom, prop, index, newval);
			return;
		}
		Native.AtomSetPropString(m_pAtom, prop, index, newval);
	}

	/// <summary>
	/// Both outputs come straight from native code. ptr is a raw native address and count is
	/// whatever the library reports. This method neither copies nor releases that memory.
	/// </summary>
	public void GetPropData(int prop, int index, out IntPtr ptr, out int count)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomGetPropData2(m_pAtom, prop, index, out ptr, out count);
			return;
		}
		Native.AtomGetPropData(m_pAtom, prop, index, out ptr, out count);
	}

	/// <summary>
	/// The byte array and count go to native code as separate arguments. The managed side never
	/// checks count against ptr.Length.
	/// </summary>
	public void SetPropData(int prop, int index, byte[] ptr, int count)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomSetPropData(m_pAtom, prop, index, ptr, count);
			return;
		}
		Native.AtomSetPropData2(m_pAtom, prop, index, ptr, count);
	}

	/// <summary>
	/// Stores another atom's raw pointer inside this one. newval is passed by value, so only its
	/// pointer is shared; nothing here transfers tracing or ownership.
	/// </summary>
	public void SetPropIntPtr(int prop, int index, AtomHandle newval)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomSetPropIntPtr(m_pAtom, prop, index, newval.m_pAtom);
			return;
		}
		Native.AtomSetPropIntPtr2(m_pAtom, prop, index, newval.m_pAtom);
	}

	/// <summary>
	/// The Named* setters address a value by string key instead of by numeric index. The name is
	/// marshalled as UTF-16.
	/// </summary>
	public void SetNamedIntPtr(int prop, string name, AtomHandle newval)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomSetNamedIntPtr2(m_pAtom, prop, name, newval.m_pAtom);
			return;
		}
		Native.AtomSetNamedIntPtr(m_pAtom, prop, name, newval.m_pAtom);
	}

	public void SetNamedInt32(int prop, string name, int newval)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomSetNamedInt322(m_pAtom, prop, name, newval);
			return;
		}
		Native.AtomSetNamedInt32(m_pAtom, prop, name, newval);
	}

	public void SetNamedDouble(int prop, string name, double newval)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomSetNamedDouble2(m_pAtom, prop, name, newval);
			return;
		}
		Native.AtomSetNamedDouble(m_pAtom, prop, name, newval);
	}

	public void SetNamedString(int prop, string name, string newval)
	{
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomSetNamedString(m_pAtom, prop, name, newval);
			return;
		}
		Native.AtomSetNamedString2(m_pAtom, prop, name, newval);
	}

	/// <summary>
	/// The native call requests storage through the ArraySizer callback. The collector allocates
	/// and pins an int[] of the requested size and returns its address, and the filled array comes
	/// back as collector.Items.
	/// </summary>
	public int[] GetIndexedInt32Array(ItemAtom item, int prop, int param)
	{
		ArrayCollector<int> collector = new ArrayCollector<int>();
		// Initialization runs after the collector exists but outside the try block. Nothing is
		// pinned yet, so an exception from EnsureInit leaves no handle to free.
		Notebook.EnsureInit();
		try
		{
			if (Product.Uses32Bit)
			{
				// The delegate is built inline and passed only as a call argument, so the
				// collector is reached only while this native call runs.
				Native.AtomGetArrFromIndexedInt32(m_pAtom, item.GetPointer(), prop, param, new ArraySizer(collector.Pin));
			}
			else
			{
				Native.AtomGetArrFromIndexedInt322(m_pAtom, item.GetPointer(), prop, param, new ArraySizer(collector.Pin));
			}
		}
		finally
		{
			// Unpinning in finally means the GCHandle is released even when the native call
			// throws. Without it the array would stay pinned and never be collected.
			collector.Unpin();
		}
		// If the native call never invoked the sizer, Items is still null and null is returned
		// instead of an empty array.
		return collector.Items;
	}

	/// <summary>
	/// Same pinned-buffer flow as GetIndexedInt32Array, but for double[] and with a double
	/// parameter. Here the import with the "2" suffix is the 32-bit one.
	/// </summary>
	public double[] GetIndexedDoubleArray(ItemAtom item, int prop, double param)
	{
		ArrayCollector<double> collector = new ArrayCollector<double>();
		Notebook.EnsureInit();
		try
		{
			if (Product.Uses32Bit)
			{
				Native.AtomGetArrFromIndexedDouble2(m_pAtom, item.GetPointer(), prop, param, new ArraySizer(collector.Pin));
			}
			else
			{
				Native.AtomGetArrFromIndexedDouble(m_pAtom, item.GetPointer(), prop, param, new ArraySizer(collector.Pin));
			}
		}
		finally
		{
			collector.Unpin();
		}
		return collector.Items;
	}

	/// <summary>
	/// The strings arrive in batches through StringArrayCollector.Collect. No try/finally is needed
	/// because nothing is pinned; every string is copied out during the callback.
	/// </summary>
	public string[] EnumIndexedStrings(ItemAtom item, int prop)
	{
		StringArrayCollector collector = new StringArrayCollector();
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomEnumIndexedString(m_pAtom, item.GetPointer(), prop, new StringEnumCallback(collector.Collect));
		}
		else
		{
			Native.AtomEnumIndexedString2(m_pAtom, item.GetPointer(), prop, new StringEnumCallback(collector.Collect));
		}
		// Stays null if the native side made no callback.
		return collector.Strings;
	}

	/// <summary>
	/// The native call delivers key/value batches to Int32MapCollector.Collect, which builds the
	/// dictionary. The result is null if no batch arrived.
	/// </summary>
	public Dictionary<string, int> GetMappedInt32Map(ItemAtom item, int prop, int param)
	{
		Int32MapCollector collector = new Int32MapCollector();
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			// AtomEnumMappedInt322 is bound to the 32-bit DLL despite its suffix.
			Native.AtomEnumMappedInt322(m_pAtom, item.GetPointer(), prop, param, new Native.MappedEntryCallback(collector.Collect));
		}
		else
		{
			Native.AtomEnumMappedInt32(m_pAtom, item.GetPointer(), prop, param, new Native.MappedEntryCallback(collector.Collect));
		}
		return collector.Int32Map;
	}

	/// <summary>
	/// Same as GetMappedInt32Map, but with a double parameter. The collector reinterprets each
	/// 8-byte value as a double.
	/// </summary>
	public Dictionary<string, double> GetMappedDoubleMap(ItemAtom item, int prop, double param)
	{
		DoubleMapCollector collector = new DoubleMapCollector();
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomEnumMappedDouble2(m_pAtom, item.GetPointer(), prop, param, new Native.MappedEntryCallback(collector.Collect));
		}
		else
		{
			Native.AtomEnumMappedDouble(m_pAtom, item.GetPointer(), prop, param, new Native.MappedEntryCallback(collector.Collect));
		}
		return collector.DoubleMap;
	}

	/// <summary>
	/// Takes no extra parameter. Both keys and values are native strings, and the callback receives
	/// one length array for each.
	/// </summary>
	public Dictionary<string, string> GetMappedStringMap(ItemAtom item, int prop)
	{
		StringMapCollector collector = new StringMapCollector();
		Notebook.EnsureInit();
		if (Product.Uses32Bit)
		{
			Native.AtomEnumMappedString(m_pAtom, item.GetPointer(), prop, new Native.MappedStringPairCallback(collector.Collect));
		}
		else
		{
			Native.AtomEnumMappedString2(m_pAtom, item.GetPointer(), prop, new Native.MappedStringPairCallback(collector.Collect));
		}
		return collector.StringMap;
	}

	/// <summary>
	/// Reads the atom-valued property NATOMPROP.XTABCKLNK_OBJ at index 0 through GetPropAtom and
	/// casts the result to TypedAtom.
	/// </summary>
	public TypedAtom GetTypedAtom()
	{
		return (TypedAtom)GetPropAtom(NATOMPROP.XTABCKLNK_OBJ, 0);
	}

	/// <summary>
	/// Turns native callback batches into a string-to-int dictionary. The first batch creates the
	/// dictionary with the capacity the native side passes, and later batches add to it.
	/// </summary>
	private sealed class Int32MapCollector
	{
		public Dictionary<string, int> Int32Map;

		/// <summary>
		/// keys is an array of string pointers, keyLengths an array of ints, and values an array of
		/// ints, each holding count entries. For example, with count = 2 on a 64-bit process, the
		/// key pointers sit at byte offsets 0 and 8 and the lengths and values at offsets 0 and 4.
		/// </summary>
		public bool Collect(int capacity, int count, IntPtr keys, IntPtr keyLengths, IntPtr values)
		{
			if (Int32Map == null)
			{
				Int32Map = new Dictionary<string, int>(capacity);
			}
			// A count of zero or less adds nothing, but the dictionary has still been created, so
			// an empty batch gives an empty map rather than null.
			if (count > 0)
			{
				// The pointer size is measured at run time, so the same stride math works for
				// 4-byte pointers in the 32-bit DLL and 8-byte pointers in the 64-bit DLL.
				int pointerSize = Marshal.SizeOf(typeof(IntPtr));
				int intSize = Marshal.SizeOf(typeof(int));
				for (int i = 0; i < count; i++)
				{
					IntPtr keyP = SystemUtil.GetValP(keys, pointerSize * i);
					// Each string is read from its pointer with an explicit length instead of
					// scanning for a terminator. A zero pointer gives a null key.
					string key = keyP == IntPtr.Zero ? null : SystemUtil.GetNativeString(keyP, SystemUtil.GetVal(keyLengths, intSize * i));
					int val = SystemUtil.GetVal(values, intSize * i);
					// The indexer is used instead of Add, so a key that repeats, within a batch or
					// across batches, keeps the last value delivered and does not throw.
					Int32Map[key] = val;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Like Int32MapCollector, but the values are native strings too, each with its own length
	/// array. Any zero pointer, whether key or value, becomes null.
	/// </summary>
	private sealed class StringMapCollector
	{
		public Dictionary<string, string> StringMap;

		public bool Collect(int capacity, int count, IntPtr keys, IntPtr keyLengths, IntPtr values, IntPtr valueLengths)
		{
			if (StringMap == null)
			{
				StringMap = new Dictionary<string, string>(capacity);
			}
			if (count > 0)
			{
				int pointerSize = Marshal.SizeOf(typeof(IntPtr));
				int intSize = Marshal.SizeOf(typeof(int));
				for (int i = 0; i < count; i++)
				{
					IntPtr valP = SystemUtil.GetValP(keys, pointerSize * i);
					string key = valP == IntPtr.Zero ? null : SystemUtil.GetNativeString(valP, SystemUtil.GetVal(keyLengths, intSize * i));
					valP = SystemUtil.GetValP(values, pointerSize * i);
					string val = valP == IntPtr.Zero ? null : SystemUtil.GetNativeString(valP, SystemUtil.GetVal(valueLengths, intSize * i));
					// Duplicate keys overwrite earlier entries, as in the other map collectors.
					StringMap[key] = val;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Fills a string array whose size is fixed by the total passed in the first callback. Each
	/// later batch writes its count strings starting at offset.
	/// </summary>
	internal sealed class StringArrayCollector
	{
		public string[] Strings;

		/// <summary>
		/// For example, with total = 5, a first call with offset 0 and count 3 fills slots 0 to 2,
		/// and a second call with offset 3 and count 2 fills slots 3 and 4. Slots that no batch
		/// covers stay null.
		/// </summary>
		public bool Collect(int total, int offset, int count, IntPtr strings, IntPtr lengths)
		{
			if (Strings == null)
			{
				// Only the first call's total is used. A different total in later calls is
				// ignored.
				Strings = new string[total];
			}
			if (count > 0)
			{
				int pointerSize = Marshal.SizeOf(typeof(IntPtr));
				int intSize = Marshal.SizeOf(typeof(int));
				for (int i = 0; i < count; i++)
				{
					IntPtr valP = SystemUtil.GetValP(strings, pointerSize * i);
					string value = valP == IntPtr.Zero ? null : SystemUtil.GetNativeString(valP, SystemUtil.GetVal(lengths, intSize * i));
					// No bounds check is made here, so the array indexer throws
					// IndexOutOfRangeException if offset + i reaches the first call's total.
					Strings[offset + i] = value;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Same batching scheme as Int32MapCollector, except that values is an array of 8-byte doubles.
	/// </summary>
	private sealed class DoubleMapCollector
	{
		public Dictionary<string, double> DoubleMap;

		public bool Collect(int capacity, int count, IntPtr keys, IntPtr keyLengths, IntPtr values)
		{
			if (DoubleMap == null)
			{
				DoubleMap = new Dictionary<string, double>(capacity);
			}
			if (count > 0)
			{
				int pointerSize = Marshal.SizeOf(typeof(IntPtr));
				int intSize = Marshal.SizeOf(typeof(int));
				// Values are stepped by the size of a double (8 bytes), while key lengths still
				// step by 4. With i = 2, the value is read at offset 16 and its key length at
				// offset 8.
				int doubleSize = Marshal.SizeOf(typeof(double));
				for (int i = 0; i < count; i++)
				{
					IntPtr keyP = SystemUtil.GetValP(keys, pointerSize * i);
					string key = keyP == IntPtr.Zero ? null : SystemUtil.GetNativeString(keyP, SystemUtil.GetVal(keyLengths, intSize * i));
					// The 64 bits are read as a long and reinterpreted bit for bit, with no
					// numeric conversion, so NaN payloads and negative zero survive unchanged.
					double val = BitConverter.Int64BitsToDouble(SystemUtil.GetVal64(values, doubleSize * i));
					DoubleMap[key] = val;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Supplies a pinned managed array to native code on request. Pin is handed out as the
	/// ArraySizer, and Unpin must run after the native call so the array can move and be collected
	/// again.
	/// </summary>
	internal sealed class ArrayCollector<T0>
	{
		public T0[] Items;

		/// <summary>
		/// Pinned while a native call is using Items. IsAllocated tells whether a pin is currently
		/// held.
		/// </summary>
		public GCHandle pinHandle;

		/// <summary>
		/// On the first request it allocates Items with newsize elements, if none exists yet, and
		/// pins it. Every later request returns the address from the existing pin and ignores
		/// newsize, so the array is sized only once. For example, a first request for 4 gives a
		/// pinned T0[4].
		/// </summary>
		public IntPtr Pin(int newsize)
		{
			if (!pinHandle.IsAllocated)
			{
				if (Items == null)
				{
					// Items is kept after Unpin, so a collector reused after unpinning pins its
					// old array again instead of resizing it.
					Items = new T0[newsize];
				}
				pinHandle = SystemUtil.AllocHandle(Items, GCHandleType.Pinned);
			}
			return SystemUtil.GetHandleAddr(ref pinHandle);
		}

		/// <summary>
		/// Safe to call whether or not Pin ever ran, because the handle is freed only if one was
		/// allocated. This is what lets the finally blocks call it unconditionally.
		/// </summary>
		public void Unpin()
		{
			if (pinHandle.IsAllocated)
			{
				SystemUtil.FreeHandle(ref pinHandle);
			}
		}
	}

	/// <summary>
	/// Appends ints read from a native buffer to Values. Values must be assigned before Append is
	/// called, since nothing here creates the list.
	/// </summary>
	private sealed class Int32ListCollector
	{
		public List<int> Values;

		internal void Append(IntPtr valP, int cnt)
		{
			// A zero or negative count returns at once without reading valP, so a zero pointer is
			// acceptable in that case.
			if (cnt <= 0)
			{
				return;
			}
			int intSize = Marshal.SizeOf(typeof(int));
			for (int i = 0; i < cnt; i++)
			{
				// Reads element i at byte offset 4 * i. For example, with cnt = 3, the reads are
				// at offsets 0, 4 and 8.
				int val = SystemUtil.GetVal(valP, intSize * i);
				Values.Add(val);
			}
		}
	}

	/// <summary>
	/// The callback shape the NAtom_NewArrayFromStream imports expect: a data pointer along with a
	/// size.
	/// </summary>
	internal delegate void AtomArrayCallback(IntPtr ptr, int newsize);

	/// <summary>
	/// Matches StringArrayCollector.Collect exactly, so that method can be passed as this delegate.
	/// </summary>
	internal delegate bool StringEnumCallback(int total, int offset, int count, IntPtr strings, IntPtr lengths);

	/// <summary>
	/// The native side calls it with a required element count and gets back the address it should
	/// use. ArrayCollector.Pin fits this shape.
	/// </summary>
	internal delegate IntPtr ArraySizer(int newsize);

	/// <summary>
	/// Holds paired P/Invoke declarations for every entry point, one bound to each DLL. All of them
	/// use the Cdecl calling convention, exact entry-point names, UTF-16 strings and SetLastError.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class Native
	{
		/// <summary>
		/// Both DLL names are compile-time constants, so which library gets loaded depends on the
		/// branch taken in each caller, not on a path chosen at run time.
		/// </summary>
		private const string Dll32 = "ImageGlue8-32.dll";

		private const string Dll64 = "ImageGlue8-64.dll";

		[DllImport(Dll32, EntryPoint = "NAtom_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomFreeData2(IntPtr normalPtr, IntPtr data);

		[DllImport(Dll64, EntryPoint = "NAtom_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomFreeData(IntPtr normalPtr, IntPtr data);

		[DllImport(Dll32, EntryPoint = "NAtom_NewFromType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr AtomNewFromType(IntPtr normalPtr, int prop);

		[DllImport(Dll64, EntryPoint = "NAtom_NewFromType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr AtomNewFromType2(IntPtr normalPtr, int prop);

		[DllImport(Dll32, EntryPoint = "NAtom_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr AtomNewFromString(IntPtr normalPtr, string value);

		[DllImport(Dll64, EntryPoint = "NAtom_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr AtomNewFromString2(IntPtr normalPtr, string value);

		[DllImport(Dll32, EntryPoint = "NAtom_NewArrayFromStream", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr AtomNewArrayFromStream(IntPtr normalPtr, byte[] value, int length, AtomArrayCallback sizer);

		[DllImport(Dll64, EntryPoint = "NAtom_NewArrayFromStream", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr AtomNewArrayFromStream2(IntPtr normalPtr, byte[] value, int length, AtomArrayCallback sizer);

		[DllImport(Dll32, EntryPoint = "NAtom_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomDelete(IntPtr atom);

		[DllImport(Dll64, EntryPoint = "NAtom_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomDelete2(IntPtr atom);

		[DllImport(Dll32, EntryPoint = "NAtom_get_UnwrappedAtom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr GetUnwrappedAtom2(IntPtr atom);

		[DllImport(Dll64, EntryPoint = "NAtom_get_UnwrappedAtom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr GetUnwrappedAtom(IntPtr atom);

		[DllImport(Dll32, EntryPoint = "NAtom_Compare", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int AtomCompare2(IntPtr atom, IntPtr other, int flags);

		[DllImport(Dll64, EntryPoint = "NAtom_Compare", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int AtomCompare(IntPtr atom, IntPtr other, int flags);

		[DllImport(Dll32, EntryPoint = "NAtom_InsertRange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomInsertRange(IntPtr atom, int index, IntPtr source, int sourceIndex, int sourceCount);

		[DllImport(Dll64, EntryPoint = "NAtom_InsertRange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomInsertRange2(IntPtr atom, int index, IntPtr source, int sourceIndex, int sourceCount);

		[DllImport(Dll32, EntryPoint = "NAtom_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int AtomGetPropInt32(IntPtr atom, int prop, int index);

		[DllImport(Dll64, EntryPoint = "NAtom_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int AtomGetPropInt322(IntPtr atom, int prop, int index);

		[DllImport(Dll32, EntryPoint = "NAtom_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropInt322(IntPtr atom, int prop, int index, int value);

		[DllImport(Dll64, EntryPoint = "NAtom_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropInt32(IntPtr atom, int prop, int index, int value);

		[DllImport(Dll32, EntryPoint = "NAtom_get_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern long AtomGetPropInt642(IntPtr atom, int prop, int index);

		[DllImport(Dll64, EntryPoint = "NAtom_get_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern long AtomGetPropInt64(IntPtr atom, int prop, int index);

		[DllImport(Dll32, EntryPoint = "NAtom_set_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropInt642(IntPtr atom, int prop, int index, long value);

		[DllImport(Dll64, EntryPoint = "NAtom_set_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropInt64(IntPtr atom, int prop, int index, long value);

		[DllImport(Dll32, EntryPoint = "NAtom_get_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double AtomGetPropDouble(IntPtr atom, int prop, int index);

		[DllImport(Dll64, EntryPoint = "NAtom_get_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double AtomGetPropDouble2(IntPtr atom, int prop, int index);

		[DllImport(Dll32, EntryPoint = "NAtom_set_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropDouble(IntPtr atom, int prop, int index, double value);

		[DllImport(Dll64, EntryPoint = "NAtom_set_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropDouble2(IntPtr atom, int prop, int index, double value);

		/// <summary>
		/// With a BStr return type, the marshaller converts the returned BSTR into a managed string
		/// and frees the native BSTR afterwards.
		/// </summary>
		[DllImport(Dll32, EntryPoint = "NAtom_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string AtomGetPropString2(IntPtr atom, int prop, int index);

		[DllImport(Dll64, EntryPoint = "NAtom_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string AtomGetPropString(IntPtr atom, int prop, int index);

		[DllImport(Dll32, EntryPoint = "NAtom_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropString2(IntPtr atom, int prop, int index, string value);

		[DllImport(Dll64, EntryPoint = "NAtom_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropString(IntPtr atom, int prop, int index, string value);

		/// <summary>
		/// Both outputs are written by native code. The pointer is returned raw and is not
		/// marshalled into a managed buffer.
		/// </summary>
		[DllImport(Dll32, EntryPoint = "NAtom_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomGetPropData2(IntPtr atom, int prop, int index, out IntPtr pointer, out int count);

		[DllImport(Dll64, EntryPoint = "NAtom_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomGetPropData(IntPtr atom, int prop, int index, out IntPtr pointer, out int count);

		[DllImport(Dll32, EntryPoint = "NAtom_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropData(IntPtr atom, int prop, int index, byte[] data, int count);

		[DllImport(Dll64, EntryPoint = "NAtom_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropData2(IntPtr atom, int prop, int index, byte[] data, int count);

		[DllImport(Dll32, EntryPoint = "NAtom_get_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr AtomGetPropIntPtr(IntPtr atom, int prop, int index);

		[DllImport(Dll64, EntryPoint = "NAtom_get_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr AtomGetPropIntPtr2(IntPtr atom, int prop, int index);

		[DllImport(Dll32, EntryPoint = "NAtom_set_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropIntPtr(IntPtr atom, int prop, int index, IntPtr value);

		[DllImport(Dll64, EntryPoint = "NAtom_set_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetPropIntPtr2(IntPtr atom, int prop, int index, IntPtr value);

		[DllImport(Dll32, EntryPoint = "NAtom_get_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr AtomGetNamedIntPtr2(IntPtr atom, int prop, string name);

		[DllImport(Dll64, EntryPoint = "NAtom_get_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr AtomGetNamedIntPtr(IntPtr atom, int prop, string name);

		[DllImport(Dll32, EntryPoint = "NAtom_set_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetNamedIntPtr2(IntPtr atom, int prop, string name, IntPtr value);

		[DllImport(Dll64, EntryPoint = "NAtom_set_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetNamedIntPtr(IntPtr atom, int prop, string name, IntPtr value);

		[DllImport(Dll32, EntryPoint = "NAtom_get_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int AtomGetNamedInt32(IntPtr atom, int prop, string name);

		[DllImport(Dll64, EntryPoint = "NAtom_get_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int AtomGetNamedInt322(IntPtr atom, int prop, string name);

		[DllImport(Dll32, EntryPoint = "NAtom_set_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetNamedInt322(IntPtr atom, int prop, string name, int value);

		[DllImport(Dll64, EntryPoint = "NAtom_set_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetNamedInt32(IntPtr atom, int prop, string name, int value);

		[DllImport(Dll32, EntryPoint = "NAtom_get_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double AtomGetNamedDouble2(IntPtr atom, int prop, string name);

		[DllImport(Dll64, EntryPoint = "NAtom_get_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double AtomGetNamedDouble(IntPtr atom, int prop, string name);

		[DllImport(Dll32, EntryPoint = "NAtom_set_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetNamedDouble2(IntPtr atom, int prop, string name, double value);

		[DllImport(Dll64, EntryPoint = "NAtom_set_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetNamedDouble(IntPtr atom, int prop, string name, double value);

		[DllImport(Dll32, EntryPoint = "NAtom_get_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string AtomGetNamedString2(IntPtr atom, int prop, string name);

		[DllImport(Dll64, EntryPoint = "NAtom_get_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string AtomGetNamedString(IntPtr atom, int prop, string name);

		[DllImport(Dll32, EntryPoint = "NAtom_set_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetNamedString(IntPtr atom, int prop, string name, string value);

		[DllImport(Dll64, EntryPoint = "NAtom_set_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomSetNamedString2(IntPtr atom, int prop, string name, string value);

		/// <summary>
		/// A bool return is marshalled by default as a 4-byte Win32 BOOL, so any non-zero native
		/// result reads as true. The ref argument is passed in and read back after the call.
		/// </summary>
		[DllImport(Dll32, EntryPoint = "NAtom_GetInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetInt32(IntPtr atom, IntPtr item, int prop, ref int value);

		[DllImport(Dll64, EntryPoint = "NAtom_GetInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetInt322(IntPtr atom, IntPtr item, int prop, ref int value);

		[DllImport(Dll32, EntryPoint = "NAtom_GetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetDouble(IntPtr atom, IntPtr item, int prop, ref double value);

		[DllImport(Dll64, EntryPoint = "NAtom_GetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetDouble2(IntPtr atom, IntPtr item, int prop, ref double value);

		[DllImport(Dll32, EntryPoint = "NAtom_GetString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string AtomGetString2(IntPtr atom, IntPtr item, int prop);

		[DllImport(Dll64, EntryPoint = "NAtom_GetString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string AtomGetString(IntPtr atom, IntPtr item, int prop);

		[DllImport(Dll32, EntryPoint = "NAtom_GetIndexedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetIndexedItemInt32(IntPtr atom, IntPtr item, int prop, int index, ref int value);

		[DllImport(Dll64, EntryPoint = "NAtom_GetIndexedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetIndexedItemInt322(IntPtr atom, IntPtr item, int prop, int index, ref int value);

		[DllImport(Dll32, EntryPoint = "NAtom_GetIndexedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetIndexedItemDouble(IntPtr atom, IntPtr item, int prop, int index, ref double value);

		[DllImport(Dll64, EntryPoint = "NAtom_GetIndexedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetIndexedItemDouble2(IntPtr atom, IntPtr item, int prop, int index, ref double value);

		[DllImport(Dll32, EntryPoint = "NAtom_GetIndexedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string AtomGetIndexedItemString(IntPtr atom, IntPtr item, int prop, int index);

		[DllImport(Dll64, EntryPoint = "NAtom_GetIndexedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string AtomGetIndexedItemString2(IntPtr atom, IntPtr item, int prop, int index);

		/// <summary>
		/// The ArraySizer is marshalled as a native function pointer. It stays valid only while
		/// this call is on the stack, which suits the synchronous use in GetIndexedInt32Array.
		/// </summary>
		[DllImport(Dll32, EntryPoint = "NAtom_GetArrFromIndexedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomGetArrFromIndexedInt32(IntPtr atom, IntPtr item, int prop, int param, ArraySizer sizer);

		[DllImport(Dll64, EntryPoint = "NAtom_GetArrFromIndexedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomGetArrFromIndexedInt322(IntPtr atom, IntPtr item, int prop, int param, ArraySizer sizer);

		[DllImport(Dll32, EntryPoint = "NAtom_GetArrFromIndexedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomGetArrFromIndexedDouble2(IntPtr atom, IntPtr item, int prop, double param, ArraySizer sizer);

		[DllImport(Dll64, EntryPoint = "NAtom_GetArrFromIndexedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomGetArrFromIndexedDouble(IntPtr atom, IntPtr item, int prop, double param, ArraySizer sizer);

		/// <summary>
		/// The callback's bool result goes back to native code as a 4-byte BOOL.
		/// StringArrayCollector always returns true.
		/// </summary>
		[DllImport(Dll32, EntryPoint = "NAtom_EnumIndexedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomEnumIndexedString(IntPtr atom, IntPtr item, int prop, StringEnumCallback callback);

		[DllImport(Dll64, EntryPoint = "NAtom_EnumIndexedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomEnumIndexedString2(IntPtr atom, IntPtr item, int prop, StringEnumCallback callback);

		/// <summary>
		/// Looks up a single mapped entry by string key. The bool result reports whether the native
		/// side produced a value in the ref argument.
		/// </summary>
		[DllImport(Dll32, EntryPoint = "NAtom_GetMappedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetMappedItemInt322(IntPtr atom, IntPtr item, int prop, string key, ref int value);

		[DllImport(Dll64, EntryPoint = "NAtom_GetMappedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetMappedItemInt32(IntPtr atom, IntPtr item, int prop, string key, ref int value);

		[DllImport(Dll32, EntryPoint = "NAtom_GetMappedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetMappedItemDouble(IntPtr atom, IntPtr item, int prop, string key, ref double value);

		[DllImport(Dll64, EntryPoint = "NAtom_GetMappedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool AtomGetMappedItemDouble2(IntPtr atom, IntPtr item, int prop, string key, ref double value);

		[DllImport(Dll32, EntryPoint = "NAtom_GetMappedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string AtomGetMappedItemString(IntPtr atom, IntPtr item, int prop, string key);

		[DllImport(Dll64, EntryPoint = "NAtom_GetMappedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string AtomGetMappedItemString2(IntPtr atom, IntPtr item, int prop, string key);

		/// <summary>
		/// The callback receives batches described by MappedEntryCallback. AtomEnumMappedInt322 is
		/// the 32-bit binding here.
		/// </summary>
		[DllImport(Dll32, EntryPoint = "NAtom_EnumMappedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomEnumMappedInt322(IntPtr atom, IntPtr item, int prop, int param, MappedEntryCallback callback);

		[DllImport(Dll64, EntryPoint = "NAtom_EnumMappedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomEnumMappedInt32(IntPtr atom, IntPtr item, int prop, int param, MappedEntryCallback callback);

		[DllImport(Dll32, EntryPoint = "NAtom_EnumMappedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomEnumMappedDouble2(IntPtr atom, IntPtr item, int prop, double param, MappedEntryCallback callback);

		[DllImport(Dll64, EntryPoint = "NAtom_EnumMappedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomEnumMappedDouble(IntPtr atom, IntPtr item, int prop, double param, MappedEntryCallback callback);

		[DllImport(Dll32, EntryPoint = "NAtom_EnumMappedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomEnumMappedString(IntPtr atom, IntPtr item, int prop, MappedStringPairCallback callback);

		[DllImport(Dll64, EntryPoint = "NAtom_EnumMappedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AtomEnumMappedString2(IntPtr atom, IntPtr item, int prop, MappedStringPairCallback callback);

		/// <summary>
		/// capacity is used only on the first call to size the dictionary. count gives how many
		/// entries the keys, keyLengths and values arrays hold in this batch.
		/// </summary>
		internal delegate bool MappedEntryCallback(int capacity, int count, IntPtr keys, IntPtr keyLengths, IntPtr values);

		/// <summary>
		/// Adds a valueLengths array, because string values, like keys, are read with explicit
		/// lengths.
		/// </summary>
		internal delegate bool MappedStringPairCallback(int capacity, int count, IntPtr keys, IntPtr keyLengths, IntPtr values, IntPtr valueLengths);
	}
}
