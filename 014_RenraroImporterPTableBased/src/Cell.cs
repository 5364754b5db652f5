/*
 * Holds a column and row index with value equality, so equal cells collapse to one entry in sets
 * and dictionaries.
 */
using System;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// Helper class containing an Excel cell index. Used for collecting all codes with errors
    /// </summary>
    public class Cell : IEquatable<Cell>
    {
        public readonly int ColumnIndex;
        public readonly int RowIndex;

        public Cell( int columnIndex, int rowIndex )
        {
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
        }

        #region Implementation of IEquatable interface

        public bool Equals( Cell other )
        {
            // A null other gives false.
            return other != null && ColumnIndex == other.ColumnIndex && RowIndex == other.RowIndex;
        }

        public override bool Equals( object obj )
        {
            return Equals( obj as Cell );
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the product wrap on overflow; cell (2,5) gives 794 ^ 5 = 799.
                return ( ColumnIndex * 397 ) ^ RowIndex;
            }
        }

        #endregion

        public override string ToString()
        {
            return string.Format( "({0},{1})", ColumnIndex, RowIndex );
        }

        /// <summary>
        /// Returns a new cell with the row one higher and the column unchanged, e.g. (3,0) becomes
        /// (3,1); this cell stays as it is.
        /// </summary>
        public Cell ToExcelCell()
        {
            return new Cell(ColumnIndex, RowIndex + 1);
        }
    }
}
