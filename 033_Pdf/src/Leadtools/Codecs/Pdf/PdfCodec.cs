/*
 * Routes the PDF codec's info, load, save, delete-page, CMYK-save and free-data entry points to
 * native routines in Module1. Each one turns the IntPtr dispatch into the typed pointer its
 * routine expects and returns that routine's int status unchanged. Info, load and free-data also
 * call L_FreeThreadData(1) after their routine returns, but the save, delete-page and CMYK-save
 * paths do not.
 */
using Leadtools;
using Leadtools.Internal;
using System;

namespace Leadtools.Codecs.Pdf
{
    internal class PdfCodec : Leadtools.Internal.DefaultCodec
    {
        public PdfCodec()
        {
        }

        public override int fltInfo(IntPtr dispatch)
        {
            unsafe
            {
                // The status is stored in a local before L_FreeThreadData runs, so the cleanup
                // call cannot replace what the caller receives.
                int value = Module1.fltInfoPDF((_INFODISPATCH*)dispatch.ToPointer());
                Module1.L_FreeThreadData(1);
                return value;
            }
        }

        public override int fltLoad(IntPtr dispatch)
        {
            unsafe
            {
                int result = Module1.fltLoadPDF((_LOADDISPATCH*)dispatch.ToPointer());
                Module1.L_FreeThreadData(1);
                return result;
            }
        }

        public override int fltSave(IntPtr dispatch)
        {
            unsafe
            {
                // The dispatch must point to a save dispatch structure, because the cast does no
                // checking and a pointer to any other layout would be read as this one.
                return Module1.fltSavePDF((_SAVEDISPATCH*)dispatch.ToPointer());
            }
        }

        public override int fltDeletePage(IntPtr dispatch)
        {
            unsafe
            {
                return Module1.fltDeletePagePDF((_DELETEPAGEDISPATCH*)dispatch.ToPointer());
            }
        }

        public override int fltSaveCMYKArray(IntPtr dispatch)
        {
            unsafe
            {
                return Module1.fltSavePDFCMYK((_SAVECMYKARRAYDISPATCH*)dispatch.ToPointer());
            }
        }

        public override int fltFreeData(IntPtr data, int dataType)
        {
            unsafe
            {
                int result = Module1.fltFreeDataPDF(data.ToPointer(), (DATATYPE)dataType);
                Module1.L_FreeThreadData(1);
                return result;
            }
        }

        /// <summary>
        /// The input path is a char pointer and the output path is an sbyte pointer, and all four
        /// arguments are forwarded unchanged to L_CreateComparisonImages.
        /// </summary>
        public unsafe int CreateComparisonImages(char* pszInputPdfFile, sbyte* pszOutputImg, int nDPI, int bTransparency)
        {
            return Module1.L_CreateComparisonImages(pszInputPdfFile, pszOutputImg, nDPI, bTransparency);
        }
    }
}
