namespace Renraro.Jobs
{
    /// <summary>The result (XML) of a query the job ran.</summary>
    public class JobOutput_RenraroQuery : JobOutputBase
    {
        public JobOutput_RenraroQuery(string query, string resultXml)
        {
            Query = query;
            ResultXml = resultXml;
        }

        public string Query { get; }

        public string ResultXml { get; }

        public override JobResultOutput ToJobResultOutput()
        {
            var output = base.ToJobResultOutput();
            output.Message = ResultXml;
            return output;
        }
    }
}
