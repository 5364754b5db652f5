/*
 * Builds the location fragments that import exception messages append. The key and cell fragments
 * become empty strings on null, so messages still format.
 */
using Renraro.Model.SupplierPortal;


namespace Renraro.ImporterPTableBased
{
    public static class OutputHelper
    {
        public static string OutputStringIfKeyNotNull(SupplierCompoundKey key)
        {
            if (key == null)
            {
                return "";
            }
            return string.Format("Supplier Combined Key: {0}", key);
        }

        public static string OutputCellIfNotNull(Cell cell)
        {
            if (cell == null)
            {
                return "";
            }
            return string.Format("Cell: {0}", cell);
        }
        
        public static string OutputRow(int rowIndex)
        {
            return string.Format("Row: {0}", rowIndex);
        }
    }
}
