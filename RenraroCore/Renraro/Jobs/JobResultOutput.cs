using System;

namespace Renraro.Jobs
{
    /// <summary>
    /// One output of a finished job as the client sees it: a message, or a file stored as a binary.
    /// </summary>
    public class JobResultOutput
    {
        public string OutputType { get; set; }

        public string Message { get; set; }

        public string FileName { get; set; }

        public Guid? BinaryId { get; set; }
    }
}
