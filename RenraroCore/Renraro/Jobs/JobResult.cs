using System.Collections.Generic;
using System.Linq;

namespace Renraro.Jobs
{
    /// <summary>
    /// The result of a succeeded job: its outputs in the order the actions gave them.
    /// </summary>
    public class JobResult
    {
        public List<JobResultOutput> Outputs { get; set; } = new List<JobResultOutput>();

        public static JobResult CreateFromJobOutputList(List<JobOutputBase> jobOutputList)
        {
            return new JobResult { Outputs = jobOutputList.Select(o => o.ToJobResultOutput()).ToList() };
        }
    }
}
