/*
 * Wraps a raw native atom pointer in a value type and forwards each operation to one of two
 * P/Invoke imports of the same exported function, one bound to Library32 and one to Library64.
 * Each wrapper reads Product.Uses32Bit at call time to pick the import. Most wrappers open an
 * ErrorTrap before the native call and pass a default CallOutcome to trap.akwn after it. Bulk
 * reads hand native code a newly created callback, which sends back pointers to keys, lengths and
 * values; the nested output classes copy these into managed arrays and dictionaries. The
 * constructor, Delete and the static wrappers route through AtomLifetime.uye, uyf and uyd
 * respectively.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NativeAtom : INativeResource, INativeHandle
{
	/// <summary>
	/// The raw native pointer. IntPtr.Zero, which is also the value in default(NativeAtom), is what
	/// IsNull and SameAtom treat as null. NativeAtom is a struct, so every copy carries the same
	/// nint. Deleting through one copy leaves every other copy holding that same value.
	/// </summary>
	private nint handle;

	/// <summary>
	/// Stores the handle first and then passes the stored field to AtomLifetime.uye, so that call
	/// sees exactly the value this instance keeps. A default(NativeAtom) never runs this
	/// constructor, so no uye call is made for it.
	/// </summary>
	internal NativeAtom(nint handle)
	{
		this.handle = handle;
		AtomLifetime.uye(this.handle);
	}

	/// <summary>
	/// Static, so there is no atom handle. AtomLifetime.uyd() is passed as the first native
	/// argument, followed by the data pointer unchanged.
	/// </summary>
	public static void FreeData(nint data)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		// Product.Uses32Bit is read on every call and never cached, so each call follows its value
		// at that moment. The "2" suffix on an import name does not mean the 64-bit side. Here the
		// plain name is the Library32 import, while in Delete the suffixed name is the Library32
		// one. Check each DllImport's library before swapping branches.
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_FreeData(AtomLifetime.uyd(), data);
		}
		else
		{
			NativeMethods.NAtom_FreeData2(AtomLifetime.uyd(), data);
		}
		// Reached only when the native call returns normally; there is no try or finally, so an
		// exception from the call skips trap.akwn.
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Checks only the stored pointer and makes no native call. An atom that has been deleted
	/// through Delete still reports false here, because Delete does not clear the field.
	/// </summary>
	public bool IsNull()
	{
		return handle == IntPtr.Zero;
	}

	/// <summary>
	/// Hands the raw handle to AtomStringReader.affg. There is no size branch and no ErrorTrap in
	/// this method.
	/// </summary>
	public string GetText()
	{
		return AtomStringReader.affg(handle);
	}

	/// <summary>
	/// Returns the stored field as is, unlike Unwrap, which asks native code for a pointer.
	/// </summary>
	internal nint GetHandle()
	{
		return handle;
	}

	/// <summary>
	/// True only when obj is a boxed NativeAtom with the same handle value. A null obj or any other
	/// type fails the is test, so the method returns false before any cast.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is NativeAtom && this == (NativeAtom)obj;
	}

	/// <summary>
	/// Hashes the same field that == compares, so atoms equal under == and Equals get equal hash
	/// codes and behave consistently as dictionary or set keys.
	/// </summary>
	public override int GetHashCode()
	{
		return handle.GetHashCode();
	}

	/// <summary>
	/// Compares wrapper pointers, not native content. Two different handles whose Unwrap results
	/// match are unequal here, yet SameAtom reports them as the same atom.
	/// </summary>
	public static bool operator ==(NativeAtom left, NativeAtom right)
	{
		return left.handle == right.handle;
	}

	/// <summary>
	/// Written as the exact negation of ==, so a != b is the inverse of a == b for every pair.
	/// </summary>
	public static bool operator !=(NativeAtom left, NativeAtom right)
	{
		return !(left.handle == right.handle);
	}

	/// <summary>
	/// Null handles are settled locally and only non-null pairs reach native code. Null with null
	/// gives true; null with non-null, in either order, gives false. Two non-null atoms are equal
	/// when their Unwrap results match, which costs two native calls.
	/// </summary>
	public static bool SameAtom(NativeAtom first, NativeAtom second)
	{
		if (!first.IsNull())
		{
			// If second is null, && short-circuits and neither Unwrap runs.
			return !second.IsNull() && first.Unwrap() == second.Unwrap();
		}
		return second.IsNull();
	}

	/// <summary>
	/// The native delete runs first, and AtomLifetime.uyf gets the handle only afterwards. The
	/// field is not reset, so this struct and its copies keep the old pointer value.
	/// </summary>
	public void Delete()
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_Delete2(handle);
		}
		else
		{
			NativeMethods.NAtom_Delete(handle);
		}
		AtomLifetime.uyf(handle);
	}

	/// <summary>
	/// The test is inverted compared with most wrappers: !Uses32Bit picks the suffixed import. That
	/// import is still the Library64 declaration, so the mapping matches the others. No ErrorTrap
	/// is opened here.
	/// </summary>
	public nint Unwrap()
	{
		if (!WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			return NativeMethods.NAtom_get_UnwrappedAtom2(handle);
		}
		return NativeMethods.NAtom_get_UnwrappedAtom(handle);
	}

	/// <summary>
	/// Passes both raw handles and a flags value of 1 to the native compare. Any non-zero result
	/// counts as equal, so a return of 1, -1 or 2 all give true, and only 0 gives false.
	/// </summary>
	public bool IsEqualTo(NativeAtom other)
	{
		int result = WebAlvetor.IG.Internal.Product.Uses32Bit
			? NativeMethods.NAtom_Compare(handle, other.handle, 1)
			: NativeMethods.NAtom_Compare2(handle, other.handle, 1);
		return result != 0;
	}

	/// <summary>
	/// Passes this handle, the target index, the source handle and the source range unchanged.
	/// Nothing is range-checked on this side, so index, sourceIndex and count reach the library
	/// exactly as given.
	/// </summary>
	public void InsertRange(int index, NativeAtom source, int sourceIndex, int count)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_InsertRange2(handle, index, source.handle, sourceIndex, count);
		}
		else
		{
			NativeMethods.NAtom_InsertRange(handle, index, source.handle, sourceIndex, count);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// kind and index go through untouched, as in every Set*Property wrapper here. The value
	/// crosses as a 32-bit int.
	/// </summary>
	public void SetInt32Property(int kind, int index, int value)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_set_PropInt322(handle, kind, index, value);
		}
		else
		{
			NativeMethods.NAtom_set_PropInt32(handle, kind, index, value);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Same shape as SetInt32Property, but the value crosses as a 64-bit long on both library
	/// sizes.
	/// </summary>
	public void SetInt64Property(int kind, int index, long value)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_set_PropInt642(handle, kind, index, value);
		}
		else
		{
			NativeMethods.NAtom_set_PropInt64(handle, kind, index, value);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// In this pair the plain-named import is the Library32 declaration and the suffixed one is
	/// Library64, the reverse of the int setters. The branch still matches its library.
	/// </summary>
	public void SetDoubleProperty(int kind, int index, double value)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_set_PropDouble(handle, kind, index, value);
		}
		else
		{
			NativeMethods.NAtom_set_PropDouble2(handle, kind, index, value);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Because the import has CharSet.Unicode, value is marshaled as a UTF-16 string for the
	/// duration of the call.
	/// </summary>
	public void SetStringProperty(int kind, int index, string value)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_set_PropString2(handle, kind, index, value);
		}
		else
		{
			NativeMethods.NAtom_set_PropString(handle, kind, index, value);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Both out values come from native code: buffer is a native address and byteCount is the size
	/// the library reports. Nothing here copies the bytes or releases the buffer.
	/// </summary>
	public void GetDataProperty(int kind, int index, out nint buffer, out int byteCount)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_get_PropData2(handle, kind, index, out buffer, out byteCount);
		}
		else
		{
			NativeMethods.NAtom_get_PropData(handle, kind, index, out buffer, out byteCount);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// dataLength is sent separately from the array, so the native side uses that count rather than
	/// data.Length.
	/// </summary>
	public void SetDataProperty(int kind, int index, byte[] data, int dataLength)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_set_PropData2(handle, kind, index, data, dataLength);
		}
		else
		{
			NativeMethods.NAtom_set_PropData(handle, kind, index, data, dataLength);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Only the raw handle of value crosses over. No AtomLifetime call is made for value here, so
	/// its managed wrapper keeps whatever lifetime it had.
	/// </summary>
	public void SetAtomProperty(int kind, int index, NativeAtom value)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_set_PropIntPtr(handle, kind, index, value.handle);
		}
		else
		{
			NativeMethods.NAtom_set_PropIntPtr2(handle, kind, index, value.handle);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Keyed form of SetAtomProperty: a name, marshaled as UTF-16, replaces the integer index. Only
	/// value's raw handle is passed.
	/// </summary>
	public void SetNamedAtom(int kind, string name, NativeAtom value)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_set_NamedIntPtr2(handle, kind, name, value.handle);
		}
		else
		{
			NativeMethods.NAtom_set_NamedIntPtr(handle, kind, name, value.handle);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Named int setter. In this pair the plain name is the Library32 import.
	/// </summary>
	public void SetNamedInt32(int kind, string name, int value)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_set_NamedInt32(handle, kind, name, value);
		}
		else
		{
			NativeMethods.NAtom_set_NamedInt322(handle, kind, name, value);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Named double setter; the value crosses as a 64-bit floating-point number.
	/// </summary>
	public void SetNamedDouble(int kind, string name, double value)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_set_NamedDouble(handle, kind, name, value);
		}
		else
		{
			NativeMethods.NAtom_set_NamedDouble2(handle, kind, name, value);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Both name and value cross as UTF-16 strings because of CharSet.Unicode.
	/// </summary>
	public void SetNamedString(int kind, string name, string value)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_set_NamedString2(handle, kind, name, value);
		}
		else
		{
			NativeMethods.NAtom_set_NamedString(handle, kind, name, value);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Native code gets output.Pin as its allocator. Pin creates Items with the length native code
	/// asks for, pins it, and returns its address, which native code then fills directly. If native
	/// code never calls Pin, Items stays null and null is returned.
	/// </summary>
	public int[] GetIndexedInt32Array(AtomSelector selector, int kind, int defaultValue)
	{
		PinnedArray<int> output = new PinnedArray<int>();
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_GetArrFromIndexedInt32(handle, selector.woz(), kind, defaultValue, new ArrayBufferCallback(output.Pin));
		}
		else
		{
			NativeMethods.NAtom_GetArrFromIndexedInt322(handle, selector.woz(), kind, defaultValue, new ArrayBufferCallback(output.Pin));
		}
		// Releases the pin once the native call has finished writing. If Pin never ran, Unpin does
		// nothing.
		output.Unpin();
		trap.akwn(default(ErrorTrap.CallOutcome));
		// After Unpin, Items is an ordinary managed array again, free to move, and is returned as
		// is.
		return output.Items;
	}

	/// <summary>
	/// Double counterpart of GetIndexedInt32Array. defaultValue crosses as a double, and the same
	/// pin, call, unpin order applies.
	/// </summary>
	public double[] GetIndexedDoubleArray(AtomSelector selector, int kind, double defaultValue)
	{
		PinnedArray<double> output = new PinnedArray<double>();
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_GetArrFromIndexedDouble(handle, selector.woz(), kind, defaultValue, new ArrayBufferCallback(output.Pin));
		}
		else
		{
			NativeMethods.NAtom_GetArrFromIndexedDouble2(handle, selector.woz(), kind, defaultValue, new ArrayBufferCallback(output.Pin));
		}
		output.Unpin();
		trap.akwn(default(ErrorTrap.CallOutcome));
		return output.Items;
	}

	/// <summary>
	/// No pinned buffer here. Native code pushes batches of string pointers and lengths through
	/// FillStrings, which copies them into Values. If no batch arrives, null is returned.
	/// </summary>
	public string[] GetIndexedStringArray(AtomSelector selector, int kind)
	{
		StringArrayOutput output = new StringArrayOutput();
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_EnumIndexedString(handle, selector.woz(), kind, new StringArrayCallback(output.FillStrings));
		}
		else
		{
			NativeMethods.NAtom_EnumIndexedString2(handle, selector.woz(), kind, new StringArrayCallback(output.FillStrings));
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
		return output.Values;
	}

	/// <summary>
	/// Native code delivers key/value pairs through FillInt32Dictionary, possibly over several
	/// calls. The dictionary is created on the first call with that call's capacity. If no call
	/// arrives, null is returned.
	/// </summary>
	public Dictionary<string, int> GetMappedInt32Dictionary(AtomSelector selector, int kind, int defaultValue)
	{
		Int32DictionaryOutput output = new Int32DictionaryOutput();
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_EnumMappedInt322(handle, selector.woz(), kind, defaultValue, new NativeMethods.ScalarDictionaryCallback(output.FillInt32Dictionary));
		}
		else
		{
			NativeMethods.NAtom_EnumMappedInt32(handle, selector.woz(), kind, defaultValue, new NativeMethods.ScalarDictionaryCallback(output.FillInt32Dictionary));
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
		return output.Entries;
	}

	/// <summary>
	/// Same flow as GetMappedInt32Dictionary, but the callback reads 8-byte doubles instead of
	/// 4-byte ints.
	/// </summary>
	public Dictionary<string, double> GetMappedDoubleDictionary(AtomSelector selector, int kind, double defaultValue)
	{
		DoubleDictionaryOutput output = new DoubleDictionaryOutput();
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_EnumMappedDouble(handle, selector.woz(), kind, defaultValue, new NativeMethods.ScalarDictionaryCallback(output.FillDoubleDictionary));
		}
		else
		{
			NativeMethods.NAtom_EnumMappedDouble2(handle, selector.woz(), kind, defaultValue, new NativeMethods.ScalarDictionaryCallback(output.FillDoubleDictionary));
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
		return output.Entries;
	}

	/// <summary>
	/// Uses the six-argument StringDictionaryCallback, because both keys and values arrive as
	/// pointer-plus-length strings.
	/// </summary>
	public Dictionary<string, string> GetMappedStringDictionary(AtomSelector selector, int kind)
	{
		StringDictionaryOutput output = new StringDictionaryOutput();
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_EnumMappedString2(handle, selector.woz(), kind, new NativeMethods.StringDictionaryCallback(output.FillStringDictionary));
		}
		else
		{
			NativeMethods.NAtom_EnumMappedString(handle, selector.woz(), kind, new NativeMethods.StringDictionaryCallback(output.FillStringDictionary));
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
		return output.Entries;
	}

	/// <summary>
	/// Passes AtomKind.Immutable and 0 to albj and casts the result to AtomValue.
	/// </summary>
	public AtomValue AsImmutable()
	{
		return (AtomValue)albj(AtomKind.Immutable, 0);
	}

	/// <summary>
	/// buffer, byteCount and stride are passed by ref, so their entry values reach native code, and
	/// whatever native code writes back replaces them in the caller's variables.
	/// </summary>
	public void GetArrayData(int flags, int index, int count, int limit, ref nint buffer, ref int byteCount, ref int stride)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_GetArrayData2(handle, flags, index, count, limit, ref buffer, ref byteCount, ref stride);
		}
		else
		{
			NativeMethods.NAtom_GetArrayData(handle, flags, index, count, limit, ref buffer, ref byteCount, ref stride);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// pattern crosses as UTF-16, operand as a raw pointer, and opKind as the enum's underlying
	/// integer.
	/// </summary>
	public void FindArrayOps(int index, int count, AtomOpKind opKind, nint operand, string pattern)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_FindArrayOpAtoms2(handle, index, count, opKind, operand, pattern);
		}
		else
		{
			NativeMethods.NAtom_FindArrayOpAtoms(handle, index, count, opKind, operand, pattern);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Static list form of GetArrayData. AtomLifetime.uyd() takes the place of an atom handle, and
	/// results come back through the same three ref arguments.
	/// </summary>
	public static void GetListData(int count, AtomOpKind opKind, nint operand, int flags, int limit, ref nint buffer, ref int byteCount, ref int stride)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_GetListData2(AtomLifetime.uyd(), count, opKind, operand, flags, limit, ref buffer, ref byteCount, ref stride);
		}
		else
		{
			NativeMethods.NAtom_GetListData(AtomLifetime.uyd(), count, opKind, operand, flags, limit, ref buffer, ref byteCount, ref stride);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Static list form of FindArrayOps, with AtomLifetime.uyd() as the first argument and pattern
	/// marshaled as UTF-16.
	/// </summary>
	public static void FindListOps(int count, AtomOpKind opKind, nint operand, string pattern)
	{
		ErrorTrap trap = ErrorTrap.Begin();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NAtom_FindListOpAtoms2(AtomLifetime.uyd(), count, opKind, operand, pattern);
		}
		else
		{
			NativeMethods.NAtom_FindListOpAtoms(AtomLifetime.uyd(), count, opKind, operand, pattern);
		}
		trap.akwn(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// Collects string-to-int pairs for a single GetMappedInt32Dictionary call; each call creates
	/// its own instance.
	/// </summary>
	private sealed class Int32DictionaryOutput
	{
		/// <summary>
		/// Null until the first callback; then created with that callback's capacity and reused by
		/// any later callbacks in the same call.
		/// </summary>
		public Dictionary<string, int> Entries;

		/// <summary>
		/// Returns true after copying count entries. Returns false when an IGException was thrown
		/// and ErrorTrap.TryCaptureError accepted it, so that exception does not unwind into the
		/// native caller. Exceptions of other types are not caught.
		/// </summary>
		public bool FillInt32Dictionary(int capacity, int count, nint keys, nint keyLengths, nint values)
		{
			try
			{
				if (Entries == null)
				{
					Entries = new Dictionary<string, int>(capacity);
				}
				if (count > 0)
				{
					// Pointer size follows the process: 4 bytes in a 32-bit process and 8 in a
					// 64-bit one. On 64-bit, entry i = 2 reads its key pointer at offset 16, while
					// its length and value, at 4 bytes each, sit at offset 8.
					int pointerSize = Marshal.SizeOf(typeof(nint));
					int intSize = Marshal.SizeOf(typeof(int));
					for (int i = 0; i < count; i++)
					{
						nint keyPointer = MediaWriter.jdr(keys, pointerSize * i);
						// A zero key pointer gives a null key without reading its length. The
						// native side must not send one, because the Dictionary indexer throws
						// ArgumentNullException for a null key, and this catch does not handle it.
						string key = keyPointer == IntPtr.Zero ? null : MediaWriter.jdd(keyPointer, MediaWriter.jdo(keyLengths, intSize * i));
						int value = MediaWriter.jdo(values, intSize * i);
						// Assigns through the indexer instead of calling Add, so a repeated key
						// overwrites the earlier value and the last one wins, with no exception.
						Entries[key] = value;
					}
				}
				return true;
			}
			catch (WebAlvetor.ImageGlue.Internal.IGException ex)
			{
				// When TryCaptureError declines, throw; rethrows the same exception with its
				// original stack.
				if (!ErrorTrap.TryCaptureError(ex))
				{
					throw;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Lets native code request a managed buffer of a length it chooses and write into it directly.
	/// The GCHandle keeps Items at a fixed address from Pin until Unpin.
	/// </summary>
	internal sealed class PinnedArray<T>
	{
		/// <summary>
		/// Null until Pin runs. If it is already set when Pin first runs, that array is pinned as
		/// it is and the requested length is ignored.
		/// </summary>
		public T[] Items;

		/// <summary>
		/// Not allocated until Pin. GCHandle is a struct, so it is passed by ref to MediaWriter.jee
		/// and jed to act on this field rather than a copy.
		/// </summary>
		public GCHandle Handle;

		/// <summary>
		/// While the handle is allocated, further calls skip allocation and return the address of
		/// the same array, so a later length has no effect. For example, Pin(4) creates a 4-element
		/// array, and a following Pin(10) returns that same 4-element array's address. If an
		/// IGException is captured, IntPtr.Zero is returned.
		/// </summary>
		public nint Pin(int length)
		{
			try
			{
				if (!Handle.IsAllocated)
				{
					if (Items == null)
					{
						Items = new T[length];
					}
					Handle = MediaWriter.jec(Items, GCHandleType.Pinned);
				}
				return MediaWriter.jee(ref Handle);
			}
			catch (WebAlvetor.ImageGlue.Internal.IGException ex)
			{
				if (!ErrorTrap.TryCaptureError(ex))
				{
					throw;
				}
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Checks IsAllocated first, so it does nothing when Pin never ran or the handle was
		/// already released, and callers can call it unconditionally.
		/// </summary>
		public void Unpin()
		{
			if (Handle.IsAllocated)
			{
				MediaWriter.jed(ref Handle);
			}
		}
	}

	/// <summary>
	/// Gathers strings that native code may deliver in several batches into one array sized by the
	/// first batch.
	/// </summary>
	internal sealed class StringArrayOutput
	{
		/// <summary>
		/// Sized once from the first callback's capacity; later batches write into it at their own
		/// start offsets.
		/// </summary>
		public string[] Values;

		/// <summary>
		/// Example: capacity 5 with batches (start 0, count 2) and (start 2, count 3) fills slots
		/// 0–1 and then 2–4. start + count must stay within the first capacity, or the write throws
		/// IndexOutOfRangeException, which this catch does not handle. Slots no batch reaches stay
		/// null.
		/// </summary>
		public bool FillStrings(int capacity, int start, int count, nint strings, nint lengths)
		{
			try
			{
				if (Values == null)
				{
					Values = new string[capacity];
				}
				if (count > 0)
				{
					// String pointers step by pointer size and lengths by 4 bytes. On 64-bit,
					// batch entry 3 reads its pointer at strings + 24 and its length at lengths +
					// 12.
					int pointerSize = Marshal.SizeOf(typeof(nint));
					int intSize = Marshal.SizeOf(typeof(int));
					for (int i = 0; i < count; i++)
					{
						nint textPointer = MediaWriter.jdr(strings, pointerSize * i);
						// A zero pointer stores null in that slot. Otherwise MediaWriter.jdd
						// receives the pointer together with the length read for this entry.
						string text = textPointer == IntPtr.Zero ? null : MediaWriter.jdd(textPointer, MediaWriter.jdo(lengths, intSize * i));
						Values[start + i] = text;
					}
				}
				return true;
			}
			catch (WebAlvetor.ImageGlue.Internal.IGException ex)
			{
				if (!ErrorTrap.TryCaptureError(ex))
				{
					throw;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Appends native ints to Values. The caller must assign Values beforehand, because this class
	/// never creates the list. Unlike the other outputs, its callback returns nothing to native
	/// code.
	/// </summary>
	internal sealed class Int32ListOutput
	{
		public List<int> Values;

		public void FillList(nint items, int count)
		{
			// A zero or negative count returns before Values or the items pointer is touched, so
			// an empty batch works even when Values is null.
			if (count <= 0)
			{
				return;
			}
			try
			{
				int intSize = Marshal.SizeOf(typeof(int));
				for (int i = 0; i < count; i++)
				{
					// Reads the i-th 4-byte int at items + 4*i; for example, i = 5 reads at offset
					// 20.
					int value = MediaWriter.jdo(items, intSize * i);
					Values.Add(value);
				}
			}
			catch (WebAlvetor.ImageGlue.Internal.IGException ex)
			{
				if (!ErrorTrap.TryCaptureError(ex))
				{
					throw;
				}
			}
		}
	}

	/// <summary>
	/// Collects string-to-string pairs where both sides arrive as pointer-plus-length entries in
	/// parallel arrays.
	/// </summary>
	private sealed class StringDictionaryOutput
	{
		public Dictionary<string, string> Entries;

		/// <summary>
		/// Same contract as FillInt32Dictionary: true after copying, false after a captured
		/// IGException. The key rule also applies: a null key pointer leads to
		/// ArgumentNullException from the indexer.
		/// </summary>
		public bool FillStringDictionary(int capacity, int count, nint keys, nint keyLengths, nint values, nint valueLengths)
		{
			try
			{
				if (Entries == null)
				{
					Entries = new Dictionary<string, string>(capacity);
				}
				if (count > 0)
				{
					int pointerSize = Marshal.SizeOf(typeof(nint));
					int intSize = Marshal.SizeOf(typeof(int));
					for (int i = 0; i < count; i++)
					{
						// One local is reused for the key pointer and then the value pointer. The
						// key has already been copied into a string before the local is
						// overwritten.
						nint textPointer = MediaWriter.jdr(keys, pointerSize * i);
						string key = textPointer == IntPtr.Zero ? null : MediaWriter.jdd(textPointer, MediaWriter.jdo(keyLengths, intSize * i));
						textPointer = MediaWriter.jdr(values, pointerSize * i);
						// A null value is allowed and is stored as null under its key. Only a null
						// key is rejected, by the Dictionary.
						string value = textPointer == IntPtr.Zero ? null : MediaWriter.jdd(textPointer, MediaWriter.jdo(valueLengths, intSize * i));
						Entries[key] = value;
					}
				}
				return true;
			}
			catch (WebAlvetor.ImageGlue.Internal.IGException ex)
			{
				if (!ErrorTrap.TryCaptureError(ex))
				{
					throw;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Collects string-to-double pairs delivered through the shared ScalarDictionaryCallback
	/// signature.
	/// </summary>
	private sealed class DoubleDictionaryOutput
	{
		public Dictionary<string, double> Entries;

		public bool FillDoubleDictionary(int capacity, int count, nint keys, nint keyLengths, nint values)
		{
			try
			{
				if (Entries == null)
				{
					Entries = new Dictionary<string, double>(capacity);
				}
				if (count > 0)
				{
					int pointerSize = Marshal.SizeOf(typeof(nint));
					int intSize = Marshal.SizeOf(typeof(int));
					// Values are 8-byte doubles, so value i sits at values + 8*i in both 32-bit
					// and 64-bit processes. Keys step by pointer size and lengths by 4 bytes.
					int doubleSize = Marshal.SizeOf(typeof(double));
					for (int i = 0; i < count; i++)
					{
						nint keyPointer = MediaWriter.jdr(keys, pointerSize * i);
						string key = keyPointer == IntPtr.Zero ? null : MediaWriter.jdd(keyPointer, MediaWriter.jdo(keyLengths, intSize * i));
						// The 64-bit pattern read by MediaWriter.jdp is reinterpreted bit for bit
						// into a double by Int64BitsToDouble, not converted numerically.
						double value = BitConverter.Int64BitsToDouble(MediaWriter.jdp(values, doubleSize * i));
						Entries[key] = value;
					}
				}
				return true;
			}
			catch (WebAlvetor.ImageGlue.Internal.IGException ex)
			{
				if (!ErrorTrap.TryCaptureError(ex))
				{
					throw;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Holds the P/Invoke declarations. Each exported function is declared twice, once per library.
	/// The C# names differ, but the EntryPoint strings are identical.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		/// <summary>
		/// P/Invoke loads a library on the first call to one of its imports. Only the library
		/// picked by Uses32Bit at call time needs to be loadable for that call.
		/// </summary>
		private const string Library32 = "libImageGlue9-32.so";

		private const string Library64 = "libImageGlue9-64.so";

		/// <summary>
		/// ExactSpelling makes the EntryPoint resolve by this exact name. Cdecl matches the native
		/// calling convention, and CharSet.Unicode marshals string parameters as UTF-16. These
		/// settings repeat on every import below.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_FreeData(nint context, nint data);

		[DllImport(Library64, EntryPoint = "NAtom_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_FreeData2(nint context, nint data);

		/// <summary>
		/// Returns a native handle as nint; the first argument has the same context position that
		/// the static wrappers fill with AtomLifetime.uyd().
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_NewFromType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_NewFromType(nint context, int kind);

		[DllImport(Library64, EntryPoint = "NAtom_NewFromType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_NewFromType2(nint context, int kind);

		/// <summary>
		/// In this pair the suffixed name is the Library32 import, and value crosses as UTF-16.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_NewFromString2(nint context, string value);

		[DllImport(Library64, EntryPoint = "NAtom_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_NewFromString(nint context, string value);

		/// <summary>
		/// The byte array is passed with an explicit length, plus an AtomVisitCallback that native
		/// code can invoke with an atom and an index while the call runs.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_NewArrayFromStream", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_NewArrayFromStream2(nint context, byte[] value, int length, AtomVisitCallback callback);

		[DllImport(Library64, EntryPoint = "NAtom_NewArrayFromStream", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_NewArrayFromStream(nint context, byte[] value, int length, AtomVisitCallback callback);

		/// <summary>
		/// Each layer entry point has two overloads. This one marshals a managed nint[] with its
		/// elements. The ref nint form below passes the address of a single nint variable. error
		/// comes back through an out parameter as a UTF-16 string.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_NewArrayFromLayers(nint context, nint[] layers, int count, AtomVisitCallback callback, [MarshalAs(UnmanagedType.LPWStr)] out string error);

		[DllImport(Library64, EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_NewArrayFromLayers2(nint context, nint[] layers, int count, AtomVisitCallback callback, [MarshalAs(UnmanagedType.LPWStr)] out string error);

		/// <summary>
		/// The ref overload of the same export. Overload resolution in C# picks it when the caller
		/// passes ref nint instead of an array.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_NewArrayFromLayers(nint context, ref nint layers, int count, AtomVisitCallback callback, [MarshalAs(UnmanagedType.LPWStr)] out string error);

		[DllImport(Library64, EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_NewArrayFromLayers2(nint context, ref nint layers, int count, AtomVisitCallback callback, [MarshalAs(UnmanagedType.LPWStr)] out string error);

		/// <summary>
		/// The suffixed name is the Library32 delete, the one Delete calls when Uses32Bit is true.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_Delete2(nint atom);

		[DllImport(Library64, EntryPoint = "NAtom_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_Delete(nint atom);

		[DllImport(Library32, EntryPoint = "NAtom_get_UnwrappedAtom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_get_UnwrappedAtom(nint atom);

		[DllImport(Library64, EntryPoint = "NAtom_get_UnwrappedAtom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_get_UnwrappedAtom2(nint atom);

		/// <summary>
		/// The int result is what IsEqualTo reduces to a bool by testing for non-zero.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_Compare", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NAtom_Compare(nint atom, nint other, int flags);

		[DllImport(Library64, EntryPoint = "NAtom_Compare", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NAtom_Compare2(nint atom, nint other, int flags);

		[DllImport(Library32, EntryPoint = "NAtom_InsertRange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_InsertRange2(nint atom, int index, nint source, int sourceIndex, int count);

		[DllImport(Library64, EntryPoint = "NAtom_InsertRange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_InsertRange(nint atom, int index, nint source, int sourceIndex, int count);

		/// <summary>
		/// Returns an int and takes a flags argument, an index and a count alongside the atom
		/// handle.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_AllocRotateRange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NAtom_AllocRotateRange(nint atom, int flags, int index, int count);

		[DllImport(Library64, EntryPoint = "NAtom_AllocRotateRange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NAtom_AllocRotateRange2(nint atom, int flags, int index, int count);

		/// <summary>
		/// Getter matching SetInt32Property's kind and index arguments, returning the int directly.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NAtom_get_PropInt32(nint atom, int kind, int index);

		[DllImport(Library64, EntryPoint = "NAtom_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NAtom_get_PropInt322(nint atom, int kind, int index);

		[DllImport(Library32, EntryPoint = "NAtom_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropInt322(nint atom, int kind, int index, int value);

		[DllImport(Library64, EntryPoint = "NAtom_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropInt32(nint atom, int kind, int index, int value);

		[DllImport(Library32, EntryPoint = "NAtom_get_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern long NAtom_get_PropInt642(nint atom, int kind, int index);

		[DllImport(Library64, EntryPoint = "NAtom_get_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern long NAtom_get_PropInt64(nint atom, int kind, int index);

		[DllImport(Library32, EntryPoint = "NAtom_set_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropInt642(nint atom, int kind, int index, long value);

		[DllImport(Library64, EntryPoint = "NAtom_set_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropInt64(nint atom, int kind, int index, long value);

		[DllImport(Library32, EntryPoint = "NAtom_get_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NAtom_get_PropDouble2(nint atom, int kind, int index);

		[DllImport(Library64, EntryPoint = "NAtom_get_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NAtom_get_PropDouble(nint atom, int kind, int index);

		[DllImport(Library32, EntryPoint = "NAtom_set_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropDouble(nint atom, int kind, int index, double value);

		[DllImport(Library64, EntryPoint = "NAtom_set_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropDouble2(nint atom, int kind, int index, double value);

		/// <summary>
		/// Unlike the named and selector string getters further down, there is no MarshalAs on this
		/// string return, so the default string return marshaling applies.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern string NAtom_get_PropString2(nint atom, int kind, int index);

		[DllImport(Library64, EntryPoint = "NAtom_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern string NAtom_get_PropString(nint atom, int kind, int index);

		[DllImport(Library32, EntryPoint = "NAtom_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropString2(nint atom, int kind, int index, string value);

		[DllImport(Library64, EntryPoint = "NAtom_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropString(nint atom, int kind, int index, string value);

		/// <summary>
		/// Both out parameters are filled by native code; this is the import GetDataProperty uses
		/// on the 32-bit path.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_get_PropData2(nint atom, int kind, int index, out nint buffer, out int byteCount);

		[DllImport(Library64, EntryPoint = "NAtom_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_get_PropData(nint atom, int kind, int index, out nint buffer, out int byteCount);

		[DllImport(Library32, EntryPoint = "NAtom_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropData2(nint atom, int kind, int index, byte[] data, int dataLength);

		[DllImport(Library64, EntryPoint = "NAtom_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropData(nint atom, int kind, int index, byte[] data, int dataLength);

		/// <summary>
		/// Returns a raw nint for a kind and index, the getter counterpart of the pointer setter
		/// used by SetAtomProperty.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_get_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_get_PropIntPtr(nint atom, int kind, int index);

		[DllImport(Library64, EntryPoint = "NAtom_get_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_get_PropIntPtr2(nint atom, int kind, int index);

		[DllImport(Library32, EntryPoint = "NAtom_set_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropIntPtr(nint atom, int kind, int index, nint value);

		[DllImport(Library64, EntryPoint = "NAtom_set_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_PropIntPtr2(nint atom, int kind, int index, nint value);

		[DllImport(Library32, EntryPoint = "NAtom_get_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_get_NamedIntPtr(nint atom, int kind, string name);

		[DllImport(Library64, EntryPoint = "NAtom_get_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint NAtom_get_NamedIntPtr2(nint atom, int kind, string name);

		[DllImport(Library32, EntryPoint = "NAtom_set_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_NamedIntPtr2(nint atom, int kind, string name, nint value);

		[DllImport(Library64, EntryPoint = "NAtom_set_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_NamedIntPtr(nint atom, int kind, string name, nint value);

		[DllImport(Library32, EntryPoint = "NAtom_get_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NAtom_get_NamedInt32(nint atom, int kind, string name);

		[DllImport(Library64, EntryPoint = "NAtom_get_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NAtom_get_NamedInt322(nint atom, int kind, string name);

		[DllImport(Library32, EntryPoint = "NAtom_set_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_NamedInt32(nint atom, int kind, string name, int value);

		[DllImport(Library64, EntryPoint = "NAtom_set_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_NamedInt322(nint atom, int kind, string name, int value);

		[DllImport(Library32, EntryPoint = "NAtom_get_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NAtom_get_NamedDouble2(nint atom, int kind, string name);

		[DllImport(Library64, EntryPoint = "NAtom_get_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NAtom_get_NamedDouble(nint atom, int kind, string name);

		[DllImport(Library32, EntryPoint = "NAtom_set_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_NamedDouble(nint atom, int kind, string name, double value);

		[DllImport(Library64, EntryPoint = "NAtom_set_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_NamedDouble2(nint atom, int kind, string name, double value);

		/// <summary>
		/// [return: MarshalAs(UnmanagedType.LPWStr)] reads the returned pointer as a
		/// null-terminated UTF-16 string.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_get_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern string NAtom_get_NamedString(nint atom, int kind, string name);

		[DllImport(Library64, EntryPoint = "NAtom_get_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern string NAtom_get_NamedString2(nint atom, int kind, string name);

		[DllImport(Library32, EntryPoint = "NAtom_set_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_NamedString2(nint atom, int kind, string name, string value);

		[DllImport(Library64, EntryPoint = "NAtom_set_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_set_NamedString(nint atom, int kind, string name, string value);

		/// <summary>
		/// Takes a flags argument, an index, a count and a raw value pointer, and returns an int.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_GetIndexOfItem", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NAtom_GetIndexOfItem(nint atom, int flags, int index, int count, nint value);

		[DllImport(Library64, EntryPoint = "NAtom_GetIndexOfItem", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NAtom_GetIndexOfItem2(nint atom, int flags, int index, int count, nint value);

		/// <summary>
		/// The bool return uses default P/Invoke bool marshaling, a 4-byte value. value is passed
		/// by ref, so the caller's entry value reaches native code and may be overwritten.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_GetInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetInt32(nint atom, nint selector, int kind, ref int value);

		[DllImport(Library64, EntryPoint = "NAtom_GetInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetInt322(nint atom, nint selector, int kind, ref int value);

		[DllImport(Library32, EntryPoint = "NAtom_GetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetDouble(nint atom, nint selector, int kind, ref double value);

		[DllImport(Library64, EntryPoint = "NAtom_GetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetDouble2(nint atom, nint selector, int kind, ref double value);

		[DllImport(Library32, EntryPoint = "NAtom_GetString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern string NAtom_GetString(nint atom, nint selector, int kind);

		[DllImport(Library64, EntryPoint = "NAtom_GetString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern string NAtom_GetString2(nint atom, nint selector, int kind);

		/// <summary>
		/// Indexed form of the selector getters. The index is an extra int, and value is again
		/// passed by ref.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_GetIndexedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetIndexedItemInt32(nint atom, nint selector, int kind, int index, ref int value);

		[DllImport(Library64, EntryPoint = "NAtom_GetIndexedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetIndexedItemInt322(nint atom, nint selector, int kind, int index, ref int value);

		[DllImport(Library32, EntryPoint = "NAtom_GetIndexedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetIndexedItemDouble(nint atom, nint selector, int kind, int index, ref double value);

		[DllImport(Library64, EntryPoint = "NAtom_GetIndexedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetIndexedItemDouble2(nint atom, nint selector, int kind, int index, ref double value);

		[DllImport(Library32, EntryPoint = "NAtom_GetIndexedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern string NAtom_GetIndexedItemString(nint atom, nint selector, int kind, int index);

		[DllImport(Library64, EntryPoint = "NAtom_GetIndexedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern string NAtom_GetIndexedItemString2(nint atom, nint selector, int kind, int index);

		/// <summary>
		/// allocator receives the delegate bound to PinnedArray.Pin. The delegate is created per
		/// call and referenced only by this argument, so native code may use it only during the
		/// call.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_GetArrFromIndexedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_GetArrFromIndexedInt32(nint atom, nint selector, int kind, int defaultValue, ArrayBufferCallback allocator);

		[DllImport(Library64, EntryPoint = "NAtom_GetArrFromIndexedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_GetArrFromIndexedInt322(nint atom, nint selector, int kind, int defaultValue, ArrayBufferCallback allocator);

		[DllImport(Library32, EntryPoint = "NAtom_GetArrFromIndexedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_GetArrFromIndexedDouble(nint atom, nint selector, int kind, double defaultValue, ArrayBufferCallback allocator);

		[DllImport(Library64, EntryPoint = "NAtom_GetArrFromIndexedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_GetArrFromIndexedDouble2(nint atom, nint selector, int kind, double defaultValue, ArrayBufferCallback allocator);

		/// <summary>
		/// callback receives the delegate bound to StringArrayOutput.FillStrings, created per call
		/// like the allocator above.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_EnumIndexedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_EnumIndexedString(nint atom, nint selector, int kind, StringArrayCallback callback);

		[DllImport(Library64, EntryPoint = "NAtom_EnumIndexedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_EnumIndexedString2(nint atom, nint selector, int kind, StringArrayCallback callback);

		/// <summary>
		/// In this pair the suffixed name is the Library32 import; key crosses as UTF-16 and value
		/// by ref.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_GetMappedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetMappedItemInt322(nint atom, nint selector, int kind, string key, ref int value);

		[DllImport(Library64, EntryPoint = "NAtom_GetMappedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetMappedItemInt32(nint atom, nint selector, int kind, string key, ref int value);

		[DllImport(Library32, EntryPoint = "NAtom_GetMappedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetMappedItemDouble(nint atom, nint selector, int kind, string key, ref double value);

		[DllImport(Library64, EntryPoint = "NAtom_GetMappedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NAtom_GetMappedItemDouble2(nint atom, nint selector, int kind, string key, ref double value);

		[DllImport(Library32, EntryPoint = "NAtom_GetMappedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern string NAtom_GetMappedItemString(nint atom, nint selector, int kind, string key);

		[DllImport(Library64, EntryPoint = "NAtom_GetMappedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern string NAtom_GetMappedItemString2(nint atom, nint selector, int kind, string key);

		/// <summary>
		/// Receives the ScalarDictionaryCallback bound to FillInt32Dictionary, with defaultValue
		/// passed as an int.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_EnumMappedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_EnumMappedInt322(nint atom, nint selector, int kind, int defaultValue, ScalarDictionaryCallback callback);

		[DllImport(Library64, EntryPoint = "NAtom_EnumMappedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_EnumMappedInt32(nint atom, nint selector, int kind, int defaultValue, ScalarDictionaryCallback callback);

		/// <summary>
		/// Same callback type as the int form, bound to FillDoubleDictionary, with defaultValue
		/// passed as a double.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_EnumMappedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_EnumMappedDouble(nint atom, nint selector, int kind, double defaultValue, ScalarDictionaryCallback callback);

		[DllImport(Library64, EntryPoint = "NAtom_EnumMappedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_EnumMappedDouble2(nint atom, nint selector, int kind, double defaultValue, ScalarDictionaryCallback callback);

		[DllImport(Library32, EntryPoint = "NAtom_EnumMappedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_EnumMappedString2(nint atom, nint selector, int kind, StringDictionaryCallback callback);

		[DllImport(Library64, EntryPoint = "NAtom_EnumMappedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_EnumMappedString(nint atom, nint selector, int kind, StringDictionaryCallback callback);

		/// <summary>
		/// The three ref parameters match GetArrayData's, so values the caller sets before the call
		/// reach native code.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_GetArrayData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_GetArrayData2(nint atom, int flags, int index, int count, int limit, ref nint buffer, ref int byteCount, ref int stride);

		[DllImport(Library64, EntryPoint = "NAtom_GetArrayData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_GetArrayData(nint atom, int flags, int index, int count, int limit, ref nint buffer, ref int byteCount, ref int stride);

		[DllImport(Library32, EntryPoint = "NAtom_FindArrayOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_FindArrayOpAtoms2(nint atom, int index, int count, AtomOpKind opKind, nint operand, string pattern);

		[DllImport(Library64, EntryPoint = "NAtom_FindArrayOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_FindArrayOpAtoms(nint atom, int index, int count, AtomOpKind opKind, nint operand, string pattern);

		/// <summary>
		/// Takes a context pointer instead of an atom handle; GetListData supplies
		/// AtomLifetime.uyd() for it.
		/// </summary>
		[DllImport(Library32, EntryPoint = "NAtom_GetListData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_GetListData2(nint context, int count, AtomOpKind opKind, nint operand, int flags, int limit, ref nint buffer, ref int byteCount, ref int stride);

		[DllImport(Library64, EntryPoint = "NAtom_GetListData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NAtom_GetListData(nint context, int count, AtomOpKind opKind, nint operand, int flags, int limit, ref nint buffer, ref int byteCount, ref int stride);

		[DllImport(Library32, EntryPoint = "NAtom_FindListOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern void NAtom_FindListOpAtoms2(nint context, int count, AtomOpKind opKind, nint operand, string pattern);

		[DllImport(Library64, EntryPoint = "NAtom_FindListOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern void NAtom_FindListOpAtoms(nint context, int count, AtomOpKind opKind, nint operand, string pattern);

		/// <summary>
		/// Matches StringDictionaryOutput.FillStringDictionary: key pointers, key lengths, value
		/// pointers and value lengths as parallel arrays, each count entries long.
		/// </summary>
		internal delegate bool StringDictionaryCallback(int capacity, int count, nint keys, nint keyLengths, nint values, nint valueLengths);

		/// <summary>
		/// Shared by the int and double dictionaries. values points at 4-byte ints or 8-byte
		/// doubles, depending on which Fill method the delegate is bound to.
		/// </summary>
		internal delegate bool ScalarDictionaryCallback(int capacity, int count, nint keys, nint keyLengths, nint values);
	}

	/// <summary>
	/// Native code passes the element count it needs and gets back the address to write into;
	/// PinnedArray.Pin provides it.
	/// </summary>
	internal delegate nint ArrayBufferCallback(int length);

	/// <summary>
	/// Used by the stream and layer imports; native code calls it with an atom handle and an int
	/// index.
	/// </summary>
	internal delegate void AtomVisitCallback(nint atom, int index);

	/// <summary>
	/// capacity sizes the whole result, while start and count place this batch within it; strings
	/// and lengths are parallel arrays of count entries.
	/// </summary>
	internal delegate bool StringArrayCallback(int capacity, int start, int count, nint strings, nint lengths);
}
