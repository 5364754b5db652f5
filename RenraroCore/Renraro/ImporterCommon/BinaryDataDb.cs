using System;
using System.Collections.Generic;
using System.Data;
using Pims.Dal;
using Renraro.Model;
using Renraro.Model.Binaries;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    /// <summary>
    /// Uploads an import's binaries into the stored binaries (Binaries), in the import's
    /// transaction when one is given. Identical files named by several cells are uploaded once.
    /// </summary>
    public class BinaryDataDb : IBinaryDataDb
    {
        private readonly IBinaries binaries;
        private readonly IDbTransaction transaction;
        private readonly Dictionary<IBinaryData, IBinaryData> uploaded = new Dictionary<IBinaryData, IBinaryData>(new BinaryDataEqualityComparer());

        public BinaryDataDb(IBinaries binaries, IDbTransaction transaction = null)
        {
            this.binaries = binaries;
            this.transaction = transaction;
        }

        public BinaryCellStringContainer ExchangeBinaryDataWithTheOnesAlreadyInBinaryData(int sessionId, BinaryCellStringContainer binaryCellStrings, int commandTimeout)
        {
            var result = new BinaryCellStringContainer();
            var first = new Dictionary<IBinaryData, IBinaryData>(new BinaryDataEqualityComparer());
            foreach (IBinaryCellString cellString in binaryCellStrings)
            {
                IBinaryData binaryData = binaryCellStrings[cellString];
                if (binaryData.Origin == BinaryOrigin.BinaryDataToImport && uploaded.TryGetValue(binaryData, out IBinaryData alreadyUploaded))
                    result.Add(cellString, alreadyUploaded);
                else if (binaryData.Origin == BinaryOrigin.BinaryDataToImport && first.TryGetValue(binaryData, out IBinaryData same) && !ReferenceEquals(same, binaryData))
                    result.Add(cellString, same);
                else
                {
                    first[binaryData] = binaryData;
                    result.Add(cellString, binaryData);
                }
            }
            return result;
        }

        public IBinaryData UploadToDatabase(IBinaryData binaryData, int commandTimeout)
        {
            if (uploaded.TryGetValue(binaryData, out IBinaryData alreadyUploaded))
                return alreadyUploaded;
            var id = Guid.NewGuid();
            binaryData.BinaryStream.ResetPosition();
            IBinaryProcessingStatus status = binaries.SaveBinaryData(id, BinaryVariantState.Original, binaryData.BinaryStream.Data, (BinaryDataType)binaryData.DataType,
                new BinaryInfo(binaryData.FileNameWithExtension), transaction);
            if (status.CurrentState == ProgressUpdateState.Failed)
                throw new InvalidOperationException($"Uploading {binaryData.ToDisplay()} failed: {status.Error}");
            var result = new BinaryData(BinaryOrigin.UploadedBinary, id, binaryData.FileName, binaryData.FileExtension, binaryData.DataType, binaryData.Size,
                binaryData.CheckSum ?? 0, binaryData.SessionId ?? 0, binaryData.Modified, binaryData.BinaryStream, binaryData.PreviewData);
            uploaded[binaryData] = result;
            return result;
        }
    }
}
