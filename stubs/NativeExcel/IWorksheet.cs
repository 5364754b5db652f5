// Stand-in for the NativeExcel workbook library: a worksheet.
namespace NativeExcel
{
    /// <summary>A worksheet: its name, its cells and the range its values use.</summary>
    public interface IWorksheet
    {
        string Name { get; }

        /// <summary>All cells, by 1-based row and column.</summary>
        IRange Cells { get; }

        /// <summary>The smallest range holding every non-empty cell (the first cell when none is used).</summary>
        IRange UsedRange { get; }
    }
}
