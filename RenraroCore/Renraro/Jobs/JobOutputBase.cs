using System.Collections.Generic;

namespace Renraro.Jobs
{
    /// <summary>
    /// One output of a job action. Outputs that carry files list them as binaries to persist.
    /// </summary>
    public abstract class JobOutputBase
    {
        public virtual List<JobBinaryInfo> GetJobOutputBinaryInfoList()
        {
            return new List<JobBinaryInfo>();
        }

        public virtual JobResultOutput ToJobResultOutput()
        {
            return new JobResultOutput { OutputType = GetType().Name };
        }
    }
}
