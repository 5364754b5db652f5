namespace Renraro.Jobs
{
    /// <summary>A text the job reports back.</summary>
    public class JobOutput_Message : JobOutputBase
    {
        public JobOutput_Message(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public override JobResultOutput ToJobResultOutput()
        {
            var output = base.ToJobResultOutput();
            output.Message = Message;
            return output;
        }
    }
}
