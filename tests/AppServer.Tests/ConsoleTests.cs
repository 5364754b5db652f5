using System;
using System.Diagnostics;
using System.IO;
using Model.Tests;
using Xunit;

namespace AppServer.Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void ConsoleRefusesToStartWithoutALicence()
        {
            var settings = TestDatabase.Create("renraro_test_appserver_console");
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Renraro.ApplicationServer.ConsoleApp.dll"));
            start.Environment["RENRARO_CONN"] = settings.ConnectionString;

            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEnd();
            Assert.True(process.WaitForExit(60000));

            Assert.NotEqual(0, process.ExitCode);
            Assert.Contains("Pims.PLicenseException: No license is installed in database 'renraro_test_appserver_console'", error);
            Assert.DoesNotContain("Application Server running!", output.Result);
        }
    }
}
