/*
 * Wraps one native object pointer in a value type and forwards each operation to a native library,
 * choosing the 32-bit or 64-bit export on every call from Product.Uses32Bit. The referencing
 * constructor registers the pointer with NativeHandleHolder, and Commit deletes the native object
 * and then releases that registration, so those two calls bracket the lifetime of a referenced
 * handle. Property accessors address values by an integer key and index. String properties come
 * back through a RawWriteCallback into a DeferredText accumulator, not through a return value. The
 * nested NativeMethods class holds the DllImport declarations, with each entry point declared once
 * for each DLL.
 */
#pragma warning disable 0169, 0414, 0420

using System;
using System.Runtime.InteropServices;
using WebAlvetor.IG;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
internal partial struct NativeThingHandle : IStateCommittable, IValidatable {
  /// <summary>
  /// The raw native pointer is the only state. Equality, hashing and every native call use it as
  /// is. Zero means empty (see IsSatisfied), and Utilities.InvalidPointer() marks an invalid handle
  /// (see IsInvalid).
  /// </summary>
  nint handle;
  /// <summary>
  /// Registers the pointer with NativeHandleHolder so the holder counts it as referenced. Commit
  /// later calls ReleaseReference with the same pointer value, balancing this AddReference.
  /// </summary>
  internal NativeThingHandle(nint pointer) {
    handle = pointer;
    NativeHandleHolder.AddReference(handle);
  }
  /// <summary>
  /// The bool is never read; it only selects this overload. This constructor stores the pointer
  /// without calling AddReference, whether true or false is passed.
  /// </summary>
  internal NativeThingHandle(bool unreferenced, nint pointer) {
    handle = pointer;
  }
  /// <summary>
  /// Static, so it does not touch any instance pointer. It frees a data pointer through the native
  /// library, passing the holder's global handle from NativeHandleHolder.GetHandle() as the owner.
  /// </summary>
  public static void FreeData(nint data) {
   // ErrorThrower.Default() runs before the native call here and in the property, info, atom,
   // stream and font wrappers below. The plain getters, SetVersion, SetExtLevel and Commit go
   // straight to the export without it.
   ErrorThrower.Default();
    // Both branches call the same native entry point name, one in each DLL. A DllImport target is
    // resolved on its first call, so only the DLL matching Product.Uses32Bit is loaded by these
    // wrappers.
    if (Product.Uses32Bit) {
      NativeMethods.FreeData(NativeHandleHolder.GetHandle(), data);
      return;
    }
    NativeMethods.FreeData64(NativeHandleHolder.GetHandle(), data);
  }
  /// <summary>
  /// True only when the pointer is zero. A default(NativeThingHandle) therefore reports true,
  /// because its field starts at zero.
  /// </summary>
  public bool IsSatisfied() {
    return handle == IntPtr.Zero;
  }
  /// <summary>
  /// Compares against Utilities.InvalidPointer() rather than zero, so this check and IsSatisfied
  /// are separate: a handle can fail both.
  /// </summary>
  public bool IsInvalid() {
    return handle == Utilities.InvalidPointer();
  }
  /// <summary>
  /// Formatting is left entirely to Utilities.FormatPointer; no native call is made.
  /// </summary>
  public string ToText() {
    return Utilities.FormatPointer(handle);
  }
  /// <summary>
  /// Returns the stored pointer without any native call and without changing the NativeHandleHolder
  /// reference count.
  /// </summary>
  internal nint GetRawPointer() {
    return handle;
  }
  /// <summary>
  /// The type test makes null and any other type return false. A boxed NativeThingHandle is unboxed
  /// and compared with the == operator, so only the raw pointers matter.
  /// </summary>
  public override bool Equals(object obj) {
    return obj is NativeThingHandle && this==(NativeThingHandle) obj;
  }
  /// <summary>
  /// Hashes the raw pointer, which matches operator ==. Handles that are equal there always land in
  /// the same hash bucket.
  /// </summary>
  public override int GetHashCode() {
    return handle.GetHashCode();
  }
  /// <summary>
  /// Pointer identity only. Two handles with different pointers compare unequal here even if both
  /// wrap the same native object; AreEqual is the check that looks through to the unwrapped object.
  /// </summary>
  public static bool operator == (NativeThingHandle first, NativeThingHandle second) {
    return first.handle == second.handle;
  }
  public static bool operator != (NativeThingHandle first, NativeThingHandle second) {
  return !(first.handle == second.handle);
  }
  /// <summary>
  /// Compares by the unwrapped native object, not by the stored pointer. Zero and zero gives true,
  /// and zero against non-zero gives false either way round. For two non-zero handles,
  /// GetUnwrappedObject is called on both (two native calls) and the results are compared. Example:
  /// pointers 0x10 and 0x20 that both unwrap to 0x99 are AreEqual but not ==.
  /// </summary>
  public static bool AreEqual(NativeThingHandle first, NativeThingHandle second) {
    if (!first.IsSatisfied()) return !second.IsSatisfied() && first.GetUnwrappedObject() == second.GetUnwrappedObject();
    return second.IsSatisfied();
  }
  /// <summary>
  /// Deletes the native object through the matching export and then releases the NativeHandleHolder
  /// reference. Both steps run on the stored pointer value, so the holder sees the same value that
  /// AddReference received.
  /// </summary>
  public void Commit() {
    // The native delete happens first; ReleaseReference on the holder runs only after it returns.
    if (Product.Uses32Bit) {
      NativeMethods.Delete(handle);
  } else {
  NativeMethods.Delete64(handle);
  }
  NativeHandleHolder.ReleaseReference(handle);
  }
  /// <summary>
  /// Returns a second native pointer obtained from the wrapped object. AreEqual relies on this
  /// value to decide equality across different handles.
  /// </summary>
  public nint GetUnwrappedObject() {
      if (!Product.Uses32Bit) {
        return NativeMethods.GetUnwrappedObject64(handle);
    } else {
        return NativeMethods.GetUnwrappedObject(handle);
      }
  }
  /// <summary>
  /// Like the other getters, this tests Product.Uses32Bit and returns the export's int unchanged,
  /// with no ErrorThrower call and no validation of the handle.
  /// </summary>
  public int GetId() {
      if (!Product.Uses32Bit) {
        return NativeMethods.GetId64(handle);
    } else {
        return NativeMethods.GetId(handle);
      }
  }
  /// <summary>
  /// Reads the native generation number through the platform-matching export and returns it
  /// unchanged.
  /// </summary>
  public int GetGeneration() {
      if (!Product.Uses32Bit) {
        return NativeMethods.GetGeneration64(handle);
    } else {
        return NativeMethods.GetGeneration(handle);
      }
  }
  /// <summary>
  /// GetVersion and SetVersion form a plain get/set pair on the native object; no value range is
  /// checked on this side.
  /// </summary>
  public int GetVersion() {
      if (!Product.Uses32Bit) {
        return NativeMethods.GetVersion64(handle);
    } else {
        return NativeMethods.GetVersion(handle);
      }
  }
  /// <summary>
  /// Writes the version straight through to the native object. Any int is forwarded as given, and
  /// ErrorThrower is not called first.
  /// </summary>
  public void SetVersion(int version) {
    if (Product.Uses32Bit) {
        NativeMethods.SetVersion(handle, version);
  } else {
    NativeMethods.SetVersion64(handle, version);
    }
  }
  /// <summary>
  /// The two ref arguments carry the caller's values into the native call, and the native side may
  /// overwrite them. The native bool result is returned as is, so the caller decides what a false
  /// return means for the values.
  /// </summary>
  public bool TryGetExtLevel(ref int baseVersion, ref int extLevel) {
    if (!Product.Uses32Bit) {
      return NativeMethods.TryGetExtLevel64(handle, ref baseVersion, ref extLevel);
  } else {
    return NativeMethods.TryGetExtLevel(handle, ref baseVersion, ref extLevel);
    }
  }
  /// <summary>
  /// Passes both levels to the native setter in the same order that TryGetExtLevel reads them.
  /// </summary>
  public void SetExtLevel(int baseVersion, int extLevel) {
    if (Product.Uses32Bit) {
      NativeMethods.SetExtLevel(handle, baseVersion, extLevel);
  } else {
    NativeMethods.SetExtLevel64(handle, baseVersion, extLevel);
    }
  }
  /// <summary>
  /// Returns the native int as is, not a bool. Callers must do any zero or non-zero test
  /// themselves.
  /// </summary>
  public int IsAlive() {
      if (!Product.Uses32Bit) {
        return NativeMethods.GetAlive64(handle);
    } else {
        return NativeMethods.GetAlive(handle);
      }
  }
  /// <summary>
  /// The native type value is a 64-bit long from either DLL. It is wrapped in PackedValue instead
  /// of being returned raw.
  /// </summary>
  public PackedValue GetObjectType() {
      return new PackedValue(Product.Uses32Bit ? NativeMethods.GetType(handle) : NativeMethods.GetType64(handle));
  }
  /// <summary>
  /// Returns the native object's own hash value. This is separate from GetHashCode, which hashes
  /// only the pointer.
  /// </summary>
  public int GetHash() {
      if (!Product.Uses32Bit) {
        return NativeMethods.GetHash64(handle);
    } else {
        return NativeMethods.GetHash(handle);
      }
  }
  /// <summary>
  /// Only the atom's raw pointer from atom.GetHandle() crosses to native code; the AtomHandle
  /// itself stays on the managed side.
  /// </summary>
  public void SetAtom(AtomHandle atom) {
   ErrorThrower.Default();
    if (Product.Uses32Bit) {
      NativeMethods.SetAtom(handle, atom.GetHandle());
    } else {
    NativeMethods.SetAtom64(handle, atom.GetHandle());
    }
  }
  /// <summary>
  /// Both strings are marshaled as null-terminated UTF-16 (LPWStr) for the duration of the call.
  /// </summary>
  public void SetInfo(string key, string value) {
   ErrorThrower.Default();
    if (Product.Uses32Bit) {
      NativeMethods.SetInfo(handle, key, value);
  } else {
    NativeMethods.SetInfo64(handle, key, value);
    }
  }
  /// <summary>
  /// Property writes are addressed by an integer key and an index within that key. The value is
  /// forwarded unchanged.
  /// </summary>
  public void SetPropInt32(int key, int index, int value) {
   ErrorThrower.Default();
    if (Product.Uses32Bit) {
      NativeMethods.SetPropInt32(handle, key, index, value);
  } else {
    NativeMethods.SetPropInt32_64(handle, key, index, value);
    }
  }
  /// <summary>
  /// Reads the key and index through GetPropInt32 and treats any non-zero value as present.
  /// Example: a stored 0 gives false, while 1 or -1 gives true.
  /// </summary>
  public bool HasProp(int key, int index) {
    return GetPropInt32(key, index) != 0;
  }
  /// <summary>
  /// Maps true to 1 and false to 0, so a later HasProp on the same key and index reads the flag
  /// back.
  /// </summary>
  public void SetPropBool(int key, int index, bool value) {
    SetPropInt32(key, index, value ? 1 : 0);
  }
  /// <summary>
  /// The capacity sizes the accumulator up front. The native call streams the text into it through
  /// the callback, and its own BSTR return is discarded. The using block disposes the accumulator
  /// only after BuildText has produced the result.
  /// </summary>
  public DeferredText GetPropString(int key, int index, int options, int capacity) {
    using (DeferredText.TextAccumulator accumulator = new DeferredText.TextAccumulator(capacity)) {
   ErrorThrower.Default();
    if (Product.Uses32Bit) {
      // The delegate is created for this call only, and the marshaler keeps it alive until the
      // native call returns. The state argument is zero because the accumulator is reached through
      // the bound delegate instead.
      NativeMethods.GetPropString(handle, key, index, options, new RawWriteCallback(accumulator.WriteRaw), IntPtr.Zero);
    } else {
      NativeMethods.GetPropString64(handle, key, index, options, new RawWriteCallback(accumulator.WriteRaw), IntPtr.Zero);
    }
      // Finish is called on the accumulator before BuildText, after all callback writes have
      // arrived.
      accumulator.Finish();
      return accumulator.BuildText();
    }
  }
  /// <summary>
  /// The value is marshaled as a null-terminated UTF-16 string and is valid only during the call.
  /// </summary>
  public void SetPropString(int key, int index, string value) {
   ErrorThrower.Default();
 if (Product.Uses32Bit) {
      NativeMethods.SetPropString(handle, key, index, value);
  } else {
    NativeMethods.SetPropString64(handle, key, index, value);
    }
  }
  /// <summary>
  /// The options argument is fixed at 0. The native side fills the data pointer and length, and
  /// this wrapper passes both out without copying or freeing anything.
  /// </summary>
  public void GetPropData(int key, int index, out nint data, out int length) {
   ErrorThrower.Default();
    if (Product.Uses32Bit) {
   NativeMethods.GetPropData(handle, key, index, 0, out data, out length);
  } else {
    NativeMethods.GetPropData64(handle, key, index, 0, out data, out length);
    }
  }
  /// <summary>
  /// The byte array is marshaled as a pointer to its elements. The length is passed separately, so
  /// it may be smaller than data.Length.
  /// </summary>
  public void SetPropData(int key, int index, byte[] data, int length) {
   ErrorThrower.Default();
    if (Product.Uses32Bit) {
      NativeMethods.SetPropData(handle, key, index, data, length);
  } else {
    NativeMethods.SetPropData64(handle, key, index, data, length);
    }
  }
  /// <summary>
  /// Raw-pointer variant of the same export. The memory at data must stay valid for length units
  /// until the call returns.
  /// </summary>
  public void SetPropData(int key, int index, nint data, int length) {
   ErrorThrower.Default();
    if (Product.Uses32Bit) {
      NativeMethods.SetPropData(handle, key, index, data, length);
  } else {
    NativeMethods.SetPropData64(handle, key, index, data, length);
    }
  }
  /// <summary>
  /// Static, and it works on an atom rather than on this handle. The deleteThing flag is forwarded
  /// unchanged to the native clear-and-delete call.
  /// </summary>
  public static void ClearDecompressedStream(AtomHandle atom, bool deleteThing) {
   ErrorThrower.Default();
    if (Product.Uses32Bit) {
      NativeMethods.ClearDecompressedStreamAndDelete(atom.GetHandle(), deleteThing);
    } else {
    NativeMethods.ClearDecompressedStreamAndDelete64(atom.GetHandle(), deleteThing);
    }
  }
  /// <summary>
  /// Clears the stream's raw data on the native object held by this handle.
  /// </summary>
  public void ClearStreamRawData() {
   ErrorThrower.Default();
    if (Product.Uses32Bit) {
  NativeMethods.ClearStreamRawData(handle);
  } else {
      NativeMethods.ClearStreamRawData64(handle);
    }
  }
  /// <summary>
  /// Reads the private pointer of the other font handle directly, which is allowed within the same
  /// type. The font name comes back as a BSTR that the marshaler converts to a string and frees.
  /// </summary>
  public void GetFontInfo(NativeThingHandle font, AtomHandle atom, int flags, out int fontType, out int encoding, out string name) {
   ErrorThrower.Default();
    if (Product.Uses32Bit) {
      NativeMethods.GetFontInfo(handle, font.handle, atom.GetHandle(), flags, out fontType, out encoding, out name);
  } else {
    NativeMethods.GetFontInfo64(handle, font.handle, atom.GetHandle(), flags, out fontType, out encoding, out name);
    }
  }
 /// <summary>
 /// SuppressUnmanagedCodeSecurity skips the per-call code-access security stack walk that .NET
 /// Framework otherwise runs for each of these native calls.
 /// </summary>
 [System.Security.SuppressUnmanagedCodeSecurity]
 private static class NativeMethods {
/// <summary>
/// Every declaration shares these settings. ExactSpelling stops the runtime from searching for A or
/// W suffixed names. SetLastError stores the native error code for Marshal.GetLastWin32Error. Cdecl
/// means the caller cleans the stack.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_FreeData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void FreeData(nint owner, nint data);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_FreeData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void FreeData64(nint owner, nint data);
/// <summary>
/// The string is passed as a null-terminated UTF-16 pointer. The returned value is a native pointer
/// that this class does not wrap or register.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_NewFromString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint NewFromString(nint owner, [MarshalAs(UnmanagedType.LPWStr)]string value);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_NewFromString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint NewFromString64(nint owner, [MarshalAs(UnmanagedType.LPWStr)]string value);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_NewFromTypeCode", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint NewFromTypeCode(nint owner, int key);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_NewFromTypeCode", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint NewFromTypeCode64(nint owner, int key);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_Delete", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void Delete(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_Delete", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void Delete64(nint thing);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_UnwrappedObject", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint GetUnwrappedObject(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_UnwrappedObject", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint GetUnwrappedObject64(nint thing);
/// <summary>
/// Takes two object pointers and an int of flags and returns an int result; this class does not
/// interpret it.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_Compare", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int Compare(nint thing, nint other, int flags);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_Compare", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int Compare64(nint thing, nint other, int flags);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_Clone", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint Clone(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_Clone", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint Clone64(nint thing);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_Transcode", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint Transcode(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_Transcode", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint Transcode64(nint thing);
/// <summary>
/// The ID, generation, version and ext-level exports below back the matching instance getters and
/// setters above.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_ID", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetId(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_ID", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetId64(nint thing);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_Gen", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetGeneration(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_Gen", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetGeneration64(nint thing);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_Version", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetVersion(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_Version", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetVersion64(nint thing);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_set_Version", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetVersion(nint thing, int version);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_set_Version", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetVersion64(nint thing, int version);
/// <summary>
/// A bool return uses default P/Invoke marshaling as a 4-byte Win32 BOOL, where any non-zero value
/// becomes true. The ref ints are passed by address so the native side can write them.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_AdbeExtLevel", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool TryGetExtLevel(nint thing, ref int baseVersion, ref int extLevel);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_AdbeExtLevel", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool TryGetExtLevel64(nint thing, ref int baseVersion, ref int extLevel);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_set_AdbeExtLevel", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetExtLevel(nint thing, int baseVersion, int extLevel);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_set_AdbeExtLevel", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetExtLevel64(nint thing, int baseVersion, int extLevel);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_Alive", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetAlive(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_Alive", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetAlive64(nint thing);
/// <summary>
/// Returns a 64-bit long from both DLLs. GetObjectType wraps it in PackedValue.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_Type", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern long GetType(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_Type", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern long GetType64(nint thing);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_Hash", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetHash(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_Hash", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetHash64(nint thing);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_Atom", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint GetAtom(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_Atom", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint GetAtom64(nint thing);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_set_Atom", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetAtom(nint thing, nint atom);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_set_Atom", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetAtom64(nint thing, nint atom);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_CopyData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int CopyData(nint source, nint destination);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_CopyData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int CopyData64(nint source, nint destination);
/// <summary>
/// The returned BSTR is converted to a managed string and freed by the marshaler. The delegate
/// argument is marshaled as a native function pointer.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_GetInfo", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string GetInfo(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string key, NativeCallDispatcher.DispatchCallback mode);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_GetInfo", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string GetInfo64(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string key, NativeCallDispatcher.DispatchCallback mode);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_SetInfo", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetInfo(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string key, [MarshalAs(UnmanagedType.LPWStr)]string value);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_SetInfo", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetInfo64(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string key, [MarshalAs(UnmanagedType.LPWStr)]string value);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_PropInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetPropInt32(nint thing, int key, int index);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_PropInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern int GetPropInt32_64(nint thing, int key, int index);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_set_PropInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetPropInt32(nint thing, int key, int index, int value);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_set_PropInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetPropInt32_64(nint thing, int key, int index, int value);
/// <summary>
/// The writer delegate receives the property text in pieces, and the state pointer is passed
/// through to it. The instance GetPropString ignores this export's BSTR return.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_PropString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string GetPropString(nint thing, int key, int index, int options, NativeThingHandle.RawWriteCallback writer, nint state);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_PropString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string GetPropString64(nint thing, int key, int index, int options, NativeThingHandle.RawWriteCallback writer, nint state);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_set_PropString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetPropString(nint thing, int key, int index, [MarshalAs(UnmanagedType.LPWStr)]string value);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_set_PropString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetPropString64(nint thing, int key, int index, [MarshalAs(UnmanagedType.LPWStr)]string value);
/// <summary>
/// Both outputs are written by the native side. The data pointer refers to memory this declaration
/// neither copies nor frees.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_PropData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void GetPropData(nint thing, int key, int index, int options, out nint data, out int length);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_PropData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void GetPropData64(nint thing, int key, int index, int options, out nint data, out int length);
/// <summary>
/// Two overloads share the NThing_set_PropData entry point. This one marshals a managed byte array,
/// and the next pair takes an already native pointer.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_set_PropData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetPropData(nint thing, int key, int index, byte[] data, int length);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_set_PropData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetPropData64(nint thing, int key, int index, byte[] data, int length);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_set_PropData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetPropData(nint thing, int key, int index, nint data, int length);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_set_PropData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void SetPropData64(nint thing, int key, int index, nint data, int length);
/// <summary>
/// Parameters go in as one UTF-16 string, and the result comes back as a BSTR converted and freed
/// by the marshaler.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_InvokeMethod", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string InvokeMethod(nint thing, int key, int index, int flags, [MarshalAs(UnmanagedType.LPWStr)]string parameters);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_InvokeMethod", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string InvokeMethod64(nint thing, int key, int index, int flags, [MarshalAs(UnmanagedType.LPWStr)]string parameters);
/// <summary>
/// The callback is marshaled as a function pointer, and the context and state pointers are
/// forwarded to native code unchanged.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_EnumeratePageContent", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string EnumeratePageContent(nint thing, NativeCallback callback, nint context, nint state, int flags);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_EnumeratePageContent", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string EnumeratePageContent64(nint thing, NativeCallback callback, nint context, nint state, int flags);
/// <summary>
/// Two overload pairs share NThing_GetStreamRawData. This one receives both pointers as out values,
/// and the pair below passes caller-chosen pointers by value.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_GetStreamRawData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern uint GetStreamRawData(nint thing, out nint dictionary, out nint data);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_GetStreamRawData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern uint GetStreamRawData64(nint thing, out nint dictionary, out nint data);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_GetStreamRawData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern uint GetStreamRawData(nint thing, nint dictionary, nint data);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_GetStreamRawData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern uint GetStreamRawData64(nint thing, nint dictionary, nint data);
/// <summary>
/// The bool argument is marshaled as a 4-byte BOOL by default, so false arrives as 0 and true as 1.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_ClearDecompressedStreamAndDelete", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void ClearDecompressedStreamAndDelete(nint atom, bool deleteThing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_ClearDecompressedStreamAndDelete", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void ClearDecompressedStreamAndDelete64(nint atom, bool deleteThing);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_ClearStreamRawData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void ClearStreamRawData(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_ClearStreamRawData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void ClearStreamRawData64(nint thing);
/// <summary>
/// The name is returned through an out BSTR that the marshaler converts to a string and then frees.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_GetFontInfo", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void GetFontInfo(nint thing, nint font, nint atom, int flags, out int fontType, out int encoding, [MarshalAs(UnmanagedType.BStr)]out string name);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_GetFontInfo", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern void GetFontInfo64(nint thing, nint font, nint atom, int flags, out int fontType, out int encoding, [MarshalAs(UnmanagedType.BStr)]out string name);
/// <summary>
/// The rect argument points to caller-supplied memory that the native side fills. The bool result
/// uses 4-byte BOOL marshaling, like the other box getters below.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_MediaBox", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetMediaBox(nint thing, nint rect);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_MediaBox", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetMediaBox64(nint thing, nint rect);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_CropBox", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetCropBox(nint thing, nint rect);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_CropBox", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetCropBox64(nint thing, nint rect);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_TrimBox", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetTrimBox(nint thing, nint rect);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_TrimBox", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetTrimBox64(nint thing, nint rect);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_ArtBox", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetArtBox(nint thing, nint rect);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_ArtBox", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetArtBox64(nint thing, nint rect);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_BleedBox", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetBleedBox(nint thing, nint rect);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_BleedBox", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetBleedBox64(nint thing, nint rect);
/// <summary>
/// The optimize flag and the int level are forwarded unchanged; no range is checked on this side.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_CompressFlate", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool CompressFlate(nint thing, bool optimize, int level);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_CompressFlate", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool CompressFlate64(nint thing, bool optimize, int level);
/// <summary>
/// Returns a double straight from native code, with no conversion.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_UserUnit", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern double GetUserUnit(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_UserUnit", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern double GetUserUnit64(nint thing);
/// <summary>
/// Returns a renderer pointer. Each Render declaration below takes a renderer pointer argument of
/// the same kind.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_RenderInit", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint RenderInit(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_RenderInit", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint RenderInit64(nint thing);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_RenderSave", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderSave(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string parameters, nint renderer);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_RenderSave", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderSave64(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string parameters, nint renderer);
/// <summary>
/// Besides the BSTR result, the native side reports a length, a data pointer and a release pointer
/// through out parameters.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_RenderData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderData(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string parameters, nint renderer, out int length, out nint data, out nint release);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_RenderData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderData64(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string parameters, nint renderer, out int length, out nint data, out nint release);
/// <summary>
/// Reports width, height and stride through out values. RenderBitmap then takes a left, top, width
/// and height region plus a bits pointer to write into.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_GetRenderBitmapInfo", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string GetRenderBitmapInfo(nint thing, nint renderer, out int width, out int height, out int stride);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_GetRenderBitmapInfo", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string GetRenderBitmapInfo64(nint thing, nint renderer, out int width, out int height, out int stride);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_RenderBitmap", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderBitmap(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string parameters, nint renderer, int left, int top, int width, int height, nint bits);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_RenderBitmap", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderBitmap64(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string parameters, nint renderer, int left, int top, int width, int height, nint bits);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_GetRenderBitmapInfoDL", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string GetRenderBitmapInfoDL(nint thing, nint renderer, nint displayList, out int width, out int height, out int stride);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_GetRenderBitmapInfoDL", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string GetRenderBitmapInfoDL64(nint thing, nint renderer, nint displayList, out int width, out int height, out int stride);
/// <summary>
/// The DL exports work as a set: RenderCaptureDL produces a display list pointer, the DL info and
/// render calls consume it, and RenderDisposeDL takes only that pointer.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_RenderCaptureDL", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderCaptureDL(nint thing, nint renderer, out nint displayList);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_RenderCaptureDL", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderCaptureDL64(nint thing, nint renderer, out nint displayList);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_RenderDisposeDL", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderDisposeDL(nint displayList);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_RenderDisposeDL", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderDisposeDL64(nint displayList);
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_RenderBitmapFromDL", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderBitmapFromDL(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string parameters, nint renderer, nint displayList, int left, int top, int width, int height, nint bits);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_RenderBitmapFromDL", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
[return: MarshalAs(UnmanagedType.BStr)]
public static extern string RenderBitmapFromDL64(nint thing, [MarshalAs(UnmanagedType.LPWStr)]string parameters, nint renderer, nint displayList, int left, int top, int width, int height, nint bits);
/// <summary>
/// Returns a native pointer for the base font; nothing on the managed side wraps or registers it.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_BaseFont", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint GetBaseFont(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_BaseFont", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern nint GetBaseFont64(nint thing);
/// <summary>
/// The bool result is marshaled as a 4-byte BOOL by default.
/// </summary>
[DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_get_Vertical", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetVertical(nint thing);
[DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_get_Vertical", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
public static extern bool GetVertical64(nint thing);
}
  /// <summary>
  /// Signature of the writer passed to the native GetPropString. The length is a 64-bit long on
  /// both platforms. The state pointer is whatever the native call received, which the instance
  /// GetPropString sets to zero.
  /// </summary>
  internal delegate int RawWriteCallback(nint data, long length, int flags, nint state);
}
