using System;

namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// Two import values (or stages) that cannot be compared with each other.
    /// </summary>
    public class PImportCompareException : Exception
    {
        public PImportCompareException(string message) : base(message)
        {
        }
    }
}
