namespace Renraro.ImporterCommon
{
    /// <summary>Worksheet helpers of the importers.</summary>
    public static class ExcelUtil
    {
        /// <summary>
        /// The worksheet column name of a 1-based column number: 1 gives A, 27 gives AA.
        /// </summary>
        public static string GetExcelColumnName(int columnNo)
        {
            string name = "";
            while (columnNo > 0)
            {
                int rest = (columnNo - 1) % 26;
                name = (char)('A' + rest) + name;
                columnNo = (columnNo - 1) / 26;
            }
            return name;
        }
    }
}
