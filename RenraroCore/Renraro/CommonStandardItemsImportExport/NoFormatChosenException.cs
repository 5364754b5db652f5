using System;

namespace Renraro.CommonStandardItemsImportExport
{
    /// <summary>A text cannot be read as a date or number because no format is chosen for it.</summary>
    public class NoFormatChosenException : Exception
    {
        public NoFormatChosenException(string message)
            : base(message)
        {
        }
    }
}
