using System;
using System.Diagnostics;
using System.IO;

namespace NorroviaProviders.Tests
{
    /// <summary>
    /// Runs the net48 host probe (tests/NorroviaProviders.Probe) under mono with a web root of its own.
    /// </summary>
    public static class MonoProbe
    {
        private static readonly string Probe = Path.Combine(FindRoot(), "tests", "NorroviaProviders.Probe", "bin",
#if DEBUG
            "Debug",
#else
            "Release",
#endif
            "net48", "NorroviaProviders.Probe.exe");

        public static (int ExitCode, string Output) Run(string webRoot, params string[] args)
        {
            return RunTrusting(webRoot, null, args);
        }

        /// <summary>As Run, with the server certificate of this thumbprint trusted (NORROVIA_TRUSTED_CERT).</summary>
        public static (int ExitCode, string Output) RunTrusting(string webRoot, string trustedCertificate, params string[] args)
        {
            var start = new ProcessStartInfo("mono") { RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Probe);
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }

            start.Environment["NORROVIA_ROOT"] = webRoot;
            start.Environment["MONO_IOMAP"] = "all";
            if (trustedCertificate != null)
            {
                start.Environment["NORROVIA_TRUSTED_CERT"] = trustedCertificate;
            }

            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit(120000);
                return (process.ExitCode, output);
            }
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "040_NorroviaRendering")))
            {
                dir = dir.Parent;
            }

            return dir.FullName;
        }
    }
}
