/*
 * Collects binary operations keyed by file name, rejects a second operation for the same name and
 * enumerates the stored operations.
 */
using System;
using System.Collections.Generic;

using Pims.Dal;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// This is a container ('dictionary') for BinaryOperation's created when extracting zipped stream and
    /// used for temporary storing the operations on binaries to be performed in Renraro.
    /// </summary>
    public class BinaryOperationContainer : IEnumerable<BinaryOperation>
    {
        #region Private fields

        /// <summary>
        /// Uses the default comparer, so keys match case-sensitively; "A.jpg" and "a.jpg" count as
        /// different names here, unlike in the two BinaryOperation comparers.
        /// </summary>
        private Dictionary<string, BinaryOperation> dictionary = new Dictionary<string, BinaryOperation>();

        #endregion

        #region Public methods

        public void AddBinaryOperation( BinaryOperation binaryOperation )
        {
            var fileName = binaryOperation.FileName;
            // The check runs before Add, so on a collision the first operation stays and the
            // exception names the clashing file.
            if ( dictionary.ContainsKey( fileName ) )
            {
                throw new Exception( "Collision of filenames. Happened for filename '" + fileName + "'" );
            }
            dictionary.Add( fileName, binaryOperation );
        }

        /// <summary>
        /// Stops at the first collision; operations added before it remain in the container.
        /// </summary>
        public void AddBinaryOperations( IEnumerable<BinaryOperation> binaryOperations )
        {
            foreach ( var binaryOperation in binaryOperations )
            {
                AddBinaryOperation( binaryOperation );
            }
        }

        #endregion

        #region IEnumerable interface

        /// <summary>
        /// The enumeration order is whatever the dictionary yields, not sorted by file name.
        /// </summary>
        public IEnumerator<BinaryOperation> GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }
        #endregion

        #region IEnumerable_non_generic interface

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        #endregion
    }
}
