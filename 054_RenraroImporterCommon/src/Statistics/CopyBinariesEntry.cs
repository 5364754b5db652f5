/*
 * Statistics entry for the CopyBinaries phase. It counts binaries copied from binary data and
 * binaries copied from existing ones, and logs their total, naming the existing share only when
 * there is one.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class CopyBinariesEntry : BaseStatEntry
    {
        int CopiedFromBinaryData;
        int CopiedFromExistingBinaries;

        public CopyBinariesEntry(DateTime started, TimeSpan timeSpan, int copiedFromBinaryData, int copiedFromExistingBinaries)
            : base(ImportPhase.CopyBinaries, started, timeSpan)
        {
            CopiedFromBinaryData = copiedFromBinaryData;
            CopiedFromExistingBinaries = copiedFromExistingBinaries;
        }

        public override string ToLogInfoString()
        {
            // Example: 7 from data and 3 existing gives "Binaries copied: 10 of which 3 were
            // already in Renraro"; with 0 existing, the clause is left out.
            int i = CopiedFromBinaryData + CopiedFromExistingBinaries;
            if (CopiedFromExistingBinaries == 0)
            {
                return string.Format("Binaries copied: {0}", i);
            }
            else
            {
                return string.Format("Binaries copied: {0} of which {1} were already in Renraro", i, CopiedFromExistingBinaries);
            }
        }
    }
}
