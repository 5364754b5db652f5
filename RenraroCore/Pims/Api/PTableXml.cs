using System.Linq;
using System.Xml.Linq;

namespace Pims.Api
{
    /// <summary>Writes a query result as XML: one Item per row, one Value per selected feature.</summary>
    public static class PTableXml
    {
        public static XElement ToXml(IPTable table, string language = null)
        {
            return new XElement("Result",
                table.Rows.Where(r => r.InFocus).Select(row => new XElement("Item",
                    new XAttribute("id", row.ItemID),
                    table.Columns.Cast<IFeature>().Select(column => new XElement("Value",
                        new XAttribute("id", column.ID),
                        row.GetDisplayValue(column, language) ?? "")))));
        }
    }
}
