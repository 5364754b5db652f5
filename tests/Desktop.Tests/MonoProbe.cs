using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Desktop.Tests
{
    /// <summary>
    /// Runs a net48 probe of tests/ (built beside the calling test project) under mono on an X display, with
    /// the given environment, and returns its exit code and what it printed (standard output, then standard
    /// error). Linked into the other test projects that run a probe.
    /// </summary>
    public static class MonoProbe
    {
        /// <summary>The build configuration of the calling test project (Debug, Release).</summary>
        public static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;

        public static (int ExitCode, string Output) Run(string probe, IDictionary<string, string> environment, params string[] args)
        {
            return Start("mono", Path.Combine(FindTests(), probe, "bin", Configuration, "net48", probe + ".exe"), environment, args);
        }

        /// <summary>Runs the program's assembly with its host (mono or dotnet), as <see cref="Run"/> runs a probe.</summary>
        public static (int ExitCode, string Output) Start(string host, string assembly, IDictionary<string, string> environment, params string[] args)
        {
            // Under load mono's Windows Forms now and then fails to start on the display; the program has not
            // run then, and is started once more.
            var (exitCode, output, errors) = startOnce(host, assembly, environment, args);
            if (exitCode != 0 && output.Length == 0 && errors.Contains("System.TypeInitializationException"))
            {
                (exitCode, output, errors) = startOnce(host, assembly, environment, args);
            }
            // stderr comes after, for a failure's message.
            return (exitCode, output + errors);
        }

        private static (int ExitCode, string Output, string Errors) startOnce(string host, string assembly, IDictionary<string, string> environment, string[] args)
        {
            var start = new ProcessStartInfo(host) { RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(assembly);
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            start.Environment["DISPLAY"] = Display();
            start.Environment["MONO_IOMAP"] = "all";
            foreach (var variable in environment ?? new Dictionary<string, string>())
            {
                start.Environment[variable.Key] = variable.Value;
            }
            Process process = Process.Start(start);
            var errors = new StringBuilder();
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (errors) errors.AppendLine(e.Data); };
            process.BeginErrorReadLine();
            var output = process.StandardOutput.ReadToEndAsync();
            if (!process.WaitForExit(120000))
            {
                process.Kill();
                throw new TimeoutException(string.Join(" ", args));
            }
            process.WaitForExit();
            lock (errors) return (process.ExitCode, output.Result, errors.ToString());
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

        private static string FindTests()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "tests", "Desktop.Tests")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "tests");
        }
    }
}
