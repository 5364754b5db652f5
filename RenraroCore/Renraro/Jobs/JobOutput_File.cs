using System;
using System.Collections.Generic;

namespace Renraro.Jobs
{
    /// <summary>A file the job produced; it is stored as a binary under a new id.</summary>
    public class JobOutput_File : JobOutputBase
    {
        public JobOutput_File(string fileName, byte[] bytes)
        {
            FileName = fileName;
            Bytes = bytes;
            BinaryId = Guid.NewGuid();
        }

        public string FileName { get; }

        public byte[] Bytes { get; }

        public Guid BinaryId { get; }

        public override List<JobBinaryInfo> GetJobOutputBinaryInfoList()
        {
            return new List<JobBinaryInfo> { new JobBinaryInfo(FileName, BinaryId, Bytes) };
        }

        public override JobResultOutput ToJobResultOutput()
        {
            var output = base.ToJobResultOutput();
            output.FileName = FileName;
            output.BinaryId = BinaryId;
            return output;
        }
    }
}
