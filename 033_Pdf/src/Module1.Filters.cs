using Leadtools.Internal;

// The native half of the filter (the PDF engine the entry points below lived in) is absent from this
// assembly: its entry points hand on to the Leadtools stand-in's LtPdfEngine.
internal partial class Module1
{
    internal static unsafe int fltInfoPDF(_INFODISPATCH* dispatch)
    {
        return LtPdfEngine.Info(dispatch);
    }

    internal static unsafe int fltLoadPDF(_LOADDISPATCH* dispatch)
    {
        return LtPdfEngine.Load(dispatch);
    }

    internal static unsafe int fltSavePDF(_SAVEDISPATCH* dispatch)
    {
        return LtPdfEngine.Save(dispatch);
    }

    internal static unsafe int fltDeletePagePDF(_DELETEPAGEDISPATCH* dispatch)
    {
        return LtPdfEngine.DeletePage(dispatch);
    }

    internal static unsafe int fltSavePDFCMYK(_SAVECMYKARRAYDISPATCH* dispatch)
    {
        return LtPdfEngine.SaveCmyk(dispatch);
    }

    internal static unsafe int fltFreeDataPDF(void* data, DATATYPE dataType)
    {
        return LtPdfEngine.FreeData(data, dataType);
    }

    internal static void L_FreeThreadData(int flags)
    {
        LtPdfEngine.FreeThreadData(flags);
    }

    internal static unsafe int L_CreateComparisonImages(char* pszInputPdfFile, sbyte* pszOutputImg, int nDPI, int bTransparency)
    {
        return LtPdfEngine.CreateComparisonImages(pszInputPdfFile, pszOutputImg, nDPI, bTransparency);
    }
}
