/*
 * Treats two binary operations as equal when their file names match ignoring case and their kinds
 * match, the same rule the ordering comparer uses.
 */
using System;
using System.Collections.Generic;
using Renraro.Utils;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// Equality comparer for asset image, i.e. filename
    /// </summary>
    public class BinaryOperationEqualityComparer : IEqualityComparer<BinaryOperation>
    {
        #region IEqualityComparer interface

        public bool Equals( BinaryOperation x, BinaryOperation y )
        {
            return string.Equals(x.FileName, y.FileName, System.StringComparison.OrdinalIgnoreCase) 
                && x.OperationKind == y.OperationKind;
        }

        public int GetHashCode( BinaryOperation operation )
        {
            // Hashes the name with the same case-insensitive comparer that Equals uses, so "A.JPG"
            // and "a.jpg" with the same kind get equal hashes.
            return HashUtil.GetHashCodeForIEnumerable(
                new List<int>() {
                    StringComparer.OrdinalIgnoreCase.GetHashCode( operation.FileName ), 
                    operation.OperationKind.GetHashCode(),
                } );
        }
        #endregion
    }
}
