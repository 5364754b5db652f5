/*
 * Maps an import preview to its API form, copying row counts and converting every column, row and
 * cell. Column display names and cell display values come from ImportDataTablePreviewGenerator.
 * The mappings use Select, so the conversion is deferred and runs only when the collections are
 * enumerated, for example during serialisation.
 */
using Renraro.ClientAPI.Models.Models.StandardItemsImport;
using Renraro.ImporterStandardItems;
using Renraro.Model.ImporterStandardItems;
using System.Linq;

namespace Renraro.ClientAPI.Controllers
{
    public static class RenraroModelToApiModelHelper
    {
        /// <summary>
        /// Limit passed with each cell value when building its display value.
        /// </summary>
        private const int cMaxCharsInDisplayValue = 20;

        public static ApiImportDataTablePreview GetApiModelFromRenraroModel(ImportDataTablePreview importDataTablePreview)
        {
            var model = new ApiImportDataTablePreview()
            {
                PreviewRowCount = importDataTablePreview.PreviewRowCount,
                TotalRowCount = importDataTablePreview.TotalRowCount,
                Columns = importDataTablePreview.Columns.Select(c => getApiColumnFromModelColumn(c)),
                Rows = importDataTablePreview.Rows.Select(r => getApiRowFromModelRot(r)),
            };

            return model;
        }



        /// <summary>
        /// Keeps the raw column name and adds the display name derived from it.
        /// </summary>
        private static ApiImportDataTablePreviewColumn getApiColumnFromModelColumn(ImportDataTablePreviewColumn c)
        {
            return new ApiImportDataTablePreviewColumn
            {
                Name = c.Name,
                DisplayName = ImportDataTablePreviewGenerator.ToDisplayColumnName(c.Name)
            };
        }

        private static ApiImportDataTablePreviewRow getApiRowFromModelRot(ImportDataTablePreviewRow r)
        {
            return new ApiImportDataTablePreviewRow()
            {
                Cells = r.Cells.Select(c => getApiCellFromModelCell(c))
            };
        }

        /// <summary>
        /// Keeps the raw value beside its shortened display form, so clients can show one and still
        /// use the other.
        /// </summary>
        private static ApiImportDataTablePreviewCell getApiCellFromModelCell(ImportDataTablePreviewCell c)
        {
            return new ApiImportDataTablePreviewCell()
            {
                Value = c.Value,
                DisplayValue = ImportDataTablePreviewGenerator.ToDisplayCellValue(c.Value, cMaxCharsInDisplayValue)
            };
        }
    }
}
