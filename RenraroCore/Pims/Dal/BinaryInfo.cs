using System;

namespace Pims.Dal
{
    /// <summary>
    /// What is stored with a binary besides its bytes: the file name. FileExtension and ModifiedDate
    /// are set by the importers' BinaryUtil; the store keeps neither.
    /// </summary>
    public class BinaryInfo
    {
        public BinaryInfo(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
        public string FileExtension { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
