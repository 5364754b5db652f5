namespace Renraro.Jobs
{
    /// <summary>A report file produced by the native Excel report.</summary>
    public class JobOutput_Report_Native : JobOutput_File
    {
        public JobOutput_Report_Native(string fileName, byte[] bytes) : base(fileName, bytes)
        {
        }
    }
}
