using System.IO;
using NativeExcel;

namespace Renraro.IO
{
    /// <summary>Opens workbooks for the importers.</summary>
    public static class PExcelFactory
    {
        public static IWorkbook LoadWorkbookFromStream(Stream stream)
        {
            return new Workbook(stream);
        }

        public static IWorkbook LoadWorkbookFromFile(string path)
        {
            return new Workbook(path);
        }
    }
}
