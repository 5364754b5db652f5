/*
 * Bridges calls that arrive as raw native parameter blocks to a PdfConformer object. Either Invoke
 * overload first runs the shared block check in PdfUniversalResource, then gets the conformer and
 * hands off to InvokeInternal. InvokeInternal reads a method selector from paramList, checks the
 * input and output type lists for that selector, and reads any arguments by offset. It then calls
 * the conformer and writes results into outParamList. Results go back as HRESULT ints: S_OK,
 * E_INVALIDARG for bad input or an unknown selector, and E_FAIL when the handle finds no
 * conformer.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal.ManagedResource
{
    internal static class PdfConformerResource
    {
        /// <summary>
        /// HRESULT codes returned to the native side. The unchecked casts are needed because these
        /// hex values have the high bit set and exceed int.MaxValue.
        /// </summary>
        private const int S_OK = 0;
        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private const int E_FAIL = unchecked((int)0x80004005);

        private const int GetUnmanagedFlagsMethod = 0;
        private const int ReportErrorMethod = 1;
        private const int GetIdentificationInfoMethod = 2;

        private const int IdentificationPart = 0;
        private const int IdentificationAmd = 1;
        private const int IdentificationConformance = 2;

        /// <summary>
        /// The handle sits at the very start of paramList. Because of the as cast, a missing
        /// resource and a resource of another type both give E_FAIL rather than an exception.
        /// </summary>
        public static int Invoke(ManagedResourceManager manager, IntPtr paramList,
            MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(paramList, typeList))
                return E_INVALIDARG;
            PdfConformer pdfConformer = manager.GetResource(ResourceType.PdfConformer, Marshal.ReadIntPtr(paramList)) as PdfConformer;

            if (pdfConformer == null)
                return E_FAIL;
            return InvokeInternal(pdfConformer, paramList, typeList, outParamList, outTypeList);
        }

        public static int Invoke(PdfConformer conformer, IntPtr paramList,
            MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(paramList, typeList))
                return E_INVALIDARG;

            return InvokeInternal(conformer, paramList, typeList, outParamList, outTypeList);
        }

        private static int InvokeInternal(PdfConformer conformer, IntPtr paramList,
            MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            PdfUniversalResource.ParameterValidator validateParameters = new PdfUniversalResource.ParameterValidator(Marshal.SizeOf(typeof(IntPtr)), Marshal.SizeOf(typeof(int)));

            switch (validateParameters.ReadMethod(paramList))
            {
                case GetUnmanagedFlagsMethod:
                    // A typeList of exactly two entries means the call carries no arguments beyond
                    // the leading ones. The 64-bit flags fill the single out slot.
                    if (!validateParameters.TypeIsValid(outParamList, outTypeList, MarshalType.Int64) || typeList.Length != 2)
                        return E_INVALIDARG;
                    Marshal.WriteInt64(outParamList, conformer.UnmanagedFlags);
                    break;

                case ReportErrorMethod:
                    if (!validateParameters.TypesAreValid(typeList, outTypeList) ||
                        !validateParameters.CountsEqual(paramList, 0, 0, 1, 0, 0))
                        return E_INVALIDARG;
                    // The string slot points to an array of string pointers, so an extra
                    // ReadIntPtr is needed to reach the first one. That pointer is then read as a
                    // null-terminated UTF-16 string.
                    IntPtr stringPtr = validateParameters.ReadStringPtr(paramList);
                    if (stringPtr == IntPtr.Zero)
                        return E_INVALIDARG;
                    conformer.ReportError(Marshal.PtrToStringUni(Marshal.ReadIntPtr(stringPtr)));
                    break;

                case GetIdentificationInfoMethod:
                    if (typeList.Length != 3 || typeList[2] != MarshalType.Int32 ||
                        outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 2 ||
                        outTypeList[0] != MarshalType.BStr ||
                        outTypeList[1] != MarshalType.BStr)
                        return E_INVALIDARG;
                    // The offset skips one pointer-sized entry and one int-sized entry to reach
                    // the third entry, which is why typeList[2] must be Int32. On 64-bit the
                    // offset is 8 + 4 = 12.
                    int type = Marshal.ReadInt32(paramList, validateParameters.IntPtrSize + validateParameters.Int32Size);
                    string subPart;
                    string result;
                    switch (type)
                    {
                        case IdentificationPart:
                            result = conformer.GetIdentificationPart(out subPart);
                            break;
                        case IdentificationAmd:
                            result = conformer.GetIdentificationAmd(out subPart);
                            break;
                        case IdentificationConformance:
                            result = conformer.GetIdentificationConformance(out subPart);
                            break;
                        default:
                            return E_INVALIDARG;
                    }
                    // Both strings are written as newly allocated BSTRs, at offset 0 and offset
                    // IntPtrSize (0 and 8 on 64-bit). Nothing here frees them, so ownership passes
                    // to whoever reads outParamList.
                    Marshal.WriteIntPtr(outParamList, 0, Marshal.StringToBSTR(result));
                    Marshal.WriteIntPtr(outParamList, validateParameters.IntPtrSize, Marshal.StringToBSTR(subPart));
                    break;

                default:
                    return E_INVALIDARG;
            }

            return S_OK;
        }
    }
}
