using System;
using System.Diagnostics;
using System.IO;

namespace Imaging.Tests
{
    // Starts tests/Imaging.Probe under mono (the net48 parts draw with GDI+, which needs Mono's libgdiplus).
    internal static class MonoProbe
    {
        private static readonly string Probe = Path.Combine(FindRoot(), "tests", "Imaging.Probe", "bin",
            new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net48", "Imaging.Probe.exe");

        public static (int ExitCode, string Output) Run(params string[] args)
        {
            var info = new ProcessStartInfo("mono") { RedirectStandardOutput = true, RedirectStandardError = true };
            info.ArgumentList.Add(Probe);
            foreach (string arg in args)
                info.ArgumentList.Add(arg);
            using (Process process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output + error.Result);
            }
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Directory.Build.props")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
