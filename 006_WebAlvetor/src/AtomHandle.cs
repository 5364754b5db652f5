/*
 * Wraps a native atom pointer in a value type and forwards each operation to a flat C export,
 * choosing at every call between the 32-bit and 64-bit import of the same entry point by the flag
 * WebAlvetor.IG.Internal.Product.Uses32Bit. The constructor registers the pointer with
 * NativeHandleHolder, and Commit deletes the native atom and releases that registration. Scalar
 * and string properties cross in a single call. Arrays and maps come back through callbacks:
 * nested helper classes either pin a managed array for native code to write into, or copy tables
 * of pointers and lengths into managed strings and dictionaries. The == operator compares raw
 * pointers, while AreEqual asks native code for the unwrapped atoms and compares those.
 */
using System.Security;
using System.Runtime.InteropServices;

[StructLayout (LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct AtomHandle :
IStateCommittable,
IValidatable
{
	/// <summary>
	/// The native atom pointer. Copies of the struct carry the same value, so they refer to the
	/// same native atom; IntPtr.Zero marks a wrapper with no atom, which is also what
	/// default(AtomHandle) holds.
	/// </summary>
	private System.IntPtr handle;
	/// <summary>
	/// Stores the pointer and registers it with NativeHandleHolder; Commit releases that
	/// registration. A struct made with default(AtomHandle) skips this constructor, so it registers
	/// nothing and holds IntPtr.Zero.
	/// </summary>
	internal AtomHandle (System.IntPtr value)
	{
		handle = value;
		// The field is set first, and the same pointer value is later passed to ReleaseReference
		// in Commit, so the holder sees matching values on both sides.
		NativeHandleHolder.AddReference (handle);
	}
	/// <summary>
	/// Static, so it needs no AtomHandle instance: the data block goes to native code together with
	/// the shared context from NativeHandleHolder.GetHandle, not with any atom pointer.
	/// </summary>
	public static void FreeHandle (
	System.IntPtr data)
	{
		ErrorThrower.Default ();
		// This branch recurs in most methods. Both imports name the same entry point and differ
		// only in the library file. Platform invoke binds an import on its first call, so the
		// library for the other bitness is not loaded while the flag keeps the same value.
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_FreeData (NativeHandleHolder.GetHandle (), data);
		} else {
			NativeMethods.NAtom_FreeData_64 (NativeHandleHolder.GetHandle (), data);
		}
	}
	/// <summary>
	/// Returns true only when the wrapper holds IntPtr.Zero, as a default(AtomHandle) does; any
	/// non-zero pointer gives false. No native call is made.
	/// </summary>
	public bool IsSatisfied ()
	{
		return handle == System.IntPtr.Zero;
	}
	/// <summary>
	/// Formats the raw pointer value through Utilities.FormatPointer without calling into the
	/// native library.
	/// </summary>
	public string ToText ()
	{
		return Utilities.FormatPointer (handle);
	}
	/// <summary>
	/// Returns the stored pointer as is. After Commit has deleted the atom, the field still holds
	/// the old address.
	/// </summary>
	internal System.IntPtr GetHandle ()
	{
		return handle;
	}
	/// <summary>
	/// Boxed equality: true only when obj is an AtomHandle with the same raw pointer. It agrees
	/// with == and GetHashCode, not with AreEqual; a null or any other type gives false.
	/// </summary>
	public override bool Equals (object obj)
	{
		return obj is AtomHandle &&
		this == (AtomHandle)obj;
	}
	/// <summary>
	/// Hashes the raw pointer, consistent with Equals and ==. Two wrappers that AreEqual reports as
	/// equal can still hash differently when their raw pointers differ.
	/// </summary>
	public override int GetHashCode ()
	{
		return handle.GetHashCode ();
	}
	/// <summary>
	/// Pure pointer comparison with no native call: two wrappers are equal exactly when they hold
	/// the same address, including two empty wrappers at IntPtr.Zero.
	/// </summary>
	public static bool operator == (
	AtomHandle left,
	AtomHandle right)
	{
		return left.handle == right.handle;
	}
	/// <summary>
	/// Exact negation of ==, also comparing raw pointers only.
	/// </summary>
	public static bool operator != (
	AtomHandle left,
	AtomHandle right)
	{
		return left.handle != right.handle;
	}
	/// <summary>
	/// Compares the atoms each wrapper unwraps to, rather than the wrappers' own pointers. For
	/// example, A and B at different addresses that unwrap to the same atom give true here but
	/// false for A == B.
	/// </summary>
	public static bool AreEqual (
	AtomHandle first,
	AtomHandle second)
	{
		// An empty first wrapper is equal only to another empty one: (Zero, Zero) gives true and
		// (Zero, non-zero) gives false. Neither case reaches native code.
		if (first.handle == System.IntPtr.Zero) {
			return second.handle == System.IntPtr.Zero;
		}
		// Reached only with a non-zero first pointer, so a zero second pointer means unequal
		// without a native call.
		if (second.handle == System.IntPtr.Zero) {
			return false;
		}
		// Both pointers are non-zero at this point, so GetUnwrappedHandle is never called on an
		// empty wrapper from AreEqual.
		return first.GetUnwrappedHandle () == second.GetUnwrappedHandle ();
	}
	/// <summary>
	/// Deletes the native atom first and then releases the NativeHandleHolder registration made by
	/// the constructor. The field is not reset, so this wrapper and its copies keep holding the old
	/// pointer value afterward.
	/// </summary>
	public void Commit () {
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_Delete (handle);
		} else {
			NativeMethods.NAtom_Delete_64 (handle);
		}
		// Runs after the delete and is passed the same pointer value that AddReference received in
		// the constructor.
		NativeHandleHolder.ReleaseReference (handle);
	}
	/// <summary>
	/// Returns whatever pointer native code reports for this atom. AreEqual compares these results
	/// instead of the raw handles.
	/// </summary>
	public System.IntPtr GetUnwrappedHandle ()
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			return NativeMethods.NAtom_get_UnwrappedAtom (handle);
		}
		return NativeMethods.NAtom_get_UnwrappedAtom_64 (handle);
	}
	/// <summary>
	/// Native content comparison with a flag argument of 1. The integer result becomes a bool: any
	/// non-zero value gives true and zero gives false. The other wrapper's raw pointer is passed
	/// unchanged.
	/// </summary>
	public bool ContentEquals (AtomHandle other)
	{
		// Declared before the branch so either import can assign it, leaving a single conversion
		// to bool at the end.
		int __result = 0;
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			__result = NativeMethods.NAtom_Compare (handle, other.handle, 1);
		} else {
			__result = NativeMethods.NAtom_Compare_64 (handle, other.handle, 1);
		}
		return __result != 0;
	}
	/// <summary>
	/// Both raw pointers and the three integers go to native code exactly as given; no range or
	/// null-pointer checks are made here.
	/// </summary>
	public void InsertRange (
	int index,
	AtomHandle source,
	int sourceIndex,
	int count)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_InsertRange (
				handle,
				index,
				source.handle,
				sourceIndex,
				count
			);
		} else {
			NativeMethods.NAtom_InsertRange_64 (
				handle,
				index,
				source.handle,
				sourceIndex,
				count
			);
		}
	}
	/// <summary>
	/// Setters of this shape take an integer kind and an index and store one typed value on the
	/// atom. This one carries a 32-bit int through the matching import.
	/// </summary>
	public void SetInt32Prop (
	int kind,
	int index,
	int value)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_set_PropInt32 (
				handle,
				kind,
				index,
				value
			);
		} else {
			NativeMethods.NAtom_set_PropInt32_64 (
				handle,
				kind,
				index,
				value
			);
		}
	}
	/// <summary>
	/// Same shape as SetInt32Prop, but it uses a separate import whose last parameter is long, so
	/// the full 64-bit value crosses without narrowing.
	/// </summary>
	public void SetInt64Prop (
	int kind,
	int index,
	long value)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_set_PropInt64 (
				handle,
				kind,
				index,
				value
			);
		} else {
			NativeMethods.NAtom_set_PropInt64_64 (
				handle,
				kind,
				index,
				value
			);
		}
	}
	/// <summary>
	/// Same shape, with the value passed by value as an 8-byte double in both imports.
	/// </summary>
	public void SetDoubleProp (
	int kind,
	int index,
	double value)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_set_PropDouble (
				handle,
				kind,
				index,
				value
			);
		} else {
			NativeMethods.NAtom_set_PropDouble_64 (
				handle,
				kind,
				index,
				value
			);
		}
	}
	/// <summary>
	/// The imports use CharSet.Unicode, so value is marshalled as a UTF-16 string for the duration
	/// of the call; a null string is passed as a null pointer.
	/// </summary>
	public void SetStringProp (
	int kind,
	int index,
	string value)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_set_PropString (
				handle,
				kind,
				index,
				value
			);
		} else {
			NativeMethods.NAtom_set_PropString_64 (
				handle,
				kind,
				index,
				value
			);
		}
	}
	/// <summary>
	/// Both out parameters are assigned by whichever import runs, which satisfies C#'s
	/// definite-assignment rule on both branches. The caller receives a native address and a size,
	/// not a managed copy.
	/// </summary>
	public void GetDataProp (
	int kind,
	int index,
	out System.IntPtr data,
	out int size)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_get_PropData (
				handle,
				kind,
				index,
				out data,
				out size
			);
		} else {
			NativeMethods.NAtom_get_PropData_64 (
				handle,
				kind,
				index,
				out data,
				out size
			);
		}
	}
	/// <summary>
	/// The managed array and its length travel as separate arguments, so native code uses
	/// dataLength, not data.Length, to decide how many bytes to take. The marshaller keeps the
	/// array in place only for the duration of the call.
	/// </summary>
	public void SetDataProp (
	int kind,
	int index,
	byte[] data,
	int dataLength)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_set_PropData (
				handle,
				kind,
				index,
				data,
				dataLength
			);
		} else {
			NativeMethods.NAtom_set_PropData_64 (
				handle,
				kind,
				index,
				data,
				dataLength
			);
		}
	}
	/// <summary>
	/// Only value's raw pointer crosses. No NativeHandleHolder reference is added for it here, and
	/// value's own Commit is not affected by this call.
	/// </summary>
	public void SetAtomProp (
	int kind,
	int index,
	AtomHandle value)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_set_PropIntPtr (
				handle,
				kind,
				index,
				value.handle
			);
		} else {
			NativeMethods.NAtom_set_PropIntPtr_64 (
				handle,
				kind,
				index,
				value.handle
			);
		}
	}
	/// <summary>
	/// Named counterpart of SetAtomProp: a UTF-16 name replaces the integer index, and value is
	/// still passed only by its raw pointer.
	/// </summary>
	public void SetNamedAtom (
	int kind,
	 string name,
	AtomHandle value)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_set_NamedIntPtr (
				handle,
				kind,
				name,
				value.handle
			);
		} else {
			NativeMethods.NAtom_set_NamedIntPtr_64 (
				handle,
				kind,
				name,
				value.handle
			);
		}
	}
	/// <summary>
	/// Named counterpart of SetInt32Prop: the name is marshalled as UTF-16 and the int is passed by
	/// value.
	/// </summary>
	public void SetNamedInt32 (
	int kind,
	 string name,
	int value)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_set_NamedInt32 (
				handle,
				kind,
				name,
				value
			);
		} else {
			NativeMethods.NAtom_set_NamedInt32_64 (
				handle,
				kind,
				name,
				value
			);
		}
	}
	/// <summary>
	/// Named counterpart of SetDoubleProp, with the same marshalling of name and value.
	/// </summary>
	public void SetNamedDouble (
	int kind,
	 string name,
	double value)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_set_NamedDouble (
				handle,
				kind,
				name,
				value
			);
		} else {
			NativeMethods.NAtom_set_NamedDouble_64 (
				handle,
				kind,
				name,
				value
			);
		}
	}
	/// <summary>
	/// Named string setter: both name and value are marshalled as UTF-16 strings for the duration
	/// of the call.
	/// </summary>
	public void SetNamedString (
	int kind,
	 string name,
	 string value)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_set_NamedString (
				handle,
				kind,
				name,
				value
			);
		} else {
			NativeMethods.NAtom_set_NamedString_64 (
				handle,
				kind,
				name,
				value
			);
		}
	}
	/// <summary>
	/// Native code calls back with the element count it needs. PinnedArray allocates and pins an
	/// int array of that size and returns its address, native code writes the values straight into
	/// it, and the finally block unpins it. For example, a callback with length 4 yields a
	/// 4-element array. If native code never calls back, the result is null.
	/// </summary>
	public int[] GetIndexedInt32s (
	DocumentHandle document,
	int kind,
	int defaultValue)
	{
		// Created before the try so the finally can always reach it. Unpin checks IsAllocated, so
		// it does nothing if Pin never ran.
		PinnedArray<int> pinned = new PinnedArray<int> ();
		// Called outside the try: nothing has been pinned yet at this point, so skipping the
		// finally on an exception leaves nothing pinned.
		ErrorThrower.Default ();
		try {
			if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
				// The delegate exists only as an argument. Platform invoke keeps it reachable for
				// the duration of this call, so native code can invoke it while the call runs but
				// has no managed owner for it once the call returns.
				NativeMethods.NAtom_GetArrFromIndexedInt32 (
					handle,
					document.ToIntPtr (),
					kind,
					defaultValue,
					new ArrayPinCallback (
						pinned.Pin
					)
				);
			} else {
				NativeMethods.NAtom_GetArrFromIndexedInt32_64 (
					handle,
					document.ToIntPtr (),
					kind,
					defaultValue,
					new ArrayPinCallback (
						pinned.Pin
					)
				);
			}
		} finally {
			// Runs even when native code or the callback throws, so the GCHandle is freed and the
			// array does not stay pinned on the heap.
			pinned.Unpin ();
		}
		// Returns the same array native code wrote into. Its length is the one passed to the first
		// Pin call, or the result is null if Pin was never called.
		return pinned.Items;
	}
	/// <summary>
	/// Same flow as GetIndexedInt32s, except the pinned array holds 8-byte doubles and defaultValue
	/// crosses as a double.
	/// </summary>
	public double[] GetIndexedDoubles (
	DocumentHandle document,
	int kind,
	double defaultValue)
	{
		// Created before the try for the same reason as in GetIndexedInt32s: the finally must be
		// able to unpin whatever Pin allocated.
		PinnedArray<double> pinned = new PinnedArray<double> ();
		ErrorThrower.Default ();
		try {
			if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
				NativeMethods.NAtom_GetArrFromIndexedDouble (
					handle,
					document.ToIntPtr (),
					kind,
					defaultValue,
					new ArrayPinCallback (
						pinned.Pin
					)
				);
			} else {
				NativeMethods.NAtom_GetArrFromIndexedDouble_64 (
					handle,
					document.ToIntPtr (),
					kind,
					defaultValue,
					new ArrayPinCallback (
						pinned.Pin
					)
				);
			}
		} finally {
			// Frees the pin on every exit path, including exceptions raised by native code.
			pinned.Unpin ();
		}
		return pinned.Items;
	}
	/// <summary>
	/// Strings are copied out rather than written in place. Native code hands StringArrayReader
	/// blocks of string pointers and lengths, which are turned into managed strings during the
	/// callback, so nothing needs pinning or unpinning afterward.
	/// </summary>
	public string[] EnumIndexedStrings (
	DocumentHandle document,
	int kind)
	{
		// Holds the result across callbacks. Its array is created on the first callback, so it
		// stays null if native code never calls back.
		StringArrayReader reader = new StringArrayReader ();
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_EnumIndexedString (
				handle,
				document.ToIntPtr (),
				kind,
				new StringArrayFillCallback (
					reader.FillStringArray
				)
			);
		} else {
			NativeMethods.NAtom_EnumIndexedString_64 (
				handle,
				document.ToIntPtr (),
				kind,
				new StringArrayFillCallback (
					reader.FillStringArray
				)
			);
		}
		// Null when no callback ran. Otherwise the array has the total size from the first
		// callback, and any slot that no callback covered remains null.
		return reader.Values;
	}
	/// <summary>
	/// Map entries arrive through ValueMapFillCallback. IntMapReader creates the dictionary on the
	/// first callback, presized by capacity, and copies each key and value pair. A key that appears
	/// twice keeps the last value.
	/// </summary>
	public System.Collections.Generic.Dictionary < string,int > EnumMappedInt32s (
	DocumentHandle document,
	int kind,
	int defaultValue)
	{
		// Holds the dictionary across callbacks, so several calls from native code add to one map.
		IntMapReader reader = new IntMapReader ();
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_EnumMappedInt32 (
				handle,
				document.ToIntPtr (),
				kind,
				defaultValue,
				new NativeMethods.ValueMapFillCallback (
					reader.FillIntMap
				)
			);
		} else {
			NativeMethods.NAtom_EnumMappedInt32_64 (
				handle,
				document.ToIntPtr (),
				kind,
				defaultValue,
				new NativeMethods.ValueMapFillCallback (
					reader.FillIntMap
				)
			);
		}
		// Null when native code never called back, otherwise the accumulated dictionary.
		return reader.Values;
	}
	/// <summary>
	/// Same flow as EnumMappedInt32s through the same delegate type, but DoubleMapReader reads the
	/// value table as 8-byte entries.
	/// </summary>
	public System.Collections.Generic.Dictionary < string,double > EnumMappedDoubles (
	DocumentHandle document,
	int kind,
	double defaultValue)
	{
		// Holds the dictionary across callbacks, so several calls from native code add to one map.
		DoubleMapReader reader = new DoubleMapReader ();
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_EnumMappedDouble (
				handle,
				document.ToIntPtr (),
				kind,
				defaultValue,
				new NativeMethods.ValueMapFillCallback (
					reader.FillDoubleMap
				)
			);
		} else {
			NativeMethods.NAtom_EnumMappedDouble_64 (
				handle,
				document.ToIntPtr (),
				kind,
				defaultValue,
				new NativeMethods.ValueMapFillCallback (
					reader.FillDoubleMap
				)
			);
		}
		// Null when no callback ran, otherwise the accumulated dictionary.
		return reader.Values;
	}
	/// <summary>
	/// Keys and values both arrive as tables of pointers with parallel length tables, through the
	/// six-argument StringMapFillCallback. No defaultValue is passed for strings.
	/// </summary>
	public System.Collections.Generic.Dictionary < string,string > EnumMappedStrings (
	DocumentHandle document,
	int kind)
	{
		// Its dictionary is created on the first callback and grows across later ones.
		StringMapReader reader = new StringMapReader ();
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_EnumMappedString (
				handle,
				document.ToIntPtr (),
				kind,
				new NativeMethods.StringMapFillCallback (
					reader.FillStringMap
				)
			);
		} else {
			NativeMethods.NAtom_EnumMappedString_64 (
				handle,
				document.ToIntPtr (),
				kind,
				new NativeMethods.StringMapFillCallback (
					reader.FillStringMap
				)
			);
		}
		// Null when native code never called back.
		return reader.Values;
	}
	/// <summary>
	/// Reads an int through GetInt32Prop with key LookupKeys.LookupKey1 and index 0, then casts it
	/// to AtomFlags. The enum cast does not check the value against the enum's defined members, so
	/// any int comes through.
	/// </summary>
	public AtomFlags GetAtomValue () {
		return (AtomFlags)GetInt32Prop (LookupKeys.LookupKey1, 0);
	}
	/// <summary>
	/// All three ref arguments carry the caller's values into native code and bring back whatever
	/// native code leaves in them. The caller must initialise them, because ref requires definite
	/// assignment.
	/// </summary>
	public void GetArrayData (
	int flags,
	int index,
	int count,
	int options,
	ref System.IntPtr data,
	ref int size,
	ref int stride)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_GetArrayData (
				handle,
				flags,
				index,
				count,
				options,
				ref data,
				ref size,
				ref stride
			);
		} else {
			NativeMethods.NAtom_GetArrayData_64 (
				handle,
				flags,
				index,
				count,
				options,
				ref data,
				ref size,
				ref stride
			);
		}
	}
	/// <summary>
	/// op crosses as the underlying integer of ArrayOpKind, target as a raw pointer and text as
	/// UTF-16. Nothing comes back to managed code except through native side effects.
	/// </summary>
	public void FindArrayOpAtoms (
	int index,
	int count,
	ArrayOpKind op,
	System.IntPtr target,
	string text)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_FindArrayOpAtoms (
				handle,
				index,
				count,
				op,
				target,
				text
			);
		} else {
			NativeMethods.NAtom_FindArrayOpAtoms_64 (
				handle,
				index,
				count,
				op,
				target,
				text
			);
		}
	}
	/// <summary>
	/// Static list form of GetArrayData. It works from the shared NativeHandleHolder context rather
	/// than an atom and uses the same in and out ref triple of data, size and stride.
	/// </summary>
	public static void GetListData (
	int count,
	ArrayOpKind op,
	System.IntPtr target,
	int flags,
	int options,
	ref System.IntPtr data,
	ref int size,
	ref int stride)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_GetListData (
				NativeHandleHolder.GetHandle (),
				count,
				op,
				target,
				flags,
				options,
				ref data,
				ref size,
				ref stride
			);
		} else {
			NativeMethods.NAtom_GetListData_64 (
				NativeHandleHolder.GetHandle (),
				count,
				op,
				target,
				flags,
				options,
				ref data,
				ref size,
				ref stride
			);
		}
	}
	/// <summary>
	/// Static list form of FindArrayOpAtoms. It uses the shared context and a count, with no atom
	/// pointer or start index.
	/// </summary>
	public static void FindListOpAtoms (
	int count,
	ArrayOpKind op,
	System.IntPtr target,
	string text)
	{
		ErrorThrower.Default ();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
			NativeMethods.NAtom_FindListOpAtoms (
				NativeHandleHolder.GetHandle (),
				count,
				op,
				target,
				text
			);
		} else {
			NativeMethods.NAtom_FindListOpAtoms_64 (
				NativeHandleHolder.GetHandle (),
				count,
				op,
				target,
				text
			);
		}
	}
	/// <summary>
	/// Appends count consecutive 32-bit ints read from a native block to Values. The constructor
	/// does not create the list, so Values must be assigned before ReadInts is called with a
	/// positive count.
	/// </summary>
	internal sealed class IntListReader {
		public System.Collections.Generic.List < int > Values;

		public IntListReader () {
		}
		public void ReadInts (System.IntPtr data, int count)
		{
			// A zero or negative count returns at once, before Values is touched.
			if (count <= 0) {
				return;
			}
			// Offsets step by the int size, so element 3 is read at byte 12 of the block.
			int intSize = Marshal.SizeOf (typeof (int));
			for (int i = 0; i < count; i ++) {
				int value = NativeInterop.ReadInt32At (data, intSize * i);
				Values.Add (value);
			}
		}
	}
	/// <summary>
	/// Callback target for EnumMappedDoubles. It copies each batch of native keys and values into
	/// one dictionary that persists across batches.
	/// </summary>
	private sealed class DoubleMapReader {
		public System.Collections.Generic.Dictionary < string,double > Values;

		public DoubleMapReader () {
		}
		/// <summary>
		/// capacity matters only on the first call, when the dictionary is created; count is the
		/// number of pairs in this batch. keys, keyLengths and values are parallel tables indexed
		/// by the same i.
		/// </summary>
		public bool FillDoubleMap (int capacity, int count, System.IntPtr keys, System.IntPtr keyLengths, System.IntPtr values)
		{
			// Creating the dictionary lazily lets repeated callbacks accumulate into one map. If
			// native code never calls, Values stays null.
			if (Values == null) {
				Values = new System.Collections.Generic.Dictionary < string,double > (capacity);
			}
			if (count > 0) {
				// Three strides: the pointer size for the key table (4 in a 32-bit process, 8 in a
				// 64-bit one), 4 for the length table and 8 for the value table. For example, with
				// i = 2 in a 64-bit process, the key pointer is at byte 16, its length at byte 8
				// and the value at byte 16.
				int pointerSize = Marshal.SizeOf (typeof (System.IntPtr));
				int intSize = Marshal.SizeOf (typeof (int));
				int doubleSize = Marshal.SizeOf (typeof (double));
				for (int i = 0; i < count; i ++) {
					System.IntPtr keyPointer = NativeInterop.ReadIntPtrAt (keys, pointerSize * i);
					// A zero key pointer becomes a null key without reading its length; otherwise
					// the string is read with the length from the parallel table.
					string key = keyPointer == System.IntPtr.Zero ? null : NativeInterop.ReadUnicodeString (keyPointer, NativeInterop.ReadInt32At (keyLengths, intSize * i));
					// Reads the raw 8 bytes as a long and reinterprets the bits, so the double
					// arrives bit for bit as native code stored it.
					double value = System.BitConverter.Int64BitsToDouble (NativeInterop.ReadInt64At (values, doubleSize * i));
					// The indexer adds a new key or overwrites an existing one, so a repeated key
					// keeps the value from the last batch.
					Values [key] = value;
				}
			}
			// Always reports success back to native code.
			return true;
		}
	}
	/// <summary>
	/// Callback target for EnumMappedInt32s. It has the same batch handling as DoubleMapReader,
	/// except that values are 32-bit ints.
	/// </summary>
	private sealed class IntMapReader {
		public System.Collections.Generic.Dictionary < string,int > Values;

		public IntMapReader () {
		}
		/// <summary>
		/// capacity presizes the dictionary only on the first call; each call adds count pairs from
		/// the three parallel tables.
		/// </summary>
		public bool FillIntMap (int capacity, int count, System.IntPtr keys, System.IntPtr keyLengths, System.IntPtr values)
		{
			// Lazy creation lets several callbacks fill one dictionary; it stays null if none
			// arrive.
			if (Values == null) {
				Values = new System.Collections.Generic.Dictionary < string,int > (capacity);
			}
			if (count > 0) {
				// Key pointers step by 4 or 8 bytes depending on process bitness, while lengths
				// and values both step by 4.
				int pointerSize = Marshal.SizeOf (typeof (System.IntPtr));
				int intSize = Marshal.SizeOf (typeof (int));
				for (int i = 0; i < count; i ++) {
					System.IntPtr keyPointer = NativeInterop.ReadIntPtrAt (keys, pointerSize * i);
					// A zero pointer yields a null key; otherwise the string is read with the
					// length stored at the same index.
					string key = keyPointer == System.IntPtr.Zero ? null : NativeInterop.ReadUnicodeString (keyPointer, NativeInterop.ReadInt32At (keyLengths, intSize * i));
					// Values share the 4-byte stride with the length table, so value i is read at
					// byte 4*i.
					int value = NativeInterop.ReadInt32At (values, intSize * i);
					// A later duplicate key overwrites the earlier value.
					Values [key] = value;
				}
			}
			// Always returns true to native code.
			return true;
		}
	}
	/// <summary>
	/// Lets native code choose the length of a managed array and then write into it directly, by
	/// handing out the address of a pinned array.
	/// </summary>
	internal sealed class PinnedArray <T> {
		public T[] Items;
		/// <summary>
		/// A GCHandle is a struct, so it is passed by ref to the NativeInterop helpers, and
		/// allocation and freeing are recorded in this field rather than in a copy.
		/// </summary>
		public System.Runtime.InteropServices.GCHandle pinHandle;

		public PinnedArray () {
		}
		/// <summary>
		/// The first call allocates Items if it is null, pins it and returns its address. Later
		/// calls skip both steps and return the address of the already pinned array, even with a
		/// different length: Pin(4) followed by Pin(6) gives the same 4-element array.
		/// </summary>
		public System.IntPtr Pin (int length)
		{
			if (! pinHandle.IsAllocated) {
				// An Items array assigned before Pin is pinned as is, and length is ignored.
				if (Items == null) {
					Items = new T [length];
				}
				// A pinned handle stops the garbage collector from moving the array, so the
				// returned address stays valid for native writes until Unpin.
				pinHandle = NativeInterop.AllocGCHandle (Items, GCHandleType.Pinned);
			}
			// The address is recomputed from the handle field on every call, which is why repeated
			// Pin calls return the same value.
			return NativeInterop.GetPinnedObjectAddress (ref pinHandle);
		}
		/// <summary>
		/// Frees the pin only if one exists, so calling it twice, or without any Pin, does nothing.
		/// Items keeps its contents afterward.
		/// </summary>
		public void Unpin () {
			if (pinHandle.IsAllocated) {
				NativeInterop.FreeGCHandle (ref pinHandle);
			}
		}
	}
	/// <summary>
	/// Callback target for EnumMappedStrings. It copies keys and values, both given as
	/// pointer-and-length tables, into one dictionary across batches.
	/// </summary>
	private sealed class StringMapReader {
		public System.Collections.Generic.Dictionary < string,string > Values;

		public StringMapReader () {
		}
		/// <summary>
		/// Unlike the value map readers, it takes a fourth table, valueLengths, parallel to values.
		/// </summary>
		public bool FillStringMap (int capacity, int count, System.IntPtr keys, System.IntPtr keyLengths, System.IntPtr values, System.IntPtr valueLengths)
		{
			// Created on the first callback with capacity and reused by later ones; null if no
			// callback arrives.
			if (Values == null) {
				Values = new System.Collections.Generic.Dictionary < string,string > (capacity);
			}
			if (count > 0) {
				// Both pointer tables step by the process pointer size, and both length tables
				// step by 4 bytes.
				int pointerSize = Marshal.SizeOf (typeof (System.IntPtr));
				int intSize = Marshal.SizeOf (typeof (int));
				for (int i = 0; i < count; i ++) {
					// The same local is reused for the key pointer and then the value pointer of
					// entry i.
					System.IntPtr pointer = NativeInterop.ReadIntPtrAt (keys, pointerSize * i);
					string key = pointer == System.IntPtr.Zero ? null : NativeInterop.ReadUnicodeString (pointer, NativeInterop.ReadInt32At (keyLengths, intSize * i));
					pointer = NativeInterop.ReadIntPtrAt (values, pointerSize * i);
					// A zero value pointer stores null as the value; otherwise it is read with the
					// length at the same index.
					string value = pointer == System.IntPtr.Zero ? null : NativeInterop.ReadUnicodeString (pointer, NativeInterop.ReadInt32At (valueLengths, intSize * i));
					// A repeated key keeps the last value written.
					Values [key] = value;
				}
			}
			// Always reports success to native code.
			return true;
		}
	}
	/// <summary>
	/// Callback target for EnumIndexedStrings. It fills one fixed-size string array in blocks that
	/// may arrive over several calls.
	/// </summary>
	internal sealed class StringArrayReader {
		public string[] Values;

		public StringArrayReader () {
		}
		/// <summary>
		/// total sizes the array on the first call only. start is where this block begins and count
		/// is how many strings it carries.
		/// </summary>
		public bool FillStringArray (int total, int start, int count, System.IntPtr strings, System.IntPtr lengths)
		{
			if (Values == null) {
				// Later calls do not resize it, so the first call's total bounds every start + i
				// index that follows.
				Values = new string [total];
			}
			if (count > 0) {
				// String pointers step by 4 or 8 bytes depending on bitness, and lengths by 4.
				int pointerSize = Marshal.SizeOf (typeof (System.IntPtr));
				int intSize = Marshal.SizeOf (typeof (int));
				for (int i = 0; i < count; i ++) {
					System.IntPtr pointer = NativeInterop.ReadIntPtrAt (strings, pointerSize * i);
					// A zero pointer leaves a null entry; otherwise the string is read with its
					// parallel length.
					string text = pointer == System.IntPtr.Zero ? null : NativeInterop.ReadUnicodeString (pointer, NativeInterop.ReadInt32At (lengths, intSize * i));
					// For example, with total 5, calls (5, 0, 3) and (5, 3, 2) fill indexes 0 to 2
					// and then 3 to 4.
					Values [start + i] = text;
				}
			}
			// Always returns true to native code.
			return true;
		}
	}
	/// <summary>
	/// Native code passes the element count it wants and receives the address of a pinned managed
	/// array to write into; PinnedArray.Pin matches this shape.
	/// </summary>
	internal delegate System.IntPtr ArrayPinCallback (
		int length);
	/// <summary>
	/// Under code access security, this attribute skips the runtime stack walk for unmanaged code
	/// permission on every import in this class.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods {
		/// <summary>
		/// Every import here uses the same attribute set: the entry point is spelled exactly,
		/// strings are UTF-16, the cdecl convention applies and the last error is saved for
		/// Marshal.GetLastWin32Error. Within each pair, only the library file differs.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_FreeData (
			System.IntPtr context,
			System.IntPtr data);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_FreeData_64 (
			System.IntPtr context,
			System.IntPtr data);
		/// <summary>
		/// Creates an atom from an integer kind under the shared context and returns the raw
		/// pointer.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_NewFromType", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_NewFromType (
			System.IntPtr context,
			int kind);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_NewFromType", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_NewFromType_64 (
			System.IntPtr context,
			int kind);
		/// <summary>
		/// Creates an atom from a UTF-16 string under the shared context.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_NewFromString (
			System.IntPtr context,
			string value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_NewFromString_64 (
			System.IntPtr context,
			string value);
		/// <summary>
		/// Passes a byte array, its length and a StreamReadCallback, and returns the new atom's
		/// pointer.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_NewArrayFromStream", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_NewArrayFromStream (
			System.IntPtr context,
			byte[] value,
			int length,
			StreamReadCallback reader);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_NewArrayFromStream", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_NewArrayFromStream_64 (
			System.IntPtr context,
			byte[] value,
			int length,
			StreamReadCallback reader);
		/// <summary>
		/// layers is marshalled as a block of pointers with count entries. The error text comes
		/// back as a BSTR, which the marshaller turns into a managed string and frees.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_NewArrayFromLayers (
			System.IntPtr context,
			System.IntPtr[] layers,
			int count,
			StreamReadCallback reader,
			[ MarshalAs ( UnmanagedType.BStr ) ]
			out string error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_NewArrayFromLayers_64 (
			System.IntPtr context,
			System.IntPtr[] layers,
			int count,
			StreamReadCallback reader,
			[ MarshalAs ( UnmanagedType.BStr ) ]
			out string error);
		/// <summary>
		/// Same entry point, but layers is passed by reference, so native code gets the address of
		/// a single IntPtr variable, which may be the first element of a block the caller manages.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_NewArrayFromLayers (
			System.IntPtr context,
			ref System.IntPtr layers,
			int count,
			StreamReadCallback reader,
			[ MarshalAs ( UnmanagedType.BStr ) ]
			out string error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_NewArrayFromLayers", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_NewArrayFromLayers_64 (
			System.IntPtr context,
			ref System.IntPtr layers,
			int count,
			StreamReadCallback reader,
			[ MarshalAs ( UnmanagedType.BStr ) ]
			out string error);
		/// <summary>
		/// Deletes the atom; Commit calls this before releasing the holder reference.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_Delete (
			System.IntPtr atom);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_Delete_64 (
			System.IntPtr atom);
		/// <summary>
		/// Returns the pointer AreEqual compares through GetUnwrappedHandle.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_UnwrappedAtom", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_get_UnwrappedAtom (
			System.IntPtr atom);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_UnwrappedAtom", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_get_UnwrappedAtom_64 (
			System.IntPtr atom);
		/// <summary>
		/// Returns an integer that ContentEquals treats as true whenever it is non-zero.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_Compare", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NAtom_Compare (
			System.IntPtr atom,
			System.IntPtr other,
			int flags);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_Compare", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NAtom_Compare_64 (
			System.IntPtr atom,
			System.IntPtr other,
			int flags);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_InsertRange", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_InsertRange (
			System.IntPtr atom,
			int index,
			System.IntPtr source,
			int sourceIndex,
			int count);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_InsertRange", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_InsertRange_64 (
			System.IntPtr atom,
			int index,
			System.IntPtr source,
			int sourceIndex,
			int count);
		/// <summary>
		/// Takes flags, a start index and a count, and returns an int.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_AllocRotateRange", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NAtom_AllocRotateRange (
			System.IntPtr atom,
			int flags,
			int index,
			int count);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_AllocRotateRange", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NAtom_AllocRotateRange_64 (
			System.IntPtr atom,
			int flags,
			int index,
			int count);
		/// <summary>
		/// Typed property getters take the same kind and index as the setters and return the value
		/// directly.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NAtom_get_PropInt32 (
			System.IntPtr atom,
			int kind,
			int index);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NAtom_get_PropInt32_64 (
			System.IntPtr atom,
			int kind,
			int index);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropInt32 (
			System.IntPtr atom,
			int kind,
			int index,
			int value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropInt32_64 (
			System.IntPtr atom,
			int kind,
			int index,
			int value);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern long NAtom_get_PropInt64 (
			System.IntPtr atom,
			int kind,
			int index);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern long NAtom_get_PropInt64_64 (
			System.IntPtr atom,
			int kind,
			int index);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropInt64 (
			System.IntPtr atom,
			int kind,
			int index,
			long value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropInt64", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropInt64_64 (
			System.IntPtr atom,
			int kind,
			int index,
			long value);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern double NAtom_get_PropDouble (
			System.IntPtr atom,
			int kind,
			int index);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern double NAtom_get_PropDouble_64 (
			System.IntPtr atom,
			int kind,
			int index);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropDouble (
			System.IntPtr atom,
			int kind,
			int index,
			double value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropDouble_64 (
			System.IntPtr atom,
			int kind,
			int index,
			double value);
		/// <summary>
		/// A BSTR return is converted to a managed string and freed by the marshaller.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern string NAtom_get_PropString (
			System.IntPtr atom,
			int kind,
			int index);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern string NAtom_get_PropString_64 (
			System.IntPtr atom,
			int kind,
			int index);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropString (
			System.IntPtr atom,
			int kind,
			int index,
			string value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropString_64 (
			System.IntPtr atom,
			int kind,
			int index,
			string value);
		/// <summary>
		/// Both buffer and size are written by native code through out parameters.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_get_PropData (
			System.IntPtr atom,
			int kind,
			int index,
			out System.IntPtr buffer,
			out int size);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_get_PropData_64 (
			System.IntPtr atom,
			int kind,
			int index,
			out System.IntPtr buffer,
			out int size);
		/// <summary>
		/// The byte array is passed with an explicit length, matching SetDataProp.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropData (
			System.IntPtr atom,
			int kind,
			int index,
			byte[] data,
			int dataLength);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropData_64 (
			System.IntPtr atom,
			int kind,
			int index,
			byte[] data,
			int dataLength);
		/// <summary>
		/// Returns a raw pointer stored under the given kind and index.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_get_PropIntPtr (
			System.IntPtr atom,
			int kind,
			int index);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_get_PropIntPtr_64 (
			System.IntPtr atom,
			int kind,
			int index);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_set_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropIntPtr (
			System.IntPtr atom,
			int kind,
			int index,
			System.IntPtr value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_set_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_PropIntPtr_64 (
			System.IntPtr atom,
			int kind,
			int index,
			System.IntPtr value);
		/// <summary>
		/// Named getters replace the index with a UTF-16 name.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_get_NamedIntPtr (
			System.IntPtr atom,
			int kind,
			string name);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern System.IntPtr NAtom_get_NamedIntPtr_64 (
			System.IntPtr atom,
			int kind,
			string name);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_set_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_NamedIntPtr (
			System.IntPtr atom,
			int kind,
			string name,
			System.IntPtr value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_set_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_NamedIntPtr_64 (
			System.IntPtr atom,
			int kind,
			string name,
			System.IntPtr value);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NAtom_get_NamedInt32 (
			System.IntPtr atom,
			int kind,
			string name);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NAtom_get_NamedInt32_64 (
			System.IntPtr atom,
			int kind,
			string name);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_set_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_NamedInt32 (
			System.IntPtr atom,
			int kind,
			string name,
			int value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_set_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_NamedInt32_64 (
			System.IntPtr atom,
			int kind,
			string name,
			int value);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern double NAtom_get_NamedDouble (
			System.IntPtr atom,
			int kind,
			string name);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern double NAtom_get_NamedDouble_64 (
			System.IntPtr atom,
			int kind,
			string name);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_set_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_NamedDouble (
			System.IntPtr atom,
			int kind,
			string name,
			double value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_set_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_NamedDouble_64 (
			System.IntPtr atom,
			int kind,
			string name,
			double value);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_get_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern string NAtom_get_NamedString (
			System.IntPtr atom,
			int kind,
			string name);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_get_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern string NAtom_get_NamedString_64 (
			System.IntPtr atom,
			int kind,
			string name);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_set_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_NamedString (
			System.IntPtr atom,
			int kind,
			string name,
			string value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_set_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_set_NamedString_64 (
			System.IntPtr atom,
			int kind,
			string name,
			string value);
		/// <summary>
		/// Searches within flags, index and count for a pointer value and returns an int.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetIndexOfItem", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NAtom_GetIndexOfItem (
			System.IntPtr atom,
			int flags,
			int index,
			int count,
			System.IntPtr value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetIndexOfItem", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NAtom_GetIndexOfItem_64 (
			System.IntPtr atom,
			int flags,
			int index,
			int count,
			System.IntPtr value);
		/// <summary>
		/// A bool return uses the default 4-byte BOOL marshalling, where non-zero means true. value
		/// is passed by reference for native code to read and overwrite.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetInt32 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			ref int value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetInt32_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			ref int value);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetDouble (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			ref double value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetDouble_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			ref double value);
		/// <summary>
		/// Document-scoped getters take both the atom and a document pointer; strings return as
		/// BSTRs.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern string NAtom_GetString (
			System.IntPtr atom,
			System.IntPtr document,
			int kind);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern string NAtom_GetString_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind);
		/// <summary>
		/// Indexed item getters add an index and pass the value by reference.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetIndexedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetIndexedItemInt32 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			int index,
			ref int value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetIndexedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetIndexedItemInt32_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			int index,
			ref int value);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetIndexedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetIndexedItemDouble (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			int index,
			ref double value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetIndexedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetIndexedItemDouble_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			int index,
			ref double value);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetIndexedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern string NAtom_GetIndexedItemString (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			int index);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetIndexedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern string NAtom_GetIndexedItemString_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			int index);
		/// <summary>
		/// The allocator delegate is marshalled as a function pointer that native code calls to
		/// obtain the pinned array.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetArrFromIndexedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_GetArrFromIndexedInt32 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			int defaultValue,
			ArrayPinCallback allocator);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetArrFromIndexedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_GetArrFromIndexedInt32_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			int defaultValue,
			ArrayPinCallback allocator);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetArrFromIndexedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_GetArrFromIndexedDouble (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			double defaultValue,
			ArrayPinCallback allocator);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetArrFromIndexedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_GetArrFromIndexedDouble_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			double defaultValue,
			ArrayPinCallback allocator);
		/// <summary>
		/// The callback may run several times, once per block of strings.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_EnumIndexedString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_EnumIndexedString (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			StringArrayFillCallback callback);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_EnumIndexedString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_EnumIndexedString_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			StringArrayFillCallback callback);
		/// <summary>
		/// Mapped item getters look up a UTF-16 key.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetMappedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetMappedItemInt32 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			string key,
			ref int value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetMappedItemInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetMappedItemInt32_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			string key,
			ref int value);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetMappedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetMappedItemDouble (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			string key,
			ref double value);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetMappedItemDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern bool NAtom_GetMappedItemDouble_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			string key,
			ref double value);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetMappedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern string NAtom_GetMappedItemString (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			string key);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetMappedItemString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern string NAtom_GetMappedItemString_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			string key);
		/// <summary>
		/// defaultValue is passed along with the callback that receives the map entries.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_EnumMappedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_EnumMappedInt32 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			int defaultValue,
			ValueMapFillCallback callback);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_EnumMappedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_EnumMappedInt32_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			int defaultValue,
			ValueMapFillCallback callback);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_EnumMappedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_EnumMappedDouble (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			double defaultValue,
			ValueMapFillCallback callback);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_EnumMappedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_EnumMappedDouble_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			double defaultValue,
			ValueMapFillCallback callback);
		/// <summary>
		/// Uses the six-argument callback because string values need their own length table.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_EnumMappedString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_EnumMappedString (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			StringMapFillCallback callback);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_EnumMappedString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_EnumMappedString_64 (
			System.IntPtr atom,
			System.IntPtr document,
			int kind,
			StringMapFillCallback callback);
		/// <summary>
		/// All three trailing parameters are by reference, so values flow into native code and
		/// back.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetArrayData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_GetArrayData (
			System.IntPtr atom,
			int flags,
			int index,
			int count,
			int options,
			ref System.IntPtr dataPointer,
			ref int size,
			ref int stride);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetArrayData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_GetArrayData_64 (
			System.IntPtr atom,
			int flags,
			int index,
			int count,
			int options,
			ref System.IntPtr dataPointer,
			ref int size,
			ref int stride);
		/// <summary>
		/// op is marshalled as the underlying integer of the ArrayOpKind enum.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_FindArrayOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_FindArrayOpAtoms (
			System.IntPtr atom,
			int index,
			int count,
			ArrayOpKind op,
			System.IntPtr target,
			string text);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_FindArrayOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_FindArrayOpAtoms_64 (
			System.IntPtr atom,
			int index,
			int count,
			ArrayOpKind op,
			System.IntPtr target,
			string text);
		/// <summary>
		/// Static list form with the context in place of an atom.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_GetListData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_GetListData (
			System.IntPtr context,
			int count,
			ArrayOpKind op,
			System.IntPtr target,
			int flags,
			int options,
			ref System.IntPtr dataPointer,
			ref int size,
			ref int stride);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_GetListData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void NAtom_GetListData_64 (
			System.IntPtr context,
			int count,
			ArrayOpKind op,
			System.IntPtr target,
			int flags,
			int options,
			ref System.IntPtr dataPointer,
			ref int size,
			ref int stride);
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NAtom_FindListOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern void NAtom_FindListOpAtoms (
			System.IntPtr context,
			int count,
			ArrayOpKind op,
			System.IntPtr target,
			string text);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NAtom_FindListOpAtoms", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[ return: MarshalAs ( UnmanagedType.BStr ) ]
		public static extern void NAtom_FindListOpAtoms_64 (
			System.IntPtr context,
			int count,
			ArrayOpKind op,
			System.IntPtr target,
			string text);
		/// <summary>
		/// Shared by the int and double map readers; the element width of the values table depends
		/// on which enumeration function calls it.
		/// </summary>
		internal delegate bool ValueMapFillCallback (
			int capacity,
			int count,
			System.IntPtr keys,
			System.IntPtr keyLengths,
			System.IntPtr values);
		/// <summary>
		/// Adds valueLengths parallel to values, for map values that are strings.
		/// </summary>
		internal delegate bool StringMapFillCallback (
			int capacity,
			int count,
			System.IntPtr keys,
			System.IntPtr keyLengths,
			System.IntPtr values,
			System.IntPtr valueLengths);
	}
	/// <summary>
	/// total sets the array size, start is the position of this block and count is the number of
	/// strings in it.
	/// </summary>
	internal delegate bool StringArrayFillCallback (
		int total,
		int start,
		int count,
		System.IntPtr strings,
		System.IntPtr lengths);
	/// <summary>
	/// Receives a buffer address and a length; this is the callback type of both the stream and the
	/// layer array constructors.
	/// </summary>
	internal delegate void StreamReadCallback (
		System.IntPtr buffer,
		int length);
}
