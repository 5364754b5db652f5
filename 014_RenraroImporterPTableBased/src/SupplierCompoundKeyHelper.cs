/*
 * Reads a supplier compound key from the first two columns of a DataRow, column 0 as identifier
 * and column 1 as key, each turned into a string with the given culture.
 */
using Renraro.Model.SupplierPortal;
using System.Data;
using System.Globalization;

namespace Renraro.ImporterPTableBased
{
    public class SupplierCompoundKeyHelper
    {
        public static SupplierCompoundKey GetSupplierCompoundKeyFromDataRow(DataRow dataRow, CultureInfo culture, int rowIndex)
        {
            // The Cell column numbers 1 and 2 are one-based counterparts of column indexes 0 and
            // 1, while rowIndex is passed through unchanged.
            string identifier = getAsString(dataRow[0], culture, 1, rowIndex);
            string key = getAsString(dataRow[1], culture, 2, rowIndex);
            return new SupplierCompoundKey(identifier, key);
        }

        private static string getAsString(object o, CultureInfo culture, int columnIndex, int rowIndex)
        {
            try
            {
                return TypeConversionUtil.ConvertValueToString(o, culture);
            }
            catch (System.Exception ex)
            {
                // Any conversion failure, such as an unsupported column type, is rethrown with its
                // message and the offending cell.
                throw new PImportTypeFoundInDataTableNotSupported(ex.Message, new Cell(columnIndex, rowIndex));
            }
        }

    }
}
