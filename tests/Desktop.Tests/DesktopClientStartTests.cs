using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Model.Tests;
using Renraro.Data;
using Xunit;

namespace Desktop.Tests
{
    // Starts the desktop client (010, Pims.AppClass.Main) under mono through tests/DesktopClient.Probe, on a
    // fresh database without a licence. Behind the licence check the probe holds the session the client holds
    // after a successful check, for a user stored with the interface language German.
    public class DesktopClientStartTests : IDisposable
    {
        private static readonly string Root = FindRoot();
        private static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        private static readonly string Probe = Path.Combine(Root, "tests", "DesktopClient.Probe", "bin", Configuration, "net48", "DesktopClient.Probe.exe");

        private readonly string mDatabase = "renraro_test_desktop_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        private readonly RenraroConnectionStringSettings mSettings;

        public DesktopClientStartTests()
        {
            mSettings = TestDatabase.Create(mDatabase);
            TestDatabase.Execute(mSettings, "INSERT INTO Users (UserId, Name, InterfaceLanguage) VALUES (@id, @name, @language)",
                ("id", "tester"), ("name", "Tester"), ("language", "de"));
        }

        private string ConnectionString => mSettings.ConnectionString;

        public void Dispose()
        {
            TestDatabase.Drop(mSettings);
        }

        [Fact]
        public void Start_WithoutLicence_IsRefused()
        {
            string output = Run("-", "no");

            Assert.Contains($"MessageBox: Pims.PLicenseException: No license is installed in database '{mDatabase}'.", output);
            Assert.DoesNotContain("Form: ", output);
        }

        [Fact]
        public void Start_UnknownLanguage_IsRefusedWithItsMessage()
        {
            string output = Run("tester", "yes", "/Language=xx-unknown");

            Assert.Contains("MessageBox: Unknown language 'xx-unknown' specified as start-up parameter", output);
            Assert.DoesNotContain("Form: ", output);
        }

        [Fact]
        public void Start_OpensTheMainWindowInTheUsersStoredLanguage()
        {
            Assert.Contains("Form: MainAppRibbonForm de", Run("tester", "yes"));
        }

        [Fact]
        public void Start_InPlmModeWithChosenLanguage_OpensTheSpecialStartupForm()
        {
            Assert.Contains("Form: SpecialStartupForm fr", Run("tester", "yes", "/Language=fr", "/StartMode=PLMMode"));
        }

        [Fact]
        public void Start_WithoutAccess_OpensTheDropForm()
        {
            Assert.Contains("Form: DropForm de", Run("tester", "no"));
        }

        private string Run(params string[] args)
        {
            var start = new ProcessStartInfo("mono") { RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Probe);
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            start.Environment["RENRARO_CONN"] = ConnectionString;
            start.Environment["DISPLAY"] = Display();
            Process process = Process.Start(start);
            var errors = new System.Text.StringBuilder();
            process.ErrorDataReceived += (s, e) => { lock (errors) errors.AppendLine(e.Data); };
            process.BeginErrorReadLine();
            var output = process.StandardOutput.ReadToEndAsync();
            if (!process.WaitForExit(60000))
            {
                process.Kill();
                throw new TimeoutException(string.Join(" ", args));
            }
            process.WaitForExit();
            // stderr comes after, for a failure's message.
            lock (errors) return output.Result + errors;
        }

        // Windows Forms under mono needs an X display: Xvfb :99 unless DISPLAY is set.
        private static string Display()
        {
            string display = Environment.GetEnvironmentVariable("DISPLAY");
            if (!string.IsNullOrEmpty(display))
            {
                return display;
            }
            if (!File.Exists("/tmp/.X11-unix/X99"))
            {
                Process.Start(new ProcessStartInfo("Xvfb", ":99") { RedirectStandardError = true });
                for (int i = 0; i < 50 && !File.Exists("/tmp/.X11-unix/X99"); i++)
                {
                    Thread.Sleep(100);
                }
            }
            return ":99";
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "010_Pims")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}
