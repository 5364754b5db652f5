using System;

namespace Renraro.ImporterCommon
{
    /// <summary>A binary cell names neither a url, a path nor a file name; the caller adds the cell.</summary>
    public class PImportStringFoundIsNotValidUrlPathOrFileName : Exception
    {
        public string CellString { get; }

        public PImportStringFoundIsNotValidUrlPathOrFileName(string message, string cellString)
            : base(message)
        {
            CellString = cellString;
        }
    }
}
