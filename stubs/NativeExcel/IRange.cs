// Stand-in for the NativeExcel workbook library: a cell range.
namespace NativeExcel
{
    /// <summary>A rectangle of cells; a single cell has a Value.</summary>
    public interface IRange
    {
        /// <summary>The first row and column of the range (1-based).</summary>
        int Row { get; }

        int Column { get; }

        /// <summary>The rows / columns of the range (Count = how many).</summary>
        IRange Rows { get; }

        IRange Columns { get; }

        int Count { get; }

        /// <summary>The cell at the 1-based row and column, counted from the range's first cell.</summary>
        IRange this[int row, int column] { get; }

        /// <summary>The value of the range's first cell: string, double, bool, DateTime or null.</summary>
        object Value { get; }
    }
}
