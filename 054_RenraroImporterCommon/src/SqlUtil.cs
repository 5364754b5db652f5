using Renraro.Data;
using System.Data;

namespace Renraro.ImporterCommon {
  public static class SqlUtil {
    #region ItemCounts

    /// <summary>
    /// Returns estimated, not exact, counts per BaseType, because TABLESAMPLE reads only a share of
    /// the pages. Callers must scale the counts by 100 / percentage, e.g. 5 at 20 percent is about
    /// 25.
    /// </summary>
    public static DataTable GetItemCountsPerBaseTypeDataTable(Pims.Dal.ITable tableDal,
      IDbTransaction trans, int percentage) {

      SqlBuilder asb = new SqlBuilder();
      asb.AppendLine(
        "SELECT BaseType, COUNT_BIG(*) AS Count"); // (There exists a COUNT_BIG(int BaseType) function, but count(*) returns a count, and we need to cast to long anyway for summation)
      asb.AppendLine(
        "FROM Items");
      // The percentage is interpolated into the SQL text. It is an int, so only a number can end
      // up there.
      asb.AppendLine(
        $"TABLESAMPLE( {percentage} PERCENT )"); // Param is an int4 so no injection risk

      asb.AppendLine(
        "GROUP BY BaseType");

      DataTable itemCountTable = new DataTable("ItemCountByBaseType");

      // Runs inside the given transaction so the sample sees the same data as the rest of the
      // import.
      tableDal.DBU.Fill(asb, itemCountTable, trans);

      return itemCountTable;
    }
    #endregion ItemCounts
  }
}
