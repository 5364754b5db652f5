/*
 * Pairs a file name with an operation kind as a value that cannot change after construction;
 * ToString renders it as the quoted name followed by the kind in parentheses.
 */
using Pims.Dal;

using Renraro.Utils;
using Renraro.Formatters;
using Renraro.PTableImporterExporterCommon;
using Renraro.ImporterPTableBased.SupplierImportStatistics;

namespace Renraro.ImporterPTableBased
{
    public class BinaryOperation
    {
        public BinaryOperation( string fileName, OperationKind operationKind )
        {
            FileName = fileName;
            OperationKind = operationKind;
        }

        #region ToString override

        public override string ToString()
        {
            return string.Format( "'{0}' ({1})", FileName, OperationKind );
        }
        #endregion
        #region Public fields

        /// <summary>
        /// Both fields are readonly and set only by the constructor, so sorting or hashing an
        /// operation stays stable.
        /// </summary>
        public readonly string FileName;
        public readonly OperationKind OperationKind;

        #endregion
    }
}
