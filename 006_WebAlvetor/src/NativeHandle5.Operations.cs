/*
 * Wraps a native handle and forwards each operation to a native entry point, choosing the 32-bit
 * or the 64-bit variant by checking Product.Uses32Bit on every call and passing the same handle
 * either way. Most methods call ErrorThrower.Default() before the native call. The boolean,
 * nullable boolean and date setters turn their value into a string and store it through
 * SetStringValue. The static CreateFromNative builds managed wrappers from raw native pointers,
 * copies native arrays into managed ones and hands the Frames kind to NullableHelper.ExportFrames.
 * It reports failure as a null result plus an error string and disposes every wrapper it created
 * in its finally block.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Internal;
using WebAlvetor.IG.Internal.Gecko;
using System.Runtime.InteropServices;
using System.Collections;

internal partial struct NativeHandle5 : IStateCommittable, IValidatable
{
    /// <summary>
    /// Passes an int to SetInfoInt on 32-bit or SetInfoInt64Bit otherwise; field and name go
    /// through unchanged, as in SetLong and SetDouble.
    /// </summary>
    public void SetInt(int field, string name, int value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetInfoInt(handle, field, name, value);
        }
        else
        {
            NativeMethods.SetInfoInt64Bit(handle, field, name, value);
        }
    }

    /// <summary>
    /// A long goes to SetInfoInt64 on 32-bit and to SetInfoInt6464 on 64-bit.
    /// </summary>
    public void SetLong(int field, string name, long value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetInfoInt64(handle, field, name, value);
        }
        else
        {
            NativeMethods.SetInfoInt6464(handle, field, name, value);
        }
    }

    public void SetDouble(int field, string name, double value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetInfoDouble(handle, field, name, value);
        }
        else
        {
            NativeMethods.SetInfoDouble64(handle, field, name, value);
        }
    }

    /// <summary>
    /// Stores the boolean as one of two resolved strings; SetNullableBool uses the same two
    /// strings, so true and false read back identically from either setter.
    /// </summary>
    public void SetBool(int field, string name, bool value)
    {
        this.SetStringValue(field, name, value ? ManifestStrings.ResolveString(-42061333) : ManifestStrings.ResolveString(-42046743));
    }

    public void SetNullableBool(int field, string name, bool? value)
    {
        // Null maps to a third resolved string, so a missing value is stored distinctly rather
        // than as false.
        this.SetStringValue(field, name, value == null ? ManifestStrings.ResolveString(-42295679) : value.Value ? ManifestStrings.ResolveString(-42061333) : ManifestStrings.ResolveString(-42046743));
    }

    public void SetDateTime(int field, string name, DateTime value)
    {
        // The date is stored as text, formatted by Utilities.FormatDateWithOffset.
        this.SetStringValue(field, name, Utilities.FormatDateWithOffset(value));
    }

    public void Release()
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.Clear(handle);
        }
        else
        {
            NativeMethods.Clear64(handle);
        }
    }

    /// <summary>
    /// Wraps the pointer from get_Encryption in an EncryptionHandle with false as its first
    /// argument, the same pattern GetInfo and GetNativeRef use.
    /// </summary>
    public EncryptionHandle GetSnapshot()
    {
        return new EncryptionHandle(false, (Product.Uses32Bit ? NativeMethods.get_Encryption(handle) : NativeMethods.get_Encryption64(handle)));
    }

    /// <summary>
    /// Passes this handle first and the other handle second to Append; the other struct is only
    /// read for its handle.
    /// </summary>
    public void CopyFrom(NativeHandle5 other)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.Append(handle, other.handle);
        }
        else
        {
            NativeMethods.Append64(handle, other.handle);
        }
    }

    /// <summary>
    /// The string goes directly to put_Options.
    /// </summary>
    public void LoadUrl(string value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.put_Options(handle, value);
        }
        else
        {
            NativeMethods.put_Options64(handle, value);
        }
    }

    /// <summary>
    /// The string goes directly to put_Units.
    /// </summary>
    public void RunScript(string value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.put_Units(handle, value);
        }
        else
        {
            NativeMethods.put_Units64(handle, value);
        }
    }

    /// <summary>
    /// Reads get_TopDown, the same native property SetEnabled writes.
    /// </summary>
    public bool IsLoaded()
    {
        return Product.Uses32Bit ? NativeMethods.get_TopDown(handle) : NativeMethods.get_TopDown64(handle);
    }

    /// <summary>
    /// Writes put_TopDown; unlike most setters here it does not call ErrorThrower.Default first.
    /// </summary>
    public void SetEnabled(bool value)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.put_TopDown(handle, value);
        }
        else
        {
            NativeMethods.put_TopDown64(handle, value);
        }
    }

    public DocumentHandle GetInfo()
    {
        return new DocumentHandle(false, (Product.Uses32Bit ? NativeMethods.get_Soup(handle) : NativeMethods.get_Soup64(handle)));
    }

    /// <summary>
    /// Reads get_ColorSpace, the value SetFlags writes.
    /// </summary>
    public int GetSize()
    {
        return Product.Uses32Bit ? NativeMethods.get_ColorSpace(handle) : NativeMethods.get_ColorSpace64(handle);
    }

    public void SetFlags(int value)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.put_ColorSpace(handle, value);
        }
        else
        {
            NativeMethods.put_ColorSpace64(handle, value);
        }
    }

    /// <summary>
    /// Calls put_FontStore with two zero pointers and wraps the pointer it returns in a
    /// NativeFontStore.
    /// </summary>
    public NativeFontStore GetNativeRef()
    {
        return new NativeFontStore(false, (Product.Uses32Bit ? NativeMethods.put_FontStore(handle, IntPtr.Zero, IntPtr.Zero) : NativeMethods.put_FontStore64(handle, IntPtr.Zero, IntPtr.Zero)));
    }

    /// <summary>
    /// The store's handle is copied into a local and passed by ref, so any value the native side
    /// writes back lands in storeHandle, not in store.
    /// </summary>
    public void Attach(NativeFontStore store, GeckoWorker.StringCallback callback)
    {
        IntPtr storeHandle = store.GetHandle();
        if (Product.Uses32Bit)
        {
            NativeMethods.put_FontStore(handle, ref storeHandle, callback);
        }
        else
        {
            NativeMethods.put_FontStore64(handle, ref storeHandle, callback);
        }
    }

    /// <summary>
    /// values, start and count go to RemapPagesIntArray without checks here, so the caller keeps
    /// start and count inside the array.
    /// </summary>
    public void SetArray(int[] values, int start, int count, bool flag)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.RemapPagesIntArray(handle, values, start, count, flag);
        }
        else
        {
            NativeMethods.RemapPagesIntArray64(handle, values, start, count, flag);
        }
    }

    public void SetName(string name)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.MakeFieldsUnique(handle, name);
        }
        else
        {
            NativeMethods.MakeFieldsUnique64(handle, name);
        }
    }

    /// <summary>
    /// The path is canonicalized by reference before the native call, so RenderSave receives the
    /// canonical form; error is filled by the native side.
    /// </summary>
    public void ExecuteCommand(string path, bool flag, NativeCallback callback, out string error)
    {
        PathUtilities.CanonicalizePath(ref path);
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.RenderSave(handle, path, flag, callback, out error);
        }
        else
        {
            NativeMethods.RenderSave64(handle, path, flag, callback, out error);
        }
    }

    /// <summary>
    /// result, resultLength, extra and error come back from RenderGetData; the returned pointers
    /// are handed to the caller and not released here.
    /// </summary>
    public void ReadBuffer(string format, bool flag, byte[] data, int length, out IntPtr result, out int resultLength, out IntPtr extra, out string error)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.RenderGetData(handle, format, flag, data, length, out result, out resultLength, out extra, out error);
        }
        else
        {
            NativeMethods.RenderGetData64(handle, format, flag, data, length, out result, out resultLength, out extra, out error);
        }
    }

    /// <summary>
    /// Passes the rectangle and the bitmap pointer to RenderGetBitmap.
    /// </summary>
    public void ReadText(int x, int y, int width, int height, IntPtr bitmap, out string error)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.RenderGetBitmap(handle, x, y, width, height, bitmap, out error);
        }
        else
        {
            NativeMethods.RenderGetBitmap64(handle, x, y, width, height, bitmap, out error);
        }
    }

    /// <summary>
    /// Returns the stream's data pointer and length straight from the native call, without calling
    /// ErrorThrower.Default first.
    /// </summary>
    public void GetHandles(out IntPtr data, out ulong length)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.GetUnderlyingStreamData(handle, out data, out length);
        }
        else
        {
            NativeMethods.GetUnderlyingStreamData64(handle, out data, out length);
        }
    }

    /// <summary>
    /// Reads GetPatternID, the value SetLimit writes through PutPatternID.
    /// </summary>
    public int GetCapacity()
    {
        return Product.Uses32Bit ? NativeMethods.GetPatternID(handle) : NativeMethods.GetPatternID64(handle);
    }

    public void SetLimit(int value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.PutPatternID(handle, value);
        }
        else
        {
            NativeMethods.PutPatternID64(handle, value);
        }
    }

    /// <summary>
    /// Static: uses the handle from NativeHandleHolder, not an instance handle; the native call
    /// fills the reader through its FillStringArray callback, and Values is read once the call
    /// returns.
    /// </summary>
    public static string[] GetNames(out string error)
    {
        AtomHandle.StringArrayReader reader = new AtomHandle.StringArrayReader();
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.GetExporters(NativeHandleHolder.GetHandle(), new AtomHandle.StringArrayFillCallback(reader.FillStringArray), out error);
        }
        else
        {
            NativeMethods.GetExporters64(NativeHandleHolder.GetHandle(), new AtomHandle.StringArrayFillCallback(reader.FillStringArray), out error);
        }
        return reader.Values;
    }



    /// <summary>
    /// Each pointer argument is optional; a zero pointer leaves its wrapper or array null. The kind
    /// chooses the export; only Frames produces a result.
    /// </summary>
    public static string CreateFromNative(NativeImportKind kind, IntPtr documentPtr, int index, IntPtr streamPtr, IntPtr objectPtr, IntPtr rectPtr, IntPtr transformPtr, IntPtr intsPtr, int intCount, IntPtr doublesPtr, int doubleCount, IntPtr stringsPtr, int stringCount, IntPtr handlesPtr, int handleCount, out string error)
    {
        PooledSource document = null;
        int[] ints;
        StreamObject stream = null;
        IndirectObject indirect = null;
        XRect2 rect = null;
        AffineTransform transform = null;
        try
        {
            // The document is created first so the other wrappers can be bound to it, but it is
            // initialized with its native handle only after they are built.
            if (documentPtr != IntPtr.Zero)
            {
                document = new PooledSource();
            }
            if (streamPtr != IntPtr.Zero)
            {
                // The as cast yields null when the created object is not a StreamObject; that case
                // is caught by the check below.
                stream = ObjectFactory.CreateObject(new NativeThingHandle(streamPtr), document.IndirectObjectStore) as StreamObject;
            }
            if (objectPtr != IntPtr.Zero)
            {
                indirect = ObjectFactory.CreateObject(new NativeThingHandle(objectPtr), document.IndirectObjectStore);
            }
            if (rectPtr != IntPtr.Zero)
            {
                rect = new XRect2(new NativeRect(false, rectPtr), null, document);
            }
            if (transformPtr != IntPtr.Zero)
            {
                transform = new AffineTransform(new NativeHandle(false, transformPtr), document);
            }
            if (document != null)
            {
                document.Initialize(new NativeHandle5(false, documentPtr), null);
            }
            // A non-zero pointer whose wrapper came out null ends the call with a resolved error
            // string and a null result; the finally block still disposes anything already created.
            if (stream == null && streamPtr != IntPtr.Zero || indirect == null && objectPtr != IntPtr.Zero)
            {
                error = ManifestStrings.ResolveString(-42295579);
                return null;
            }
            ints = null;
            if (intsPtr != IntPtr.Zero)
            {
                // Copies intCount ints from native memory; the same pattern follows for the
                // doubles and the handles.
                ints = new int[intCount];
                NativeInterop.CopyArray(intsPtr, ints, 0, intCount);
            }
            double[] betweenCoords = null;
            if (doublesPtr != IntPtr.Zero)
            {
                betweenCoords = new double[doubleCount];
                NativeInterop.CopyArray(doublesPtr, betweenCoords, 0, doubleCount);
            }
            string[] names = null;
            if (stringsPtr != IntPtr.Zero)
            {
                names = new string[stringCount];
                // Each string pointer sits at IntPtr.Size times its index; on 64-bit the third
                // string's pointer is read at byte offset 16.
                for (int ex = 0; ex < stringCount; ex++)
                {
                    IntPtr ptr = NativeInterop.ReadIntPtrAt(stringsPtr, IntPtr.Size * ex);
                    names[ex] = NativeInterop.ReadUnicodeString(ptr);
                }
            }
            IntPtr[] handles = null;
            if (handlesPtr != IntPtr.Zero)
            {
                handles = new IntPtr[handleCount];
                NativeInterop.CopyArray(handlesPtr, handles, 0, handleCount);
            }
            if (kind == NativeImportKind.Frames)
            {
                // intCount above 4 guards the read of ints[4]. If bit 0x8 is set, ints[4] | 0x10
                // is written back to native memory at byte offset 16. The managed copy is not
                // changed, so with ints[4] equal to 0x8 the native value becomes 0x18 while
                // ExportFrames still receives 0x8.
                if (intCount > 4 && ints != null && (ints[4] & 0x8) != 0)
                {
                    NativeInterop.WriteInt32At(intsPtr, Marshal.SizeOf(typeof(int)) * 4, ints[4] | 0x10);
                }
                return NullableHelper.ExportFrames(document, index, stream, indirect, rect, transform, ints, betweenCoords, names, handles, out error);
            }
        }
        catch (Exception exception)
        {
            // Any exception becomes the error message with a null result.
            error = exception.Message;
            return null;
        }
        finally
        {
            // The wrappers are disposed after ExportFrames returns and on every error path.
            if (document != null) { document.Dispose(); }
            if (stream != null) { stream.Dispose(); }
            if (indirect != null) { indirect.Dispose(); }
            if (rect != null) { rect.Dispose(); }
            if (transform != null) { transform.Dispose(); }
        }

        // Reached only for kinds other than Frames.
        error = ManifestStrings.ResolveString(-42295594);
        return null;
    }

    /// <summary>
    /// Collects native doubles in one of two modes: into the fixed buffer at position when buffer
    /// is set, or else appended to items.
    /// </summary>
    private sealed class NativeBufferReader
    {
        public double[] buffer;

        public int position;

        public string paramName;

        public IList<double> items;

        internal void ReadFromNative(IntPtr source, int count)
        {
            // A zero or negative count reads nothing and leaves position unchanged.
            if (count < 1)
            {
                return;
            }
            if (this.buffer != null)
            {
                // With Length 10, position 8 and count 3, 11 exceeds 10, so the call throws before
                // copying and position stays 8.
                if (this.position + count > this.buffer.Length)
                {
                    // The exception names paramName, or a resolved default when paramName is null.
                    throw new ArgumentOutOfRangeException(this.paramName ?? ManifestStrings.ResolveString(-42295785), ManifestStrings.ResolveString(-42295709));
                }
                NativeInterop.CopyArray(source, this.buffer, this.position, count);
                this.position += count;
                return;
            }
            // List mode reads each double at byte offset size times i, so the third value is read
            // at offset 16.
            int size = Marshal.SizeOf(typeof(double));
            for (int i = 0; i < count; i++)
            {
                double item = NativeInterop.ReadDoubleAt(source, size * i);
                this.items.Add(item);
            }
        }
    }
}
