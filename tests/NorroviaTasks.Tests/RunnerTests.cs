// The example runner doing the host's part: a failing add-in and a refused parameter value.
using System;
using System.IO;
using Norrovia.Logging;
using Xunit;

namespace NorroviaTasks.Tests
{
    public class RunnerTests : HostTest
    {
        private static (int ExitCode, string Output) RunRunner(params string[] args)
        {
            TextWriter output = Console.Out, error = Console.Error;
            var captured = new StringWriter();
            Console.SetOut(captured);
            Console.SetError(captured);
            try
            {
                return (NorroviaRunner.Program.Main(args), captured.ToString());
            }
            finally
            {
                Console.SetOut(output);
                Console.SetError(error);
                LogManager.EchoToConsole = false;
            }
        }

        [Fact]
        public void AnAddInThatThrowsIsLoggedAndEndsWithResultFalse()
        {
            var (exitCode, output) = RunRunner("Norrovia.Scheduling.UrlAddIn.UrlAddIn", "Url=");

            Assert.Equal(1, exitCode);
            Assert.Contains("Exception sending request: System.InvalidOperationException", output);
            Assert.Contains("Result: False", output);
            Assert.Contains("ERROR Scheduled task UrlAddIn failed: System.InvalidOperationException", ReadLogs("System/ScheduledTasks"));
        }

        [Fact]
        public void AParameterValueOfTheWrongTypeIsRefused()
        {
            var (exitCode, output) = RunRunner("RunSqlAddIn", "LogDebugInfo=maybe");

            Assert.Equal(2, exitCode);
            Assert.Contains("Invalid value for LogDebugInfo (Boolean): LogDebugInfo=maybe", output);
        }
    }
}
