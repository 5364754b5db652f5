/*
 * A cell's string value together with its data type, string kind and source cell.
 */
namespace Renraro.Model.ImporterCommon
{
    public interface IBinaryCellString
    {
        string CellString { get; }
        DataType DataType { get; }
        CellStringKind Kind { get; }
        Cell Cell { get; }
    }
}
