using System;
using System.IO;
using Renraro.ImporterCommon;

namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// What a cell of an image or file feature names: a url (http/https), base64 data
    /// ("data:...;base64,..."), a path on disk, or a file in the assets zip (a plain file name or a
    /// relative path).
    /// </summary>
    public class BinaryCellString : IBinaryCellString
    {
        public string CellString { get; }
        public DataType DataType { get; }
        public CellStringKind Kind { get; }
        public Cell Cell { get; }

        /// <summary>A cell string looked up without its cell.</summary>
        public BinaryCellString(string cellString, DataType dataType)
            : this(cellString, dataType, null)
        {
        }

        public BinaryCellString(string cellString, DataType dataType, Cell cell)
        {
            CellString = cellString;
            DataType = dataType;
            Cell = cell;
            Kind = getKind(cellString);
        }

        private static CellStringKind getKind(string cellString)
        {
            if (string.IsNullOrWhiteSpace(cellString) || cellString.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                throw new PImportStringFoundIsNotValidUrlPathOrFileName($"'{cellString}' is neither a url, a path nor a file name.", cellString);
            if (cellString.StartsWith("data:", StringComparison.OrdinalIgnoreCase) && cellString.Contains(";base64,"))
                return CellStringKind.Base64Data;
            if (Uri.TryCreate(cellString, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.IsFile))
                return CellStringKind.FilePathOrUrl;
            return CellStringKind.FilePathInZipFile;
        }

        public override string ToString() => CellString;
    }
}
