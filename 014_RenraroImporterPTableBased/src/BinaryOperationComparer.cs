/*
 * Orders binary operations by file name, ordinal and case-insensitive, and breaks ties on the
 * operation kind's integer value.
 */
using System;
using System.Collections.Generic;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// Comparer for asset image
    /// </summary>
    public class BinaryOperationComparer : IComparer<BinaryOperation>
    {
        #region IComparer interface

        public int Compare( BinaryOperation x, BinaryOperation y )
        {
            int c = string.Compare( 
                        x.FileName, 
                        y.FileName, 
                        System.StringComparison.OrdinalIgnoreCase );
            if ( c == 0 )
            {
                // Only the sign matters: kinds 1 and 3 give 1 - 3 = -2, so x sorts first.
                c = ( int )x.OperationKind - ( int )y.OperationKind;
            }
            return c;
        }

        #endregion
    }
}
