/*
 * Turns native calls on a PdfValidator into managed method calls. Each Invoke overload runs the
 * shared parameter-block check. It then either looks up the validator by the handle at the start
 * of paramList or uses the one passed in, and hands off to InvokeInternal. InvokeInternal switches
 * on the method selector. The report cases check the type lists and argument counts, fetch
 * pointers to packed Int64, string, double and pointer arrays, and reject a zero array pointer.
 * They then unpack the values and forward them to the matching validator method. The two query
 * cases write into outParamList instead.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal.ManagedResource
{
    internal static class PdfValidatorResource
    {
        /// <summary>
        /// HRESULT codes returned to the native side. The unchecked casts are needed because each
        /// value has the high bit set.
        /// </summary>
        private const int S_OK = 0;
        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int E_UNEXPECTED = unchecked((int)0x8000FFFF);

        /// <summary>
        /// Selectors 0 to 16 are report calls, while 63 and 64 are queries. Any other value falls
        /// to the default case and yields E_INVALIDARG.
        /// </summary>
        private const int ReportFileHeaderMethod = 0;
        private const int ReportFileHeaderSecondLineMethod = 1;
        private const int ReportEofMethod = 2;
        private const int ReportStartXrefMethod = 3;
        private const int ReportFileTrailerDictionaryMethod = 4;
        private const int ReportXrefStreamMethod = 5;
        private const int ReportXrefSectionMethod = 6;
        private const int ReportXrefSubsectionMethod = 7;
        private const int ReportObjectBoundaryMethod = 8;
        private const int ReportStreamBoundaryMethod = 9;
        private const int ReportAtomErrorMethod = 10;
        private const int ReportFirstObjectMethod = 11;
        private const int ReportObjectFixMethod = 12;
        private const int ReportObjectFixStringMethod = 13;
        private const int ReportObjectFixIntMethod = 14;
        private const int ReportObjectFixDoubleMethod = 15;
        private const int ReportObjectFixRefMethod = 16;
        private const int GetUnmanagedFlagsMethod = 63;
        private const int GetTargetContainerMethod = 64;

        public static int Invoke(ManagedResourceManager manager, IntPtr paramList,
            MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(paramList, typeList))
                return E_INVALIDARG;
            // The as cast turns both a missing handle and a resource of the wrong type into null.
            // That null is reported as E_FAIL.
            PdfValidator pdfValidator = manager.GetResource(ResourceType.PdfValidator, Marshal.ReadIntPtr(paramList)) as PdfValidator;

            if (pdfValidator == null)
                return E_FAIL;
            return InvokeInternal(pdfValidator, paramList, typeList, outParamList, outTypeList);
        }

        /// <summary>
        /// For callers that already hold the validator, so no manager lookup happens. The common
        /// block check still runs first.
        /// </summary>
        public static int Invoke(PdfValidator validator, IntPtr paramList,
            MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(paramList, typeList))
                return E_INVALIDARG;

            return InvokeInternal(validator, paramList, typeList, outParamList, outTypeList);
        }

        private static int InvokeInternal(PdfValidator validator, IntPtr paramList,
            MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            // This is the stride through the Int64 argument array: entry k sits at k * 8. For
            // example, entry 2 is at offset 16.
            int int64Size = Marshal.SizeOf(typeof(Int64));
            int intPtrSize = Marshal.SizeOf(typeof(IntPtr));

            PdfUniversalResource.ParameterValidator validateParameters = new PdfUniversalResource.ParameterValidator(intPtrSize, Marshal.SizeOf(typeof(int)));

            // These locals are declared once because all switch sections share one scope. In every
            // case that sets them, fileHeaderPtr is read as Int64 values and betweenStarts as
            // pointer values.
            IntPtr betweenStarts;
            IntPtr stringPtr;
            IntPtr doublePtr;
            IntPtr fileHeaderPtr;
            PdfValidator.AtomContainer container;
            int offset;
            int length;

            switch (validateParameters.ReadMethod(paramList))
            {
                case GetUnmanagedFlagsMethod:
                    // A typeList of exactly two entries means the call carries no arguments beyond
                    // the leading ones.
                    if (!validateParameters.TypeIsValid(outParamList, outTypeList, MarshalType.Int64) || typeList.Length != 2)
                        return E_INVALIDARG;
                    Marshal.WriteInt64(outParamList, validator.UnmanagedFlags);
                    break;

                case GetTargetContainerMethod:
                    // The caller must supply exactly three Int32 out slots, one each for offset,
                    // length and container.
                    if (outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 3 ||
                        outTypeList[0] != MarshalType.Int32 ||
                        outTypeList[1] != MarshalType.Int32 ||
                        outTypeList[2] != MarshalType.Int32 || typeList.Length != 2)
                        return E_INVALIDARG;
                    // When the validator reports no target, nothing is written to outParamList.
                    if (!validator.GetTargetContainer(out offset, out length, out container))
                        return E_UNEXPECTED;
                    // The three values go at offsets 0, 4 and 8 (Int32Size is 4). The container
                    // enum is passed as its int value.
                    Marshal.WriteInt32(outParamList, offset);
                    Marshal.WriteInt32(outParamList, validateParameters.Int32Size, length);
                    Marshal.WriteInt32(outParamList, 2 * validateParameters.Int32Size, (int)container);
                    break;

                case ReportFileHeaderMethod:
                    // In every call here, the five CountsEqual values track the readers that
                    // follow. The first goes with ReadInt64Ptr, the second with ReadDoublePtr, the
                    // third with ReadStringPtr and the fourth with ReadPtrPtr. Each value equals
                    // the number of entries the case then reads from that array, and the fifth
                    // value is always zero. Here, 3 means Int64 entries 0, 1 and 2.
                    if (!validateParameters.TypesAreValid(typeList, outTypeList) ||
                        !validateParameters.CountsEqual(paramList, 3, 0, 0, 0, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero)
                        return E_INVALIDARG;
                    // The three entries are read at offsets 0, 8 and 16. The first is narrowed to
                    // uint and the other two to int.
                    validator.ReportFileHeader((uint)Marshal.ReadInt64(fileHeaderPtr),
                        (int)Marshal.ReadInt64(fileHeaderPtr, int64Size), (int)Marshal.ReadInt64(fileHeaderPtr, 2 * int64Size));
                    break;

                case ReportFileHeaderSecondLineMethod:
                    // One helper call both checks the block and fetches both arrays, here and in
                    // ReportEofMethod. A false result becomes E_INVALIDARG.
                    if (!validateParameters.ReadInt64AndPtrPtr(typeList, outTypeList, paramList, out fileHeaderPtr, out betweenStarts))
                        return E_INVALIDARG;
                    // This passes pointer entry 0 first and Int64 entry 0, narrowed to uint,
                    // second, which is the reverse of the order the arrays were fetched in.
                    validator.ReportFileHeaderSecondLine(Marshal.ReadIntPtr(betweenStarts), (uint)Marshal.ReadInt64(fileHeaderPtr));
                    break;

                case ReportEofMethod:
                    if (!validateParameters.ReadInt64AndPtrPtr(typeList, outTypeList, paramList, out fileHeaderPtr, out betweenStarts))
                        return E_INVALIDARG;
                    validator.ReportEOF(Marshal.ReadIntPtr(betweenStarts), (uint)Marshal.ReadInt64(fileHeaderPtr));
                    break;

                case ReportStartXrefMethod:
                    if (!validateParameters.TypesAreValid(typeList, outTypeList) ||
                        !validateParameters.CountsEqual(paramList, 0, 0, 0, 1, 0))
                        return E_INVALIDARG;
                    // This call carries only a pointer array, and only its first entry is used.
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    if (betweenStarts == IntPtr.Zero)
                        return E_INVALIDARG;
                    validator.ReportStartXRef(Marshal.ReadIntPtr(betweenStarts));
                    break;

                case ReportFileTrailerDictionaryMethod:
                    // This TypesAreValid overload also takes outParamList and an Int64 out type.
                    // It appears in exactly those cases that pass outParamList to ReadAtom or
                    // ReadObject.
                    if (!validateParameters.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) ||
                        !validateParameters.CountsEqual(paramList, 2, 0, 0, 1, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero)
                        return E_INVALIDARG;
                    // Int64 entry 1 acts as a flag: 0 gives false and any other value, such as 1
                    // or -1, gives true. The atom is built from pointer entry 0 and cast to
                    // DictAtom.
                    validator.ReportFileTrailerDict((uint)Marshal.ReadInt64(fileHeaderPtr),
                        (DictAtom)validateParameters.ReadAtom(betweenStarts, outParamList, 1L),
                        Marshal.ReadInt64(fileHeaderPtr, int64Size) != 0);
                    break;

                case ReportXrefStreamMethod:
                    if (!validateParameters.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) ||
                        !validateParameters.CountsEqual(paramList, 2, 0, 0, 1, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero)
                        return E_INVALIDARG;
                    // This has the same layout as the trailer case. The difference is that pointer
                    // entry 0 is resolved through ReadObject against the validator's document and
                    // cast to StreamObject.
                    validator.ReportXRefStream((uint)Marshal.ReadInt64(fileHeaderPtr),
                        (StreamObject)validateParameters.ReadObject(betweenStarts, validator.Doc, outParamList, 1L),
                        Marshal.ReadInt64(fileHeaderPtr, int64Size) != 0);
                    break;

                case ReportXrefSectionMethod:
                    if (!validateParameters.TypesAreValid(typeList, outTypeList) ||
                        !validateParameters.CountsEqual(paramList, 0, 0, 0, 2, 0))
                        return E_INVALIDARG;
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    if (betweenStarts == IntPtr.Zero)
                        return E_INVALIDARG;
                    // Both pointer entries are passed through as raw values, read at offsets 0 and
                    // IntPtrSize.
                    validator.ReportXRefSection(Marshal.ReadIntPtr(betweenStarts), Marshal.ReadIntPtr(betweenStarts, validateParameters.IntPtrSize));
                    break;

                case ReportXrefSubsectionMethod:
                    if (!validateParameters.TypesAreValid(typeList, outTypeList) ||
                        !validateParameters.CountsEqual(paramList, 3, 0, 0, 1, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero)
                        return E_INVALIDARG;
                    // The pointer comes first, then Int64 entries 0, 1 and 2, narrowed to uint,
                    // int and int.
                    validator.ReportXRefSubsection(Marshal.ReadIntPtr(betweenStarts),
                        (uint)Marshal.ReadInt64(fileHeaderPtr), (int)Marshal.ReadInt64(fileHeaderPtr, int64Size), (int)Marshal.ReadInt64(fileHeaderPtr, 2 * int64Size));
                    break;

                case ReportObjectBoundaryMethod:
                    if (!validateParameters.TypesAreValid(typeList, outTypeList) ||
                        !validateParameters.CountsEqual(paramList, 3, 0, 0, 1, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero)
                        return E_INVALIDARG;
                    // The argument order differs from the array order. Int64 entries 0 and 1
                    // become ints, then comes pointer entry 0, and Int64 entry 2 goes last as a
                    // uint.
                    validator.ReportObjectBoundary((int)Marshal.ReadInt64(fileHeaderPtr), (int)Marshal.ReadInt64(fileHeaderPtr, int64Size),
                        Marshal.ReadIntPtr(betweenStarts), (uint)Marshal.ReadInt64(fileHeaderPtr, 2 * int64Size));
                    break;

                case ReportStreamBoundaryMethod:
                    if (!validateParameters.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) ||
                        !validateParameters.CountsEqual(paramList, 3, 0, 0, 2, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero)
                        return E_INVALIDARG;
                    // Pointer entry 0 is turned into a DictAtom through ReadAtom, while pointer
                    // entry 1 is passed as a raw pointer. The three Int64 entries fill the int,
                    // int and uint slots around them.
                    validator.ReportStreamBoundary((int)Marshal.ReadInt64(fileHeaderPtr), (int)Marshal.ReadInt64(fileHeaderPtr, int64Size),
                        (DictAtom)validateParameters.ReadAtom(betweenStarts, outParamList, 1L), Marshal.ReadIntPtr(betweenStarts, validateParameters.IntPtrSize),
                        (uint)Marshal.ReadInt64(fileHeaderPtr, 2 * int64Size));
                    break;

                case ReportAtomErrorMethod:
                    if (!validateParameters.TypesAreValid(typeList, outTypeList) ||
                        !validateParameters.CountsEqual(paramList, 5, 0, 0, 0, 0))
                        return E_INVALIDARG;

                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero)
                        return E_INVALIDARG;
                    // The five entries sit at offsets 0, 8, 16, 24 and 32. Entries 0 and 3 are
                    // narrowed to int before the enum casts, entries 1 and 2 become ints, and
                    // entry 4 becomes a uint.
                    validator.ReportAtomError((PdfValidator.AtomError)(int)Marshal.ReadInt64(fileHeaderPtr),
                        (int)Marshal.ReadInt64(fileHeaderPtr, int64Size), (int)Marshal.ReadInt64(fileHeaderPtr, 2 * int64Size),
                        (PdfValidator.AtomContainer)(int)Marshal.ReadInt64(fileHeaderPtr, 3 * int64Size),
                        (uint)Marshal.ReadInt64(fileHeaderPtr, 4 * int64Size));
                    break;

                case ReportFirstObjectMethod:
                    if (!validateParameters.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) ||
                        !validateParameters.CountsEqual(paramList, 2, 0, 0, 1, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero)
                        return E_INVALIDARG;
                    // The object comes from pointer entry 0, followed by Int64 entries 0 and 1,
                    // both narrowed to uint.
                    validator.ReportFirstObject(
                        validateParameters.ReadObject(betweenStarts, validator.Doc, outParamList, 1L),
                        (uint)Marshal.ReadInt64(fileHeaderPtr), (uint)Marshal.ReadInt64(fileHeaderPtr, int64Size));
                    break;

                case ReportObjectFixMethod:
                    if (!validateParameters.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) ||
                        !validateParameters.CountsEqual(paramList, 1, 0, 1, 1, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    stringPtr = validateParameters.ReadStringPtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero || stringPtr == IntPtr.Zero)
                        return E_INVALIDARG;
                    // Every ReportObjectFix case shares this shape: the object from pointer entry
                    // 0, Int64 entry 0 as a PdfObjectType, and the first string read through the
                    // pointer stored in the string array.
                    validator.ReportObjectFix(
                        validateParameters.ReadObject(betweenStarts, validator.Doc, outParamList, 1L),
                        (PdfObjectType)(int)Marshal.ReadInt64(fileHeaderPtr), Marshal.PtrToStringUni(Marshal.ReadIntPtr(stringPtr)));
                    break;

                case ReportObjectFixStringMethod:
                    if (!validateParameters.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) ||
                        !validateParameters.CountsEqual(paramList, 1, 0, 2, 1, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    stringPtr = validateParameters.ReadStringPtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero || stringPtr == IntPtr.Zero)
                        return E_INVALIDARG;
                    // The second string comes from the string array entry at offset IntPtrSize,
                    // which matches the string count of 2 checked above.
                    validator.ReportObjectFix(
                        validateParameters.ReadObject(betweenStarts, validator.Doc, outParamList, 1L),
                        (PdfObjectType)(int)Marshal.ReadInt64(fileHeaderPtr), Marshal.PtrToStringUni(Marshal.ReadIntPtr(stringPtr)),
                        Marshal.PtrToStringUni(Marshal.ReadIntPtr(stringPtr, validateParameters.IntPtrSize)));
                    break;

                case ReportObjectFixIntMethod:
                    if (!validateParameters.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) ||
                        !validateParameters.CountsEqual(paramList, 2, 0, 1, 1, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    stringPtr = validateParameters.ReadStringPtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero || stringPtr == IntPtr.Zero)
                        return E_INVALIDARG;
                    // The extra int argument is Int64 entry 1, narrowed to int.
                    validator.ReportObjectFix(
                        validateParameters.ReadObject(betweenStarts, validator.Doc, outParamList, 1L),
                        (PdfObjectType)(int)Marshal.ReadInt64(fileHeaderPtr), Marshal.PtrToStringUni(Marshal.ReadIntPtr(stringPtr)),
                        (int)Marshal.ReadInt64(fileHeaderPtr, int64Size));
                    break;

                case ReportObjectFixDoubleMethod:
                    if (!validateParameters.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) ||
                        !validateParameters.CountsEqual(paramList, 1, 1, 1, 1, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    stringPtr = validateParameters.ReadStringPtr(paramList);
                    doublePtr = validateParameters.ReadDoublePtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero || stringPtr == IntPtr.Zero || doublePtr == IntPtr.Zero)
                        return E_INVALIDARG;
                    // The double arrives as raw 64-bit data and is reinterpreted bit for bit, not
                    // converted. For example, bits 0x3FF0000000000000 give 1.0.
                    validator.ReportObjectFix(
                        validateParameters.ReadObject(betweenStarts, validator.Doc, outParamList, 1L),
                        (PdfObjectType)(int)Marshal.ReadInt64(fileHeaderPtr), Marshal.PtrToStringUni(Marshal.ReadIntPtr(stringPtr)),
                        BitConverter.Int64BitsToDouble(Marshal.ReadInt64(doublePtr)));
                    break;

                case ReportObjectFixRefMethod:
                    if (!validateParameters.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) ||
                        !validateParameters.CountsEqual(paramList, 3, 0, 1, 1, 0))
                        return E_INVALIDARG;
                    fileHeaderPtr = validateParameters.ReadInt64Ptr(paramList);
                    betweenStarts = validateParameters.ReadPtrPtr(paramList);
                    stringPtr = validateParameters.ReadStringPtr(paramList);
                    if (fileHeaderPtr == IntPtr.Zero || betweenStarts == IntPtr.Zero || stringPtr == IntPtr.Zero)
                        return E_INVALIDARG;
                    // The two trailing ints are Int64 entries 1 and 2, which is why three Int64
                    // entries are required.
                    validator.ReportObjectFixRef(
                        validateParameters.ReadObject(betweenStarts, validator.Doc, outParamList, 1L),
                        (PdfObjectType)(int)Marshal.ReadInt64(fileHeaderPtr), Marshal.PtrToStringUni(Marshal.ReadIntPtr(stringPtr)),
                        (int)Marshal.ReadInt64(fileHeaderPtr, int64Size), (int)Marshal.ReadInt64(fileHeaderPtr, 2 * int64Size));
                    break;

                default:
                    // Unknown selectors, including values between 17 and 62, are rejected here.
                    return E_INVALIDARG;
            }

            // This line is reached only after a case has finished its call without returning
            // early.
            return S_OK;
        }
    }
}
