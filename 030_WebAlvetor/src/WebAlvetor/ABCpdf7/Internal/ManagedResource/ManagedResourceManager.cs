/*
 * Keeps one registry of managed objects that native code creates, uses and frees through Invoke.
 * Each object is keyed by a resource type plus a pointer-sized value. Invoke picks a handler by
 * ResourceType; each handler checks the MarshalType lists that describe the raw input and output
 * blocks, reads and writes those blocks with Marshal at computed offsets, and turns every outcome
 * into an HRESULT instead of an exception. The handlers and GetResource/SetResource share _dict
 * under lock(this). An entry must be added, by New or SetResource, before Delete or Invoke can
 * find it.
 */
using System;

using System.Collections.Generic;



namespace WebAlvetor.ABCpdf7.Internal.ManagedResource
{
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using WebAlvetor.FlashWrite;

    /// <summary>
    /// Only the static Instance field creates an object of this class, since the constructor is
    /// private.
    /// </summary>
    internal sealed class ManagedResourceManager
    {
        /// <summary>
        /// Returned by Invoke for a ResourceType it has no handler for. The unchecked cast keeps
        /// the bit pattern of the hex literal, which yields a negative Int32 as failing HRESULTs
        /// are.
        /// </summary>
        private const Int32 HRESULT_E_NOINTERFACE = unchecked((Int32)0x80004002);

        /// <summary>
        /// Maps a (type, pointer) key to the object registered for it. SortedDictionary compares
        /// keys through ResourceKey.CompareTo, so two keys match only when both pointer and type
        /// are equal. Every read and write of it takes lock(this).
        /// </summary>
        private SortedDictionary<ResourceKey, Object> _dict;

        private ManagedResourceManager()
        {
            _dict = new SortedDictionary<ResourceKey, Object>();
        }

        /// <summary>
        /// Returns the object stored under this type and pointer, or null when there is none; the
        /// entry stays in place.
        /// </summary>
        public Object GetResource(ResourceType type, IntPtr ptr)
        {
            ResourceKey key = new ResourceKey(type, ptr);

            Object resource;

            lock(this)
                _dict.TryGetValue(key, out resource);

            return resource;
        }

        /// <summary>
        /// Stores resource under the key and returns the object it replaced, or null. Unlike the
        /// New commands, which use Add and fail on a duplicate, this overwrites silently.
        /// </summary>
        public Object SetResource(ResourceType type, IntPtr ptr, Object resource)
        {
            ResourceKey key = new ResourceKey(type, ptr);

            Object prevResource;

            lock(this)
            {
                // Reading the old value and assigning inside one lock keeps another thread from
                // changing the entry in between, so the returned object is exactly the one
                // replaced.
                _dict.TryGetValue(key, out prevResource);
                _dict[key] = resource;
            }

            return prevResource;
        }

        /// <summary>
        /// paramList points to a packed block of input values whose kinds, in order, are given by
        /// typeList; outParamList points to the block results are written to, described by
        /// outTypeList. command selects New, Delete or Invoke within the chosen type's handler. The
        /// two count arguments are not read in the body; they only size the arrays for the
        /// marshaller (SizeParamIndex) when the call comes through a native function pointer, and
        /// the handlers go by each array's Length.
        /// </summary>
        public Int32 Invoke(
                            ResourceType type,
                            ResourceCommand command,
                            IntPtr paramList,
                            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)]
                                MarshalType[] typeList,
                            Int32 typeCount,
                            IntPtr outParamList,
                            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=7)]
                                MarshalType[] outTypeList,
                            Int32 outTypeCount
                           )
        {
            // A type outside these four gets E_NOINTERFACE. That is distinct from the E_INVALIDARG
            // the handlers return for a bad command or bad arguments.
            switch(type)
            {
                case ResourceType.HWnd:
                {
                    return ManageHWnd(command, paramList, typeList, outParamList, outTypeList);
                }

                case ResourceType.Random:
                {
                    return ManageRandom(command, paramList, typeList, outParamList, outTypeList);
                }

                case ResourceType.FormatProvider:
                {
                    return ManageFormatProvider(command, paramList, typeList, outParamList, outTypeList);
                }

                case ResourceType.AppConfig:
                {
                    return ManageAppConfig(command, paramList, typeList, outParamList, outTypeList);
                }

                default:
                {
                    return HRESULT_E_NOINTERFACE;
                }
            }
        }


        /// <summary>
        /// New creates a ContainerControl and hands back its window handle; Delete looks one up by
        /// handle and disposes it. The handle is both the value given to native code and the
        /// dictionary key, so the caller needs nothing else to refer to the window later.
        /// </summary>
        private Int32 ManageHWnd(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            switch(command)
            {
                case ResourceCommand.New:
                {
                    // New takes no inputs and exactly one IntPtr output, the slot the new handle
                    // is written to.
                    if(
                       outParamList == IntPtr.Zero || 
                       outTypeList == null || outTypeList.Length != 1 || outTypeList[0] != MarshalType.IntPtr ||
                       typeList != null && typeList.Length > 0
                      )
                    {
                        return NConstants.HRESULT_E_INVALIDARG;
                    }

                    ContainerControl cc;
                    try
                    {
                        // Reading cc.Handle makes Windows Forms create the native window if it
                        // does not exist yet, so the key holds a real handle. If Add throws
                        // because that handle is already registered, the catch returns E_FAIL and
                        // nothing is written to the output.
                        cc = new ContainerControl();
                        lock(this)
                            _dict.Add(new ResourceKey(ResourceType.HWnd, cc.Handle), cc);
                    }
                    catch
                    {
                        return NConstants.HRESULT_E_FAIL;
                    }
                    // Written only after registration succeeded, so the handle the caller receives
                    // is registered at that moment.
                    Marshal.WriteIntPtr(outParamList, cc.Handle);
                }
                break;

                case ResourceCommand.Delete:
                {
                    ResourceKey key;
                    Object resource;

                    // Delete takes one IntPtr input holding the handle and produces no outputs.
                    if(
                       paramList == IntPtr.Zero ||
                       typeList == null || typeList.Length != 1 || typeList[0] != MarshalType.IntPtr ||
                       outTypeList != null && outTypeList.Length > 0
                      )
                    {
                        return NConstants.HRESULT_E_INVALIDARG;
                    }

                    // The handle comes from the first slot of the input block and is paired with
                    // HWnd. An entry of another type under the same pointer value is not touched.
                    key = new ResourceKey(ResourceType.HWnd, Marshal.ReadIntPtr(paramList));

                    lock(this)
                    {
                        if(!_dict.TryGetValue(key, out resource))
                        {
                            return NConstants.HRESULT_E_FAIL;
                        }

                        // The entry is removed before the type check and Dispose. Even when the
                        // object is not a Control or Dispose throws, it is gone from the registry,
                        // and a second Delete on the same handle returns E_FAIL.
                        _dict.Remove(key);
                    }

                    Control control = resource as Control;

                    if(control == null)
                    {
                        return NConstants.HRESULT_E_FAIL;
                    }

                    try
                    {
                        // Disposing the control releases its window, so the handle no longer
                        // refers to a live window.
                        control.Dispose();
                    }
                    catch
                    {
                        return NConstants.HRESULT_E_FAIL;
                    }
                }
                break;

                default:
                {
                    return NConstants.HRESULT_E_INVALIDARG;
                }
            }

            // Reached only after a successful New or Delete; every failure path has already
            // returned.
            return NConstants.HRESULT_S_OK;
        }

        /// <summary>
        /// Handles Random objects that native code creates under a pointer value of its choice, may
        /// seed, fills native buffers from, and deletes. Inputs are read as packed fields with no
        /// padding: the key pointer first, then Int32 fields and pointers at the offsets computed
        /// below.
        /// </summary>
        unsafe private Int32 ManageRandom(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            switch(command)
            {
                case ResourceCommand.New:
                {
                    // New needs the key pointer as the first input and no outputs; a second input,
                    // if present, must be an Int32 seed.
                    if(
                       outTypeList != null && outTypeList.Length > 0 ||
                       (paramList == IntPtr.Zero || typeList == null || typeList.Length <= 0 || typeList[0] != MarshalType.IntPtr)
                      )
                    {
                        return NConstants.HRESULT_E_INVALIDARG;
                    }

                    try
                    {
                        Random r;

                        // One input builds a Random with the parameterless constructor. Two inputs
                        // use a fixed seed read right after the key pointer, so the same seed
                        // reproduces the same sequence. Example: with 8-byte pointers the seed is
                        // read at offset 8.
                        switch(typeList.Length)
                        {
                            case 1:
                                r = new Random();
                                break;
                            case 2:
                            {
                                if(typeList[1] != MarshalType.Int32)
                                {
                                    return NConstants.HRESULT_E_INVALIDARG;
                                }
                                r = new Random(Marshal.ReadInt32(paramList + NConstants.SizeOfIntPtr));
                            }
                            break;

                            default:
                                return NConstants.HRESULT_E_INVALIDARG;
                        }

                        // Add throws on a key already in use, and the catch turns that into
                        // E_FAIL, leaving the earlier Random in place.
                        lock(this)
                            _dict.Add(new ResourceKey(ResourceType.Random, Marshal.ReadIntPtr(paramList)), r);
                    }
                    catch
                    {
                        return NConstants.HRESULT_E_FAIL;
                    }
                }
                break;

                case ResourceCommand.Delete:
                {
                    ResourceKey key;
                    Object resource;

                    // Delete takes only the key pointer. The Random is dropped from the map; no
                    // disposal is involved.
                    if(
                       paramList == IntPtr.Zero || typeList == null || typeList.Length != 1 || typeList[0] != MarshalType.IntPtr ||
                       outTypeList != null && outTypeList.Length > 0
                      )
                    {
                        return NConstants.HRESULT_E_INVALIDARG;
                    }

                    key = new ResourceKey(ResourceType.Random, Marshal.ReadIntPtr(paramList));

                    lock(this)
                    {
                        if(!_dict.TryGetValue(key, out resource))
                        {
                            return NConstants.HRESULT_E_FAIL;
                        }

                        _dict.Remove(key);
                    }
                }
                break;

                case ResourceCommand.Invoke:
                {
                    ResourceKey key;
                    Object resource;
                    Random r;
                    Int32 opType;
                    IntPtr list;
                    Int32 listCount;

                    // Invoke needs at least four inputs, in this order: the key pointer; an Int32
                    // operation; the destination buffer, whose MarshalType carries the IntPtr flag
                    // plus the element type; and an Int32 element count. Operation 0 can take up
                    // to two more Int32 range bounds. There are no outputs, since results go into
                    // the buffer.
                    if(
                       outTypeList != null && outTypeList.Length > 0 ||
                       typeList == null || typeList.Length < 4 || typeList[0] != MarshalType.IntPtr || typeList[1] != MarshalType.Int32 || (typeList[2] & MarshalType.IntPtr) == 0 || typeList[3] != MarshalType.Int32
                      )
                    {
                        return NConstants.HRESULT_E_INVALIDARG;
                    }

                    // The lookup mirrors Delete: an unknown key gives E_FAIL.
                    key = new ResourceKey(ResourceType.Random, Marshal.ReadIntPtr(paramList));

                    lock(this)
                        if(!_dict.TryGetValue(key, out resource))
                        {
                            return NConstants.HRESULT_E_FAIL;
                        }

                    try
                    {
                        // Offsets into the packed input block: the operation is at SizeOfIntPtr,
                        // the buffer pointer at SizeOfIntPtr + 4, and the count at 2·SizeOfIntPtr
                        // + 4. Example with 8-byte pointers and 4-byte Int32: key at 0..7,
                        // operation at 8..11, buffer pointer at 12..19, count at 20..23, min at 24
                        // and max at 28.
                        Int32 offset2 = NConstants.SizeOfInt32;
                        Int32 offset1 = NConstants.SizeOfIntPtr + offset2;

                        list = Marshal.ReadIntPtr(paramList + offset1);
                        // A null buffer, or a count of zero or less, is rejected before anything
                        // is written.
                        if(list == IntPtr.Zero)
                        {
                            return NConstants.HRESULT_E_INVALIDARG;
                        }

                        listCount = Marshal.ReadInt32(paramList + (offset1 + NConstants.SizeOfIntPtr));
                        if(listCount <= 0)
                        {
                            return NConstants.HRESULT_E_INVALIDARG;
                        }

                        // The cast cannot fail for objects stored by New. An object of another
                        // class stored under this type through SetResource makes it throw, and the
                        // catch turns that into E_FAIL.
                        r = (Random)resource;
                        opType = Marshal.ReadInt32(paramList + NConstants.SizeOfIntPtr);

                        // Operation 0 fills the buffer with integers from Next in the element
                        // type's width, 1 fills bytes from 0 to 255, and 2 fills doubles from
                        // NextDouble. Any other value is an invalid argument.
                        switch(opType)
                        {
                            case 0:
                            {
                                Int32 min = 0;
                                Int32 max = 0;

                                // The number of inputs picks the Next overload: 4 means Next(), 5
                                // means Next(min) with min as the exclusive upper bound, and 6
                                // means Next(min, max); more than six is rejected. A negative min
                                // with 5 inputs, or min above max with 6, makes Next throw, and
                                // the call returns E_FAIL.
                                if(typeList.Length > 4)
                                {
                                    if(typeList[4] != MarshalType.Int32)
                                    {
                                        return NConstants.HRESULT_E_INVALIDARG;
                                    }
                                    min = Marshal.ReadInt32(paramList + (NConstants.SizeOfIntPtr * 2 + sizeof(Int32) * 2));

                                    if(typeList.Length > 5)
                                    {
                                        if(typeList.Length > 6)
                                        {
                                            return NConstants.HRESULT_E_INVALIDARG;
                                        }
                                        max = Marshal.ReadInt32(paramList + (NConstants.SizeOfIntPtr * 2 + sizeof(Int32) * 3));
                                    }
                                }

                                // Masking off the IntPtr flag leaves the element type, which fixes
                                // the stride: 2 bytes for WChar and Int16/UInt16, 1 for
                                // SByte/Byte, 4 for Int32/UInt32, and 8 for Int64/UInt64 and
                                // Double. Signed and unsigned types share a branch because only
                                // the bit pattern is written.
                                switch(typeList[2] & ~MarshalType.IntPtr)
                                {
                                    case MarshalType.WChar:
                                    {
                                        switch(typeList.Length)
                                        {
                                            case 4:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    // The cast keeps the low 16 bits of Next's Int32.
                                                    // Example: 70000 is stored as 70000 − 65536 = 4464.
                                                    Marshal.WriteInt16(list, (Int32)(sizeof(Char) * i), (Char)r.Next());
                                                }
                                            }
                                            break;

                                            case 5:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteInt16(list, (Int32)(sizeof(Char) * i), (Char)r.Next(min));
                                                }
                                            }
                                            break;

                                            case 6:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteInt16(list, (Int32)(sizeof(Char) * i), (Char)r.Next(min, max));
                                                }
                                            }
                                            break;

                                            default:
                                                return NConstants.HRESULT_E_INVALIDARG;
                                        }
                                    }
                                    break;

                                    case MarshalType.SByte:
                                    case MarshalType.Byte:
                                    {
                                        switch(typeList.Length)
                                        {
                                            case 4:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    // The cast keeps the low 8 bits, so bounds above 256
                                                    // wrap. Example: 300 is stored as 44.
                                                    Marshal.WriteByte(list, i, (Byte)r.Next());
                                                }
                                            }
                                            break;

                                            case 5:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteByte(list, i, (Byte)r.Next(min));
                                                }
                                            }
                                            break;

                                            case 6:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteByte(list, i, (Byte)r.Next(min, max));
                                                }
                                            }
                                            break;

                                            default:
                                                return NConstants.HRESULT_E_INVALIDARG;
                                        }
                                    }
                                    break;

                                    case MarshalType.Int16:
                                    case MarshalType.UInt16:
                                    {
                                        switch(typeList.Length)
                                        {
                                            case 4:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    // Values above 32767 wrap to negatives when cast to
                                                    // Int16. Example: 40000 becomes −25536.
                                                    Marshal.WriteInt16(list, (Int32)(sizeof(Int16) * i), (Int16)r.Next());
                                                }
                                            }
                                            break;

                                            case 5:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteInt16(list, (Int32)(sizeof(Int16) * i), (Int16)r.Next(min));
                                                }
                                            }
                                            break;

                                            case 6:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteInt16(list, (Int32)(sizeof(Int16) * i), (Int16)r.Next(min, max));
                                                }
                                            }
                                            break;

                                            default:
                                                return NConstants.HRESULT_E_INVALIDARG;
                                        }
                                    }
                                    break;

                                    case MarshalType.Int32:
                                    case MarshalType.UInt32:
                                    {
                                        switch(typeList.Length)
                                        {
                                            case 4:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    // No cast is needed. With 4 or 5 inputs the values
                                                    // are never negative, since Next() and Next(max)
                                                    // return non-negative numbers.
                                                    Marshal.WriteInt32(list, (Int32)(sizeof(Int32) * i), r.Next());
                                                }
                                            }
                                            break;

                                            case 5:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteInt32(list, (Int32)(sizeof(Int32) * i), r.Next(min));
                                                }
                                            }
                                            break;

                                            case 6:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteInt32(list, (Int32)(sizeof(Int32) * i), r.Next(min, max));
                                                }
                                            }
                                            break;

                                            default:
                                                return NConstants.HRESULT_E_INVALIDARG;
                                        }
                                    }
                                    break;

                                    case MarshalType.Int64:
                                    case MarshalType.UInt64:
                                    {
                                        switch(typeList.Length)
                                        {
                                            case 4:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    // Widening to Int64 keeps the value unchanged, so no
                                                    // element exceeds Int32.MaxValue.
                                                    Marshal.WriteInt64(list, (Int32)(sizeof(Int64) * i), (Int64)r.Next());
                                                }
                                            }
                                            break;

                                            case 5:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteInt64(list, (Int32)(sizeof(Int64) * i), (Int64)r.Next(min));
                                                }
                                            }
                                            break;

                                            case 6:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteInt64(list, (Int32)(sizeof(Int64) * i), (Int64)r.Next(min, max));
                                                }
                                            }
                                            break;

                                            default:
                                                return NConstants.HRESULT_E_INVALIDARG;
                                        }
                                    }
                                    break;

                                    case MarshalType.Double:
                                    {
                                        switch(typeList.Length)
                                        {
                                            case 4:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    // Marshal has no double writer, so the double's
                                                    // 8-byte bit pattern is written as an Int64. The
                                                    // doubles are whole numbers taken from Next.
                                                    Marshal.WriteInt64(list, sizeof(Double) * i, BitConverter.DoubleToInt64Bits((Double)r.Next()));
                                                }
                                            }
                                            break;

                                            case 5:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteInt64(list, sizeof(Double) * i, BitConverter.DoubleToInt64Bits((Double)r.Next(min)));
                                                }
                                            }
                                            break;

                                            case 6:
                                            {
                                                for(int i = 0; i < listCount; i++)
                                                {
                                                    Marshal.WriteInt64(list, (Int32)(sizeof(Double) * i), BitConverter.DoubleToInt64Bits((Double)r.Next(min, max)));
                                                }
                                            }
                                            break;

                                            default:
                                                return NConstants.HRESULT_E_INVALIDARG;
                                        }
                                    }
                                    break;

                                    default:
                                        return NConstants.HRESULT_E_INVALIDARG;
                                }
                            }
                            break;

                            case 1:
                            {
                                // Operation 1 takes exactly four inputs and accepts only the two
                                // listed buffer type combinations. It writes one byte per element
                                // from 0 to 255; 256 is passed because Next's bound is exclusive.
                                if(
                                   typeList.Length != 4 || 
                                   typeList[2] != (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.WChar) &&
                                   typeList[2] != (MarshalType.IntPtr | MarshalType.Byte)
                                  )
                                {
                                    return NConstants.HRESULT_E_INVALIDARG;
                                }

                                for(int i = 0; i < listCount; i++)
                                {
                                    Marshal.WriteByte(list, i, (Byte)r.Next(Byte.MaxValue + 1));
                                }
                            }
                            break;

                            case 2:
                            {
                                // Operation 2 takes exactly four inputs and this exact buffer type
                                // combination. It writes listCount doubles in [0, 1), 8 bytes
                                // each.
                                if(
                                   typeList.Length != 4 ||
                                   typeList[2] != (MarshalType.IntPtr | MarshalType.Byte | MarshalType.UInt32)
                                  )
                                {
                                    return NConstants.HRESULT_E_INVALIDARG;
                                }

                                for(int i = 0; i < listCount; i++)
                                {
                                    Marshal.WriteInt64(list, (Int32)(sizeof(Double) * i), BitConverter.DoubleToInt64Bits(r.NextDouble()));
                                }
                            }
                            break;

                            default:
                                return NConstants.HRESULT_E_INVALIDARG;
                        }
                    }
                    catch
                    {
                        // Exceptions from reading the block, from Next's bound checks or from the
                        // cast all end here. Elements written before the failure stay in the
                        // buffer.
                        return NConstants.HRESULT_E_FAIL;
                    }
                }
                break;

                default:
                {
                    return NConstants.HRESULT_E_INVALIDARG;
                }
            }

            return NConstants.HRESULT_S_OK;
        }

        /// <summary>
        /// Only Delete and Invoke are handled for format providers. Delete drops the entry stored
        /// under the FormatProvider type.
        /// </summary>
        unsafe private Int32 ManageFormatProvider(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            switch(command)
            {
                case ResourceCommand.Delete:
                {
                    ResourceKey key;
                    Object resource;

                    if(
                       paramList == IntPtr.Zero || typeList == null || typeList.Length != 1 || typeList[0] != MarshalType.IntPtr ||
                       outTypeList != null && outTypeList.Length > 0
                      )
                    {
                        return NConstants.HRESULT_E_INVALIDARG;
                    }

                    key = new ResourceKey(ResourceType.FormatProvider, Marshal.ReadIntPtr(paramList));

                    lock(this)
                    {
                        if(!_dict.TryGetValue(key, out resource))
                        {
                            return NConstants.HRESULT_E_FAIL;
                        }

                        _dict.Remove(key);
                    }
                }
                break;

                case ResourceCommand.Invoke:
                {
                    // Passes this manager and the raw blocks on unchanged, with no checks made
                    // here, and returns that call's result as is.
                    return FormatProviderResource.Invoke(this, paramList, typeList, outParamList, outTypeList);
                }

                default:
                {
                    return NConstants.HRESULT_E_INVALIDARG;
                }
            }

            return NConstants.HRESULT_S_OK;
        }

        /// <summary>
        /// Reads or writes an application setting by name through ConfigSettings.Instance; _dict is
        /// not used. The input block starts with an Int32 operation (0 to read, 1 to write),
        /// followed by a pointer to a null-terminated UTF-16 name. A write carries the value as a
        /// third input.
        /// </summary>
        unsafe private Int32 ManageAppConfig(ResourceCommand command, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            switch(command)
            {
                case ResourceCommand.Invoke:
                {
                    // Two inputs mean a read and three mean a write; the exact count is checked
                    // again once the operation is known.
                    if(
                       paramList == IntPtr.Zero || typeList == null || 
                       (typeList.Length != 2 && typeList.Length != 3 || typeList[0] != MarshalType.Int32 || typeList[1] != MarshalType.LPWStr)
                      )
                    {
                        return NConstants.HRESULT_E_INVALIDARG;
                    }

                    try
                    {
                        Int32 offset = NConstants.SizeOfInt32;

                        Int32 operation = Marshal.ReadInt32(paramList);
                        switch(operation)
                        {
                            case 0:
                            {
                                if(typeList.Length != 2)
                                {
                                    return NConstants.HRESULT_E_INVALIDARG;
                                }
                                // The name pointer follows the 4-byte operation. A null pointer
                                // gives a null string, which is reported as an invalid argument.
                                String propertyName = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList + offset));
                                if(propertyName == null)
                                {
                                    return NConstants.HRESULT_E_INVALIDARG;
                                }
                                return GetAppPreference(propertyName, outParamList, outTypeList);
                            }

                            case 1:
                            {
                                String propertyName = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList + offset));
                                if(propertyName == null)
                                {
                                    return NConstants.HRESULT_E_INVALIDARG;
                                }
                                return SetAppPreference(propertyName, paramList, typeList, outParamList, outTypeList);
                            }

                            default:
                                return NConstants.HRESULT_E_INVALIDARG;
                        }
                    }
                    catch
                    {
                        // Failures reading the block, and exceptions thrown by the settings store,
                        // become E_FAIL.
                        return NConstants.HRESULT_E_FAIL;
                    }
                }

                default:
                {
                    return NConstants.HRESULT_E_INVALIDARG;
                }
            }
        }

        /// <summary>
        /// Fills a two-slot output block: first an Int32 that is 1 if the setting was read and 0
        /// otherwise, then at offset 4 the value in the type outTypeList[1] asks for, Int32 or
        /// BSTR. The value slot is written even on a failed read, holding whatever Read left in its
        /// out argument.
        /// </summary>
        unsafe private Int32 GetAppPreference(String inPropertyName, IntPtr outParamList, MarshalType[] outTypeList)
        {
            if(
               outTypeList == null || outTypeList.Length != 2 || outTypeList[0] != MarshalType.Int32
              )
            {
                return NConstants.HRESULT_E_INVALIDARG;
            }

            Int32 offset = NConstants.SizeOfInt32;
            MarshalType type = outTypeList[1];
            switch(type)
            {
                case MarshalType.Int32:
                {
                    Int32 value;
                    Boolean result = ConfigSettings.Instance.Read(inPropertyName, out value);
                    Marshal.WriteInt32(outParamList, result ? 1 : 0);
                    Marshal.WriteInt32(outParamList + offset, value);
                }
                break;

                case MarshalType.BStr:
                {
                    String value;
                    Boolean result = ConfigSettings.Instance.Read(inPropertyName, out value);
                    Marshal.WriteInt32(outParamList, result ? 1 : 0);
                    // StringToBSTR allocates a new BSTR on each call. Nothing here frees it, so
                    // the native receiver owns it and must release it with SysFreeString.
                    Marshal.WriteIntPtr(outParamList + offset, Marshal.StringToBSTR(value));
                }
                break;

                default:
                    return NConstants.HRESULT_E_INVALIDARG;
            }

            return NConstants.HRESULT_S_OK;
        }

        /// <summary>
        /// Writes one setting and stores 1 or 0 in the single Int32 output to report whether Write
        /// succeeded. The value is the third input, after the Int32 operation and the name pointer.
        /// Example with 8-byte pointers: offset 4 + 8 = 12. Only Int32 and LPWStr values are
        /// accepted.
        /// </summary>
        unsafe private Int32 SetAppPreference(String inPropertyName, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            if(
               outTypeList == null || outTypeList.Length != 1 || outTypeList[0] != MarshalType.Int32 ||
               typeList.Length != 3
              )
            {
                return NConstants.HRESULT_E_INVALIDARG;
            }

            Int32 offset = NConstants.SizeOfIntPtr + NConstants.SizeOfInt32;
            MarshalType type = typeList[2];
            switch(type)
            {
                case MarshalType.Int32:
                {
                    Int32 value = Marshal.ReadInt32(paramList + offset);
                    Boolean result = ConfigSettings.Instance.Write(inPropertyName, value);
                    Marshal.WriteInt32(outParamList, result ? 1 : 0);
                }
                break;

                case MarshalType.LPWStr:
                {
                    String value = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList + offset));
                    Boolean result = ConfigSettings.Instance.Write(inPropertyName, value);
                    Marshal.WriteInt32(outParamList, result ? 1 : 0);
                }
                break;

                default:
                    return NConstants.HRESULT_E_INVALIDARG;
            }

            return NConstants.HRESULT_S_OK;
        }

        /// <summary>
        /// Dictionary key that pairs a resource type with a pointer value; equality and order come
        /// only from CompareTo.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct ResourceKey: IComparable<ResourceKey>
        {
            public ResourceKey(ResourceType type, IntPtr ptr)
            {
                Type = type;
                this.Ptr = ptr;
            }


            public ResourceType Type;
            public IntPtr Ptr;


            /// <summary>
            /// Orders by pointer first and only then by type. Entries sharing a pointer value lie
            /// next to each other yet stay distinct, with the enum order deciding between them.
            /// </summary>
            public Int32 CompareTo(ResourceKey other)
            {
                Int32 ptrComp = IntPtrComparer.Instance.Compare(Ptr, other.Ptr);
                if(ptrComp != 0)
                {
                    return ptrComp;
                }

                return (Type < other.Type) ? -1 : (Type > other.Type) ? 1 : 0;
            }
        }

        /// <summary>
        /// Same signature as Invoke, so Invoke can be wrapped in it. SizeParamIndex is zero-based:
        /// typeList takes its length from parameter 4 (typeCount) and outTypeList from parameter 7
        /// (outTypeCount).
        /// </summary>
        public delegate Int32 InvokeDelegate(
                                             ResourceType type,
                                             ResourceCommand command,
                                             IntPtr paramList, 
                                             [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)] 
                                                MarshalType[] typeList, 
                                             Int32 typeCount,
                                             IntPtr outParamList,
                                             [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=7)] 
                                                MarshalType[] outTypeList,
                                             Int32 outTypeCount
                                            );

        /// <summary>
        /// The single shared instance; every caller and every lock(this) goes through this object.
        /// </summary>
        public static readonly ManagedResourceManager Instance = new ManagedResourceManager();
    }
}
