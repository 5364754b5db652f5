using System;
using System.Globalization;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct ValueConverter
{
    private const int S_OK = 0;
    private const int E_INVALIDARG = unchecked((int)0x80070057);
    private const int E_FAIL = unchecked((int)0x80004005);

    private IFormatProvider _format;

    private ValueConverter(IFormatProvider format)
    {
        _format = format;
    }

    /// <summary>
    /// The first parameter is always a handle and the second the Int32 function id; a fourth
    /// parameter, when present, is a format string for id 0 or a style for id 1. Any other shape
    /// returns E_INVALIDARG before memory at instance is read past the id.
    /// </summary>
    public static int ConvertValue(NativeCallDispatcher dispatcher, nint instance, NativeArray[] paramDesc, nint valRet, NativeArray[] retDesc)
    {
        if (instance == IntPtr.Zero || paramDesc == null ||
            (paramDesc.Length != 3 && paramDesc.Length != 4) ||
            (paramDesc[0] != NativeArray.Handle) || (paramDesc[1] != NativeArray.Int32) ||
            valRet == IntPtr.Zero || retDesc == null || (retDesc.Length != 1))
        {
            return E_INVALIDARG;
        }
        // The function id is the 4-byte field right after the leading handle: 0 formats a value as
        // text, 1 parses text into a value.
        int funcDesc = NativeInterop.ReadInt32At(instance, Marshal.SizeOf(typeof(nint)));
        switch (funcDesc)
        {
            // For formatting, paramDesc[2] names the value type and is checked in
            // ProxyInvokeToString; the result must be a BStr.
            case 0:
                if ((paramDesc.Length >= 4 && paramDesc[3] != NativeArray.String) ||
                    retDesc[0] != NativeArray.BStr)
                {
                    return E_INVALIDARG;
                }
                break;
            // For parsing, the type to produce comes from retDesc[0], so the third parameter must
            // be the input string.
            case 1:
                if (paramDesc[2] != NativeArray.String ||
                    (paramDesc.Length >= 4 && paramDesc[3] != NativeArray.Int32))
                {
                    return E_INVALIDARG;
                }
                break;
            default:
                return E_INVALIDARG;
        }

        // The handle at offset 0 is resolved to a culture or format provider; if it maps to
        // nothing that implements IFormatProvider, the call fails with E_FAIL.
        IFormatProvider provider = dispatcher.GetObject(NativeContext2.FormatProvider, NativeInterop.ReadIntPtrAt(instance)) as IFormatProvider;
        if (provider == null)
        {
            return E_FAIL;
        }

        // Any exception, including a bad format string or out-of-range date fields, becomes E_FAIL
        // so no managed exception crosses to the native caller.
        try
        {
            ValueConverter obj = new ValueConverter(provider);
            switch (funcDesc)
            {
                case 0: return obj.ProxyInvokeToString(instance, paramDesc, valRet);
                case 1: return obj.ProxyInvokeParse(instance, paramDesc, valRet, retDesc);
                default: return E_INVALIDARG;
            }
        }
        catch
        {
        }
        return E_FAIL;
    }

    private int ProxyInvokeToString(nint instance, NativeArray[] paramDesc, nint valRet)
    {
        // The value starts after the handle and the 4-byte function id, at offset 12 on a 64-bit
        // process. The optional format pointer follows the value with no padding, so its offset is
        // the value's size: 1, 2, 4 or 8.
        int offset = Marshal.SizeOf(typeof(nint)) + Marshal.SizeOf(typeof(int));
        string value;
        switch (paramDesc[2])
        {
            case NativeArray.SByte:
                sbyte valueI8 = (sbyte)NativeInterop.ReadByteAt(instance, offset);
                if (paramDesc.Length <= 3)
                {
                    value = valueI8.ToString(_format);
                }
                else
                {
                    string format = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 1));
                    value = valueI8.ToString(format, _format);
                }
                break;
            case NativeArray.Byte:
                byte valueU8 = NativeInterop.ReadByteAt(instance, offset);
                if (paramDesc.Length <= 3)
                {
                    value = valueU8.ToString(_format);
                }
                else
                {
                    string format = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 1));
                    value = valueU8.ToString(format, _format);
                }
                break;
            case NativeArray.Int16:
                short valueI16 = NativeInterop.ReadInt16At(instance, offset);
                if (paramDesc.Length <= 3)
                {
                    value = valueI16.ToString(_format);
                }
                else
                {
                    string format = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 2));
                    value = valueI16.ToString(format, _format);
                }
                break;
            case NativeArray.UInt16:
                // Unsigned values share the signed readers and are reinterpreted by the cast, so
                // 0xFFFF reads as 65535, not -1.
                ushort valueU16 = (ushort)NativeInterop.ReadInt16At(instance, offset);
                if (paramDesc.Length <= 3)
                {
                    value = valueU16.ToString(_format);
                }
                else
                {
                    string format = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 2));
                    value = valueU16.ToString(format, _format);
                }
                break;
            case NativeArray.Int32:
                int valueI32 = NativeInterop.ReadInt32At(instance, offset);
                if (paramDesc.Length <= 3)
                {
                    value = valueI32.ToString(_format);
                }
                else
                {
                    string format = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 4));
                    value = valueI32.ToString(format, _format);
                }
                break;
            case NativeArray.UInt32:
                uint valueU32 = (uint)NativeInterop.ReadInt32At(instance, offset);
                if (paramDesc.Length <= 3)
                {
                    value = valueU32.ToString(_format);
                }
                else
                {
                    string format = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 4));
                    value = valueU32.ToString(format, _format);
                }
                break;
            case NativeArray.Int64:
                long valueI64 = NativeInterop.ReadInt64At(instance, offset);
                if (paramDesc.Length <= 3)
                {
                    value = valueI64.ToString(_format);
                }
                else
                {
                    string format = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 8));
                    value = valueI64.ToString(format, _format);
                }
                break;
            case NativeArray.UInt64:
                ulong valueU64 = (ulong)NativeInterop.ReadInt64At(instance, offset);
                if (paramDesc.Length <= 3)
                {
                    value = valueU64.ToString(_format);
                }
                else
                {
                    string format = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 8));
                    value = valueU64.ToString(format, _format);
                }
                break;
            case NativeArray.Double:
                // A double is passed as its raw 64-bit pattern, so NaN and infinities survive
                // unchanged.
                double valueDouble = BitConverter.Int64BitsToDouble(NativeInterop.ReadInt64At(instance, offset));
                if (paramDesc.Length <= 3)
                {
                    value = valueDouble.ToString(_format);
                }
                else
                {
                    string format = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 8));
                    value = valueDouble.ToString(format, _format);
                }
                break;
            case NativeArray.DateTime:
                // The date block is nine 4-byte fields: year, month, day of week, day, hour,
                // minute, second, millisecond and kind at offsets 0 to 32. The day of week at
                // offset 8 is skipped on input because DateTime derives it; the format pointer
                // follows at offset 36.
                DateTime date = new DateTime(
                    NativeInterop.ReadInt32At(instance, offset), NativeInterop.ReadInt32At(instance, offset + 4), NativeInterop.ReadInt32At(instance, offset + 12),
                    NativeInterop.ReadInt32At(instance, offset + 16), NativeInterop.ReadInt32At(instance, offset + 20), NativeInterop.ReadInt32At(instance, offset + 24),
                    NativeInterop.ReadInt32At(instance, offset + 28), (DateTimeKind)NativeInterop.ReadInt32At(instance, offset + 32));
                if (paramDesc.Length <= 3)
                {
                    value = date.ToString(_format);
                }
                else
                {
                    string format = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 36));
                    value = date.ToString(format, _format);
                }
                break;
            default:
                return E_INVALIDARG;
        }
        // The caller receives a newly allocated BStr through valRet and owns it from then on.
        NativeInterop.WriteIntPtrAt(valRet, NativeInterop.StringToBstr(value));
        return S_OK;
    }

    private int ProxyInvokeParse(nint instance, NativeArray[] desc, nint valRet, NativeArray[] retDesc)
    {
        int offset = Marshal.SizeOf(typeof(nint));
        string value = NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(instance, offset + 4));
        // The style sits after the string pointer: on a 64-bit process the pointer is at 12 and
        // the style at 20. A missing style means 0, NumberStyles.None or DateTimeStyles.None,
        // which for numbers rejects signs, spaces and separators.
        int style = desc.Length < 4 ? 0 : NativeInterop.ReadInt32At(instance, offset * 2 + 4);
        switch (retDesc[0])
        {
            case NativeArray.SByte:
                // A failed parse, including a value out of the target type's range, returns E_FAIL
                // and leaves valRet unwritten.
                if (!sbyte.TryParse(value, (NumberStyles)style, _format, out sbyte valueI8))
                {
                    return E_FAIL;
                }
                NativeInterop.WriteByteAt(valRet, (byte)valueI8);
                break;
            case NativeArray.Byte:
                if (!byte.TryParse(value, (NumberStyles)style, _format, out byte valueU8))
                {
                    return E_FAIL;
                }
                NativeInterop.WriteByteAt(valRet, valueU8);
                break;
            case NativeArray.Int16:
                if (!short.TryParse(value, (NumberStyles)style, _format, out short valueI16))
                {
                    return E_FAIL;
                }
                NativeInterop.WriteInt16At(valRet, valueI16);
                break;
            case NativeArray.UInt16:
                if (!ushort.TryParse(value, (NumberStyles)style, _format, out ushort valueU16))
                {
                    return E_FAIL;
                }
                NativeInterop.WriteInt16At(valRet, (short)valueU16);
                break;
            case NativeArray.Int32:
                if (!int.TryParse(value, (NumberStyles)style, _format, out int valueI32))
                {
                    return E_FAIL;
                }
                NativeInterop.WriteInt32At(valRet, valueI32);
                break;
            case NativeArray.UInt32:
                if (!uint.TryParse(value, (NumberStyles)style, _format, out uint valueU32))
                {
                    return E_FAIL;
                }
                // The cast only reinterprets bits, so 4294967295 is stored as -1 and reads back
                // unchanged as uint.
                NativeInterop.WriteInt32At(valRet, (int)valueU32);
                break;
            case NativeArray.Int64:
                if (!long.TryParse(value, (NumberStyles)style, _format, out long valueI64))
                {
                    return E_FAIL;
                }
                NativeInterop.WriteInt64At(valRet, valueI64);
                break;
            case NativeArray.UInt64:
                if (!ulong.TryParse(value, (NumberStyles)style, _format, out ulong valueU64))
                {
                    return E_FAIL;
                }
                NativeInterop.WriteInt64At(valRet, (long)valueU64);
                break;
            case NativeArray.Double:
                if (!double.TryParse(value, (NumberStyles)style, _format, out double valueDouble))
                {
                    return E_FAIL;
                }
                NativeInterop.WriteInt64At(valRet, BitConverter.DoubleToInt64Bits(valueDouble));
                break;
            case NativeArray.DateTime:
                // Only the date is parsed with DateTimeStyles; all numeric types use NumberStyles.
                if (!DateTime.TryParse(value, _format, (DateTimeStyles)style, out DateTime date))
                {
                    return E_FAIL;
                }
                // The output repeats the nine-field layout read by ProxyInvokeToString, including
                // the derived day of week at offset 8, so a date can round-trip through both
                // calls.
                NativeInterop.WriteInt32At(valRet, date.Year);
                NativeInterop.WriteInt32At(valRet, 4, date.Month);
                NativeInterop.WriteInt32At(valRet, 8, (int)date.DayOfWeek);
                NativeInterop.WriteInt32At(valRet, 12, date.Day);
                NativeInterop.WriteInt32At(valRet, 16, date.Hour);
                NativeInterop.WriteInt32At(valRet, 20, date.Minute);
                NativeInterop.WriteInt32At(valRet, 24, date.Second);
                NativeInterop.WriteInt32At(valRet, 28, date.Millisecond);
                NativeInterop.WriteInt32At(valRet, 32, (int)date.Kind);
                break;
            default:
                return E_INVALIDARG;
        }
        return S_OK;
    }

}
