/*
 * Helpers for checking and reading the parameter block that native code passes for calls carrying
 * arrays of typed values. The block starts with a pointer-sized handle and an Int32 method number.
 * ParameterValidator then expects five pointer/count pairs, read as the Int64, double, string,
 * pointer and DateTime groups. Callers validate the descriptors first, then read counts and array
 * pointers using sizes given at construction. They can also wrap a native atom or object pointer
 * while writing an out value.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal.ManagedResource
{
    internal static class PdfUniversalResource
    {
        /// <summary>
        /// Checks only the shared header: a non-null block with at least two descriptors, a pointer
        /// followed by an Int32. The group layout is left to ParameterValidator.
        /// </summary>
        public static bool CommonParametersAreValid(IntPtr paramList, MarshalType[] typeList)
        {
            return (paramList != IntPtr.Zero && typeList != null && typeList.Length >= 2 && typeList[0] == MarshalType.IntPtr && typeList[1] == MarshalType.Int32);
        }

        [StructLayout(LayoutKind.Auto)]
        public struct ParameterValidator
        {
            /// <summary>
            /// The caller supplies the sizes rather than having them measured here, so every offset
            /// below depends on them, e.g. 8 and 4 in a 64-bit process.
            /// </summary>
            public int IntPtrSize;
            public int Int32Size;

            public bool TypesAreValid(MarshalType[] typeList)
            {
                // Needs exactly twelve descriptors: the header plus five pairs whose second entry
                // is Int32. The first entry of each pair is compared as an exact combined flag
                // value, so any other combination fails. The array must not be null.
                return (typeList.Length == 12 && typeList[2] == (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.UInt32) && typeList[3] == MarshalType.Int32 && typeList[4] == (MarshalType.IntPtr | MarshalType.Byte | MarshalType.UInt32) && typeList[5] == MarshalType.Int32 && typeList[6] == (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.Byte | MarshalType.UInt32) && typeList[7] == MarshalType.Int32 && typeList[8] == MarshalType.IntPtr && typeList[9] == MarshalType.Int32 && typeList[10] == (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.WChar | MarshalType.Byte | MarshalType.UInt32) && typeList[11] == MarshalType.Int32);
            }

            public bool TypesAreValid(MarshalType[] typeList, MarshalType[] outTypeList)
            {
                // Used for calls that return nothing: outTypeList must be null or empty.
                return (TypesAreValid(typeList) && (outTypeList == null || outTypeList.Length <= 0));
            }

            public bool TypeIsValid(IntPtr outParamList, MarshalType[] outTypeList, MarshalType outType)
            {
                // Requires a non-null out block and exactly one out descriptor equal to outType.
                return (outParamList != IntPtr.Zero && outTypeList != null && outTypeList.Length == 1 && outTypeList[0] == outType);
            }

            public bool TypesAreValid(MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList, MarshalType outType)
            {
                return (TypesAreValid(typeList) && TypeIsValid(outParamList, outTypeList, outType));
            }

            public ParameterValidator(int intPtrSize, int int32Size)
            {
                IntPtrSize = intPtrSize;
                Int32Size = int32Size;
            }

            public int ReadMethod(IntPtr paramList)
            {
                // The method number follows the handle, so it sits at offset IntPtrSize.
                return Marshal.ReadInt32(paramList, IntPtrSize);
            }

            public Atoms.Atom ReadAtom(IntPtr p, IntPtr outParamList, long outParam)
            {
                // p is the address of a pointer slot. A null stored pointer returns null and
                // leaves the out block untouched; otherwise the atom is wrapped and outParam is
                // written as 64 bits at the start of outParamList.
                p = Marshal.ReadIntPtr(p);
                if (p == IntPtr.Zero)
                {
                    return null;
                }
                Atoms.Atom result = Atoms.Atom.CreateFromIntPtr(new NAtom(p));
                Marshal.WriteInt64(outParamList, outParam);
                return result;
            }

            public Objects.IndirectObject ReadObject(IntPtr p, Doc doc, IntPtr outParamList, long outParam)
            {
                // Same pattern as ReadAtom, but builds an indirect object tied to the document's
                // ObjectSoup.
                p = Marshal.ReadIntPtr(p);
                if (p == IntPtr.Zero)
                {
                    return null;
                }
                Objects.IndirectObject result = Objects.IndirectObjectFactory.Create(new NIndirectObject(p), doc.ObjectSoup);
                Marshal.WriteInt64(outParamList, outParam);
                return result;
            }

            public bool CountsEqual(IntPtr paramList, int int64Count, int doubleCount, int stringCount, int ptrCount, int dateTimeCount)
            {
                // Each group is a pointer followed by an Int32 count, so groups are IntPtrSize +
                // Int32Size apart and each count sits IntPtrSize into its group. With sizes 8 and
                // 4 the counts are at 20, 32, 44, 56 and 68. Returns false at the first mismatch.
                int offset = IntPtrSize + Int32Size;
                int x = offset + IntPtrSize;
                if (Marshal.ReadInt32(paramList, x) != int64Count)
                {
                    return false;
                }
                x += offset;
                if (Marshal.ReadInt32(paramList, x) != doubleCount)
                {
                    return false;
                }
                x += offset;
                if (Marshal.ReadInt32(paramList, x) != stringCount)
                {
                    return false;
                }
                x += offset;
                if (Marshal.ReadInt32(paramList, x) != ptrCount)
                {
                    return false;
                }
                x += offset;
                return (Marshal.ReadInt32(paramList, x) == dateTimeCount);
            }

            public IntPtr ReadInt64Ptr(IntPtr paramList)
            {
                // Group k's pointer is at k * (IntPtrSize + Int32Size), which gives 12, 24, 36, 48
                // and 60 with 8-byte pointers.
                return Marshal.ReadIntPtr(paramList, IntPtrSize + Int32Size);
            }

            public IntPtr ReadDoublePtr(IntPtr paramList)
            {
                return Marshal.ReadIntPtr(paramList, unchecked(2 * (IntPtrSize + Int32Size)));
            }

            public IntPtr ReadStringPtr(IntPtr paramList)
            {
                return Marshal.ReadIntPtr(paramList, unchecked(3 * (IntPtrSize + Int32Size)));
            }

            public IntPtr ReadPtrPtr(IntPtr paramList)
            {
                return Marshal.ReadIntPtr(paramList, unchecked(4 * (IntPtrSize + Int32Size)));
            }

            public IntPtr ReadDateTimePtr(IntPtr paramList)
            {
                return Marshal.ReadIntPtr(paramList, unchecked(5 * (IntPtrSize + Int32Size)));
            }

            public bool ReadInt64AndPtrPtr(MarshalType[] typeList, MarshalType[] outTypeList, IntPtr paramList, out IntPtr pInt64, out IntPtr pPtr)
            {
                // Accepts only a call with no outputs, exactly one Int64 and one pointer entry,
                // and empty double, string and DateTime groups; on failure both outs are zero.
                if (!TypesAreValid(typeList, outTypeList) || !CountsEqual(paramList, 1, 0, 0, 1, 0))
                {
                    pInt64 = IntPtr.Zero;
                    pPtr = IntPtr.Zero;
                    return false;
                }
                pInt64 = ReadInt64Ptr(paramList);
                pPtr = ReadPtrPtr(paramList);
                // Both outs are set even when one of them is null, but the result is true only if
                // both arrays are present.
                return (pInt64 != IntPtr.Zero && pPtr != IntPtr.Zero);
            }
        }
    }
}
