// Stand-in for the Norrovia host API: reads an .xlsx workbook (over ClosedXML) into a DataSet,
// one table per sheet; the first row gives the column names, all cells are read as text. As
// the host's reader does, a sheet name containing a space is reported in quotes ('Code lists').
using System.Data;
using System.Linq;
using ClosedXML.Excel;

namespace Norrovia.DataIntegration.Providers.ExcelProvider
{
    public class ExcelReader
    {
        public ExcelReader(string path)
        {
            ExcelSet = new DataSet();
            using (var workbook = new XLWorkbook(path))
            {
                foreach (IXLWorksheet sheet in workbook.Worksheets)
                {
                    var table = new DataTable(sheet.Name.Contains(" ") ? "'" + sheet.Name + "'" : sheet.Name);
                    IXLRange used = sheet.RangeUsed();
                    if (used != null)
                    {
                        foreach (IXLCell cell in used.FirstRow().Cells())
                        {
                            string name = cell.GetString();
                            table.Columns.Add(table.Columns.Contains(name) || name.Length == 0 ? "Column" + (table.Columns.Count + 1) : name, typeof(string));
                        }

                        foreach (IXLRangeRow row in used.Rows().Skip(1))
                        {
                            table.Rows.Add(Enumerable.Range(1, table.Columns.Count).Select(i => (object)row.Cell(i).GetString()).ToArray());
                        }
                    }

                    ExcelSet.Tables.Add(table);
                }
            }
        }

        public DataSet ExcelSet { get; }
    }
}
