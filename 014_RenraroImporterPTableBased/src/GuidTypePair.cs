using System;

using Pims;
using Pims.Dal;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// Combines a Guid object with a 'binary data type'-enumeration
    /// </summary>
    public class GuidTypePair
    {
        #region Constructor

        /// <summary>
        /// An immutable pair. The GUID identifies the binary in Renraro and the type selects how
        /// it is stored.
        /// </summary>
        public GuidTypePair( Guid guid, BinaryDataType binaryDataType )
        {
            this.Guid = guid;
            this.BinaryDataType = binaryDataType;
        }

        #endregion

        #region ToString override

        public override string ToString()
        {
            // Format: "<guid> (<type>)", as joined in BinaryEntry.ToString.
            return string.Format( "{0} ({1})", Guid, BinaryDataType );
        }

        #endregion
        #region Public fields

        public readonly Guid Guid;
        public readonly BinaryDataType BinaryDataType;

        #endregion
    }
}
