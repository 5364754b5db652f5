using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace NorroviaProviders.Tests
{
    /// <summary>
    /// Runs the provider form of examples/NorroviaRunner ("provider CLASS ...") with the given environment: its net10.0
    /// build with dotnet, its net48 build (the net48 providers) under mono. Returns the exit code and what it printed
    /// (standard output, then standard error).
    /// </summary>
    public static class Runner
    {
        private static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;

        private static readonly string Folder = FindFolder();

        /// <summary>An example input file beside the runner.</summary>
        public static string Example(string name)
        {
            return Path.Combine(Folder, name);
        }

        public static (int ExitCode, string Output) Provider(bool mono, IDictionary<string, string> environment, params string[] args)
        {
            var start = new ProcessStartInfo(mono ? "mono" : "dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(Folder, "bin", Configuration, mono ? "net48/NorroviaRunner.exe" : "net10.0/NorroviaRunner.dll"));
            start.ArgumentList.Add("provider");
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            foreach (var variable in environment ?? new Dictionary<string, string>())
            {
                start.Environment[variable.Key] = variable.Value;
            }
            using (Process process = Process.Start(start))
            {
                var errors = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output + errors.Result);
            }
        }

        private static string FindFolder()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "examples", "NorroviaRunner")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "examples", "NorroviaRunner");
        }
    }
}
