using System;
using System.Collections.Generic;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    /// <summary>Cells naming the same file (ignoring case) for the same data type are one binary.</summary>
    public class BinaryCellStringEqualityComparer : IEqualityComparer<IBinaryCellString>
    {
        public bool Equals(IBinaryCellString x, IBinaryCellString y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return x.DataType == y.DataType && string.Equals(x.CellString, y.CellString, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(IBinaryCellString obj) => StringComparer.OrdinalIgnoreCase.GetHashCode(obj.CellString ?? "") ^ (int)obj.DataType;
    }
}
