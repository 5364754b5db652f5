/// <summary>
/// Serves native calls on a managed Stream held by a StreamMemoryCopier, with the operation and its
/// values packed in a raw argument block described by an array of type codes. One entry point finds
/// the copier through the dispatcher from the pointer in the first argument slot, and the other
/// receives it directly. Both check the signature and then pass to InvokeStreamCore. The block
/// holds a pointer, an Int32 operation code, then that operation's values, and results are written
/// to a separate buffer. Calls return 0 on success, E_INVALIDARG when the shape is wrong, and
/// E_FAIL when no copier is found or the stream throws.
/// </summary>
internal static class StreamInterop {
    private const int E_INVALIDARG = -2147024809;
    private const int E_FAIL = -2147467259;
    public static int InvokeStream(NativeCallDispatcher dispatcher, nint args, NativeArray[] argTypes, nint result, NativeArray[] resultTypes) {
        if (!SignatureHelpers.HasSignature(args, argTypes)) {
            return E_INVALIDARG;
        }
        // The first pointer-sized slot identifies the object, and a lookup that yields nothing or
        // another type gives E_FAIL.
        StreamMemoryCopier copier = dispatcher.GetObject((NativeContext2)8, NativeInterop.ReadIntPtrAt(args)) as StreamMemoryCopier;
        if (copier == null) {
            return E_FAIL;
        }
        return InvokeStreamCore(copier, args, argTypes, result, resultTypes);
    }
    public static int InvokeStream(StreamMemoryCopier copier, nint args, NativeArray[] argTypes, nint result, NativeArray[] resultTypes) {
        if (!SignatureHelpers.HasSignature(args, argTypes)) {
            return E_INVALIDARG;
        }
        return InvokeStreamCore(copier, args, argTypes, result, resultTypes);
    }
    private static int InvokeStreamCore(StreamMemoryCopier copier, nint args, NativeArray[] argTypes, nint result, NativeArray[] resultTypes) {
        // Slot 0 must have type code 128 and slot 1 type code 7; these are the pointer and the
        // operation code read below.
        if (args == System.IntPtr.Zero || argTypes == null || argTypes.Length < 2 || argTypes[0] != (NativeArray)128 || argTypes[1] != (NativeArray)7) {
            return E_INVALIDARG;
        }
        try {
            int pointerSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(nint));
            int operation = NativeInterop.ReadInt32At(args, pointerSize);
            // Operation values start right after the pointer and the Int32, with no padding: 12
            // bytes in on a 64-bit process and 8 bytes in on a 32-bit one.
            int offset = pointerSize + System.Runtime.InteropServices.Marshal.SizeOf(typeof(int));
            switch (operation) {
            case 0:
            case 1:
            case 13:
            case 14:
                // Operations 0, 1, 13 and 14 are property pairs. With two argument types they read
                // length, position, read timeout or write timeout into the result. With three they
                // set the same property from the third value and return nothing.
                if (argTypes.Length == 2) {
                    if (result == System.IntPtr.Zero || resultTypes == null || resultTypes.Length != 1) {
                        return E_INVALIDARG;
                    }
                    switch (operation) {
                    case 0:
                        // Length and position need result type code 9 and are written as Int64,
                        // while the timeouts need code 7 and are written as Int32.
                        if (resultTypes[0] != (NativeArray)9) {
                            return E_INVALIDARG;
                        }
                        NativeInterop.WriteInt64At(result, copier.GetStream().Length);
                        break;
                    case 1:
                        if (resultTypes[0] != (NativeArray)9) {
                            return E_INVALIDARG;
                        }
                        NativeInterop.WriteInt64At(result, copier.GetStream().Position);
                        break;
                    case 13:
                        if (resultTypes[0] != (NativeArray)7) {
                            return E_INVALIDARG;
                        }
                        NativeInterop.WriteInt32At(result, copier.GetStream().ReadTimeout);
                        break;
                    case 14:
                        if (resultTypes[0] != (NativeArray)7) {
                            return E_INVALIDARG;
                        }
                        NativeInterop.WriteInt32At(result, copier.GetStream().WriteTimeout);
                        break;
                    }
                    break;
                }
                if (resultTypes != null && resultTypes.Length != 0 || argTypes.Length != 3) {
                    return E_INVALIDARG;
                }
                switch (operation) {
                case 0:
                    if (argTypes[2] != (NativeArray)9) {
                        return E_INVALIDARG;
                    }
                    copier.GetStream().SetLength(NativeInterop.ReadInt64At(args, offset));
                    break;
                case 1:
                    if (argTypes[2] != (NativeArray)9) {
                        return E_INVALIDARG;
                    }
                    copier.GetStream().Position = NativeInterop.ReadInt64At(args, offset);
                    break;
                case 13:
                    if (argTypes[2] != (NativeArray)7) {
                        return E_INVALIDARG;
                    }
                    copier.GetStream().ReadTimeout = NativeInterop.ReadInt32At(args, offset);
                    break;
                case 14:
                    if (argTypes[2] != (NativeArray)7) {
                        return E_INVALIDARG;
                    }
                    copier.GetStream().WriteTimeout = NativeInterop.ReadInt32At(args, offset);
                    break;
                }
                break;
            case 2:
            case 3:
            case 4:
            case 12:
                // CanSeek, CanRead, CanWrite and CanTimeout are returned as one byte, 1 for true
                // and 0 for false, and take no values.
                if (result == System.IntPtr.Zero || resultTypes == null || resultTypes.Length != 1 || resultTypes[0] != (NativeArray)1 || argTypes.Length != 2) {
                    return E_INVALIDARG;
                }
                bool flag;
                switch (operation) {
                case 2:
                    flag = copier.GetStream().CanSeek;
                    break;
                case 3:
                    flag = copier.GetStream().CanRead;
                    break;
                case 4:
                    flag = copier.GetStream().CanWrite;
                    break;
                case 12:
                    flag = copier.GetStream().CanTimeout;
                    break;
                default:
                    return E_INVALIDARG;
                }
                NativeInterop.WriteByteAt(result, (byte)(flag ? 1 : 0));
                break;
            case 5:
            case 6:
                // Close and Flush take no values and return none. After Close, further stream
                // calls throw and so return E_FAIL.
                if (resultTypes != null && resultTypes.Length != 0 || argTypes.Length != 2) {
                    return E_INVALIDARG;
                }
                switch (operation) {
                case 5:
                    copier.GetStream().Close();
                    break;
                case 6:
                    copier.GetStream().Flush();
                    break;
                }
                break;
            case 7:
                if (result == System.IntPtr.Zero || resultTypes == null || resultTypes.Length != 1 || resultTypes[0] != (NativeArray)9 || argTypes.Length != 4 || argTypes[2] != (NativeArray)9 || argTypes[3] != (NativeArray)7) {
                    return E_INVALIDARG;
                }
                // The seek origin is the Int32 that follows the Int64 offset, 8 bytes later, and
                // it is cast without a range check. Any exception from Seek becomes E_FAIL.
                long position = copier.GetStream().Seek(NativeInterop.ReadInt64At(args, offset), (System.IO.SeekOrigin)NativeInterop.ReadInt32At(args, offset + System.Runtime.InteropServices.Marshal.SizeOf(typeof(long))));
                NativeInterop.WriteInt64At(result, position);
                break;
            case 8:
                if (result == System.IntPtr.Zero || resultTypes == null || resultTypes.Length != 1 || resultTypes[0] != (NativeArray)9 || argTypes.Length != 4 || argTypes[2] != (NativeArray)132 || argTypes[3] != (NativeArray)9) {
                    return E_INVALIDARG;
                }
                // Reading goes through the copier with a native buffer pointer and an Int64 count
                // placed one pointer size after it. The count the copier returns is written back.
                long bytesRead = copier.ReadIntoMemory(NativeInterop.ReadIntPtrAt(args, offset), NativeInterop.ReadInt64At(args, offset + System.Runtime.InteropServices.Marshal.SizeOf(typeof(nint))));
                NativeInterop.WriteInt64At(result, bytesRead);
                break;
            case 9:
                if (result == System.IntPtr.Zero || resultTypes == null || resultTypes.Length != 1 || resultTypes[0] != (NativeArray)7 || argTypes.Length != 2) {
                    return E_INVALIDARG;
                }
                // ReadByte's -1 at end of stream is passed through unchanged as the Int32 result.
                NativeInterop.WriteInt32At(result, copier.GetStream().ReadByte());
                break;
            case 10:
                if (resultTypes != null && resultTypes.Length != 0 || (argTypes.Length != 4 || argTypes[2] != (NativeArray)132 || argTypes[3] != (NativeArray)9)) {
                    return E_INVALIDARG;
                }
                // Writing also goes through the copier, with the same pointer-then-count layout as
                // reading, and returns nothing.
                copier.WriteFromMemory(NativeInterop.ReadIntPtrAt(args, offset), NativeInterop.ReadInt64At(args, offset + System.Runtime.InteropServices.Marshal.SizeOf(typeof(nint))));
                break;
            case 11:
                if (resultTypes != null && resultTypes.Length != 0 || (argTypes.Length != 3 || argTypes[2] != (NativeArray)4)) {
                    return E_INVALIDARG;
                }
                copier.GetStream().WriteByte(NativeInterop.ReadByteAt(args, offset));
                break;
            default:
                return E_INVALIDARG;
            }
        } catch {
            return E_FAIL;
        }
        return 0;
    }
}
