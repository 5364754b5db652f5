using System;

namespace Pims.Dal.JobsHelper
{
    /// <summary>
    /// Binaries given to jobs as input.
    /// </summary>
    public static class JobsBinaryHelper
    {
        /// <summary>The binary's bytes; throws when there is no binary under the id.</summary>
        public static byte[] GetBinary(IBinaries binariesDAL, Guid binaryId)
        {
            var binary = binariesDAL.GetBinaryData(binaryId);
            if (binary == null)
            {
                throw new InvalidOperationException($"Binary with id {binaryId} was not found.");
            }
            return binary.Data;
        }
    }
}
