/*
 * Holds how many files and bytes were uploaded and compares that pair with an expected one,
 * throwing a single exception that names each field that differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class BinaryStats
    {
        public readonly Int32 NoOfFilesUploaded;
        public readonly long NoOfBytesUploaded;

        public BinaryStats(int noOfFilesUploaded, long noOfBytesUploaded)
        {
            NoOfFilesUploaded = noOfFilesUploaded;
            NoOfBytesUploaded = noOfBytesUploaded;
        }

        /// <summary>
        /// Throws exception if the BinaryStats is not equal to the actual BinaryStats.
        /// </summary>
        /// <param name="expectedBinaryStats"></param>
        public void ThrowExceptionIfNotEqual(BinaryStats expectedBinaryStats)
        {
            // Gathers one line per differing field, so a mismatch in both counts is reported
            // together instead of stopping at the first.
            var resultLines = new List<String>();

            if (NoOfFilesUploaded != expectedBinaryStats.NoOfFilesUploaded)
                resultLines.Add(string.Format("NoOfFiles: Actual {0}, Expected {1}", NoOfFilesUploaded, expectedBinaryStats.NoOfFilesUploaded));


            if (NoOfBytesUploaded != expectedBinaryStats.NoOfBytesUploaded)
                resultLines.Add(string.Format("NoOfBytes: Actual {0}, Expected {1}", NoOfBytesUploaded, expectedBinaryStats.NoOfBytesUploaded));

            // Throws only if some line was collected; for example, 3 files against an expected 4
            // with equal bytes yields just the NoOfFiles line.
            if (resultLines.Any())
                throw new Exception("Actual BinaryStats differs from expected:\r\n" + String.Join("\r\n", resultLines));
        }
    }
}
