/*
 * Lets native code format numbers and dates to strings, or parse strings back, through a managed
 * IFormatProvider held by a ManagedResourceManager. Invoke reads a packed parameter block: the
 * first slot is the resource handle and the second is a method number, 0 to format and 1 to parse.
 * It checks the MarshalType descriptors for that method, looks up the provider, and hands the
 * block to a short-lived struct that does the work. Format reads a raw value of the kind named by
 * typeList[2] and returns a BSTR. Parse reads a Unicode string and optional style flags and writes
 * the value in the layout named by outTypeList[0]. Each path returns an int status, 0 on success.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8;

namespace WebAlvetor.ABCpdf8.Internal.ManagedResource
{
    /// <summary>
    /// Holds only the provider for one call; Invoke builds a new instance per request, so nothing
    /// carries over between calls.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct FormatProviderResource
    {
        private FormatProviderResource(IFormatProvider provider)
        {
            m_provider = provider;
        }

        // Go from structure to members

        public static int Invoke(ManagedResourceManager manager, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            // Validate parameters

            if (paramList == IntPtr.Zero || typeList == null || typeList.Length < 3 || typeList.Length > 4 || typeList[0] != MarshalType.IntPtr || typeList[1] != MarshalType.Int32 ||
                outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 1)
            {
                // Reached for a null block, a missing out slot, fewer than three or more than four
                // input descriptors, more or less than one output descriptor, or a header that is
                // not a pointer followed by an Int32; every argument error returns this same code.
                return unchecked((int)0x80070057);
            }
            // The method number sits right after the handle, so its offset equals the pointer
            // size: 4 in a 32-bit process, 8 in a 64-bit one.
            int method = Marshal.ReadInt32(paramList, Marshal.SizeOf(typeof(IntPtr)));
            switch (method)
            {
                case 0: // Format
                    // && binds tighter than ||, so this reads as: a fourth descriptor, if present,
                    // must be a Unicode format string, and the single output must be a BSTR. The
                    // value's own type in typeList[2] is checked later, in Format.
                    if (typeList.Length >= 4 && typeList[3] != MarshalType.LPWStr || outTypeList[0] != MarshalType.BStr)
                    {
                        return unchecked((int)0x80070057);
                    }
                    break;
                case 1: // Parse
                    // Parse needs the input string in typeList[2] and, when a fourth descriptor
                    // exists, an Int32 holding style flags; the output type is checked inside
                    // Parse.
                    if (typeList[2] != MarshalType.LPWStr || typeList.Length >= 4 && typeList[3] != MarshalType.Int32)
                    {
                        return unchecked((int)0x80070057);
                    }
                    break;
                default:
                    // Unknown method numbers fail here, before any resource lookup.
                    return unchecked((int)0x80070057);
            }

            // Get the resource

            IFormatProvider resource = manager.GetResource(ResourceType.FormatProvider, Marshal.ReadIntPtr(paramList)) as IFormatProvider;
            // The handle in the first slot is resolved through the manager; a null result,
            // including an object that is not an IFormatProvider after the as cast, gives the
            // general failure code rather than the argument-error code.
            if (resource == null)
            {
                return unchecked((int)0x80004005);
            }

            // Jump to requested member

            switch (method)
            {
                case 0: // Format
                    // Any exception from building the struct or formatting, such as a format
                    // string the type rejects, is caught and reported as the failure code instead
                    // of propagating.
                    try
                    {
                        FormatProviderResource temp = new FormatProviderResource(resource);
                        return temp.Format(paramList, typeList, outParamList);
                    }
                    catch { }
                    return unchecked((int)0x80004005);
                case 1: // Parse
                    // Same handling as Format: an exception from Parse becomes the failure code
                    // rather than propagating.
                    try
                    {
                        FormatProviderResource temp = new FormatProviderResource(resource);
                        return temp.Parse(paramList, typeList, outParamList, outTypeList);
                    }
                    catch { }
                    return unchecked((int)0x80004005);
                default:
                    // Only hit for method numbers the first switch already rejected; kept so every
                    // path returns a value.
                    return unchecked((int)0x80070057);
            }
        }

        // Format an IFormattable implementation

        private int Format(IntPtr paramList, MarshalType[] typeList, IntPtr outParamList)
        {
            // Calculate initial parameter offset

            int offset = Marshal.SizeOf(typeof(IntPtr)) + Marshal.SizeOf(typeof(int));

            // Scan next type

            string formattedValue;
            // The value starts after the handle and method number, at offset 12 on 64-bit (8 + 4)
            // or 8 on 32-bit. Each case reads the value at its own width and, when a fourth
            // descriptor exists, reads the format-string pointer packed directly after it with no
            // padding, so an Int32 on 64-bit puts that pointer at 16.
            switch (typeList[2])
            {
                case MarshalType.SByte:
                    {
                        // ReadByte returns an unsigned byte, so the cast reinterprets its bits:
                        // 0xFF becomes -1.
                        sbyte formattable = (sbyte)Marshal.ReadByte(paramList, offset);
                        // With only three entries in typeList no format string was passed, so
                        // the provider's default format is used.
                        if (typeList.Length <= 3)
                        {
                            formattedValue = formattable.ToString(m_provider);
                        }
                        else
                        {
                            // The pointer is read as a null-terminated UTF-16 string and passed
                            // straight to ToString together with the provider.
                            string format = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 1));
                            formattedValue = formattable.ToString(format, m_provider);
                        }
                    }
                    break;
                case MarshalType.Byte:
                    {
                        byte formattable = Marshal.ReadByte(paramList, offset);
                        if (typeList.Length <= 3)
                        {
                            formattedValue = formattable.ToString(m_provider);
                        }
                        else
                        {
                            string format = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 1));
                            formattedValue = formattable.ToString(format, m_provider);
                        }
                    }
                    break;
                case MarshalType.Int16:
                    {
                        short formattable = Marshal.ReadInt16(paramList, offset);
                        if (typeList.Length <= 3)
                        {
                            formattedValue = formattable.ToString(m_provider);
                        }
                        else
                        {
                            string format = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 2));
                            formattedValue = formattable.ToString(format, m_provider);
                        }
                    }
                    break;
                case MarshalType.UInt16:
                    {
                        // Read as signed and reinterpreted bit for bit, so 0xFFFF becomes 65535
                        // rather than -1.
                        ushort formattable = unchecked((ushort)Marshal.ReadInt16(paramList, offset));
                        if (typeList.Length <= 3)
                        {
                            formattedValue = formattable.ToString(m_provider);
                        }
                        else
                        {
                            string format = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 2));
                            formattedValue = formattable.ToString(format, m_provider);
                        }
                    }
                    break;
                case MarshalType.Int32:
                    {
                        int formattable = Marshal.ReadInt32(paramList, offset);
                        if (typeList.Length <= 3)
                        {
                            formattedValue = formattable.ToString(m_provider);
                        }
                        else
                        {
                            string format = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 4));
                            formattedValue = formattable.ToString(format, m_provider);
                        }
                    }
                    break;
                case MarshalType.UInt32:
                    {
                        uint formattable = unchecked((uint)Marshal.ReadInt32(paramList, offset));
                        if (typeList.Length <= 3)
                        {
                            formattedValue = formattable.ToString(m_provider);
                        }
                        else
                        {
                            string format = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 4));
                            formattedValue = formattable.ToString(format, m_provider);
                        }
                    }
                    break;
                case MarshalType.Int64:
                    {
                        long formattable = Marshal.ReadInt64(paramList, offset);
                        if (typeList.Length <= 3)
                        {
                            formattedValue = formattable.ToString(m_provider);
                        }
                        else
                        {
                            string format = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 8));
                            formattedValue = formattable.ToString(format, m_provider);
                        }
                    }
                    break;
                case MarshalType.UInt64:
                    {
                        ulong formattable = unchecked((ulong)Marshal.ReadInt64(paramList, offset));
                        if (typeList.Length <= 3)
                        {
                            formattedValue = formattable.ToString(m_provider);
                        }
                        else
                        {
                            string format = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 8));
                            formattedValue = formattable.ToString(format, m_provider);
                        }
                    }
                    break;
                case MarshalType.Double:
                    {
                        // The eight bytes hold the IEEE bit pattern and are reinterpreted, not
                        // converted; 1.0 arrives as the bits 0x3FF0000000000000.
                        double formattable = BitConverter.Int64BitsToDouble(Marshal.ReadInt64(paramList, offset));
                        if (typeList.Length <= 3)
                        {
                            formattedValue = formattable.ToString(m_provider);
                        }
                        else
                        {
                            string format = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 8));
                            formattedValue = formattable.ToString(format, m_provider);
                        }
                    }
                    break;
                case MarshalType.DateTime:
                    {
                        // The date block is nine Int32 fields: year at +0, month at +4, a slot at
                        // +8 that is skipped here, then day, hour, minute, second, millisecond and
                        // kind at +12 through +32. Parse writes the day of week into the +8 slot,
                        // so the two layouts match. Out-of-range fields make the constructor
                        // throw, which Invoke turns into the failure code.
                        DateTime formattable = new DateTime(Marshal.ReadInt32(paramList, offset), Marshal.ReadInt32(paramList, offset + 4), Marshal.ReadInt32(paramList, offset + 12), Marshal.ReadInt32(paramList, offset + 16), Marshal.ReadInt32(paramList, offset + 20), Marshal.ReadInt32(paramList, offset + 24), Marshal.ReadInt32(paramList, offset + 28), (DateTimeKind)Marshal.ReadInt32(paramList, offset + 32));
                        if (typeList.Length <= 3)
                        {
                            formattedValue = formattable.ToString(m_provider);
                        }
                        else
                        {
                            // The date block is 36 bytes long, so the format pointer follows it at
                            // +36.
                            string format = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 36));
                            formattedValue = formattable.ToString(format, m_provider);
                        }
                    }
                    break;
                default:
                    // A value type outside the ten handled kinds is an argument error, and nothing
                    // is written to the out slot.
                    return unchecked((int)0x80070057);
            }

            // Pass the result

            Marshal.WriteIntPtr(outParamList, Marshal.StringToBSTR(formattedValue));
            // The BSTR written just above is allocated by Marshal.StringToBSTR and handed over
            // through the out slot; this method does not free it.
            return 0;
        }

        // Parse a value of the requested type

        private int Parse(IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            // Calculate initial parameter offset

            int offset = Marshal.SizeOf(typeof(IntPtr));

            // Get the parameters

            string value = Marshal.PtrToStringUni(Marshal.ReadIntPtr(paramList, offset + 4));
            // The input string's pointer follows the handle and method number, at pointer size + 4
            // (12 on 64-bit). The optional flags follow that pointer, at twice the pointer size +
            // 4 (20 on 64-bit, 12 on 32-bit). Without a fourth descriptor styles is 0, i.e. None,
            // which for numbers accepts digits only, with no sign, whitespace or separators.
            unchecked
            {
                int styles = (typeList.Length < 4 ? 0 : Marshal.ReadInt32(paramList, offset * 2 + 4));

                // Scan next out type

                switch (outTypeList[0])
                {
                    // outTypeList[0] picks the output layout, and Invoke checked only that there
                    // is exactly one; the same flags value is cast to NumberStyles for numbers and
                    // to DateTimeStyles for dates.
                    case MarshalType.SByte:
                        {
                            sbyte result;
                            // TryParse reports format and range errors by returning false, which
                            // maps to the failure code with nothing written. A styles value that
                            // is invalid for the overload makes it throw instead, which Invoke
                            // converts to the same failure code.
                            if (!sbyte.TryParse(value, (System.Globalization.NumberStyles)styles, m_provider, out result))
                            {
                                return unchecked((int)0x80004005);
                            }
                            // The signed result is stored bit for bit, so -1 is written as 0xFF.
                            Marshal.WriteByte(outParamList, (byte)result);
                        }
                        break;
                    case MarshalType.Byte:
                        {
                            byte result;
                            if (!byte.TryParse(value, (System.Globalization.NumberStyles)styles, m_provider, out result))
                            {
                                return unchecked((int)0x80004005);
                            }
                            Marshal.WriteByte(outParamList, result);
                        }
                        break;
                    case MarshalType.Int16:
                        {
                            short result;
                            if (!short.TryParse(value, (System.Globalization.NumberStyles)styles, m_provider, out result))
                            {
                                return unchecked((int)0x80004005);
                            }
                            Marshal.WriteInt16(outParamList, result);
                        }
                        break;
                    case MarshalType.UInt16:
                        {
                            ushort result;
                            if (!ushort.TryParse(value, (System.Globalization.NumberStyles)styles, m_provider, out result))
                            {
                                return unchecked((int)0x80004005);
                            }
                            // Stored through the signed writer without changing bits, so 65535 is
                            // written as 0xFFFF.
                            Marshal.WriteInt16(outParamList, unchecked((short)result));
                        }
                        break;
                    case MarshalType.Int32:
                        {
                            int result;
                            if (!int.TryParse(value, (System.Globalization.NumberStyles)styles, m_provider, out result))
                            {
                                return unchecked((int)0x80004005);
                            }
                            Marshal.WriteInt32(outParamList, result);
                        }
                        break;
                    case MarshalType.UInt32:
                        {
                            uint result;
                            if (!uint.TryParse(value, (System.Globalization.NumberStyles)styles, m_provider, out result))
                            {
                                return unchecked((int)0x80004005);
                            }
                            Marshal.WriteInt32(outParamList, unchecked((int)result));
                        }
                        break;
                    case MarshalType.Int64:
                        {
                            long result;
                            if (!long.TryParse(value, (System.Globalization.NumberStyles)styles, m_provider, out result))
                            {
                                return unchecked((int)0x80004005);
                            }
                            Marshal.WriteInt64(outParamList, result);
                        }
                        break;
                    case MarshalType.UInt64:
                        {
                            ulong result;
                            if (!ulong.TryParse(value, (System.Globalization.NumberStyles)styles, m_provider, out result))
                            {
                                return unchecked((int)0x80004005);
                            }
                            Marshal.WriteInt64(outParamList, unchecked((long)result));
                        }
                        break;
                    case MarshalType.Double:
                        {
                            double result;
                            if (!double.TryParse(value, (System.Globalization.NumberStyles)styles, m_provider, out result))
                            {
                                return unchecked((int)0x80004005);
                            }
                            // The double is stored as its IEEE bit pattern, mirroring how Format
                            // reads it.
                            Marshal.WriteInt64(outParamList, BitConverter.DoubleToInt64Bits(result));
                        }
                        break;
                    case MarshalType.DateTime:
                        {
                            DateTime result;
                            // Unlike the numeric overloads, DateTime.TryParse takes the provider
                            // before the styles.
                            if (!DateTime.TryParse(value, m_provider, (System.Globalization.DateTimeStyles)styles, out result))
                            {
                                return unchecked((int)0x80004005);
                            }
                            // Writes the same nine-field layout that Format reads, filling the +8
                            // slot with DayOfWeek (Sunday = 0), which Format skips.
                            Marshal.WriteInt32(outParamList, result.Year);
                            Marshal.WriteInt32(outParamList, 4, result.Month);
                            Marshal.WriteInt32(outParamList, 8, (int)result.DayOfWeek);
                            Marshal.WriteInt32(outParamList, 12, result.Day);
                            Marshal.WriteInt32(outParamList, 16, result.Hour);
                            Marshal.WriteInt32(outParamList, 20, result.Minute);
                            Marshal.WriteInt32(outParamList, 24, result.Second);
                            Marshal.WriteInt32(outParamList, 28, result.Millisecond);
                            Marshal.WriteInt32(outParamList, 32, (int)result.Kind);
                        }
                        break;
                    default:
                        // Output types outside the ten handled kinds are an argument error.
                        return unchecked((int)0x80070057);
                }
            }
            return 0;
        }

        /// <summary>
        /// Set once by the constructor and read by every Format and Parse case.
        /// </summary>
        private IFormatProvider m_provider;
    }
}
