// Stand-in for the NativeExcel workbook library: a workbook, handed on to ClosedXML.
namespace NativeExcel
{
    /// <summary>A workbook and its worksheets.</summary>
    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
    }
}
