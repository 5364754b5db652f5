// Stand-in for the NativeExcel workbook library: the worksheets of a workbook.
namespace NativeExcel
{
    /// <summary>The worksheets, by 1-based position.</summary>
    public interface IWorksheets
    {
        int Count { get; }

        IWorksheet this[int index] { get; }
    }
}
