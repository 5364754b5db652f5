using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Desktop.Tests;

namespace NorroviaProviders.Tests
{
    /// <summary>
    /// Runs the provider form of examples/NorroviaRunner ("provider CLASS ...") with the given environment: its net10.0
    /// build with dotnet, its net48 build (the net48 providers) under mono. Returns the exit code and what it printed
    /// (standard output, then standard error).
    /// </summary>
    public static class Runner
    {
        private static readonly string Folder = FindFolder();

        /// <summary>An example input file beside the runner.</summary>
        public static string Example(string name)
        {
            return Path.Combine(Folder, name);
        }

        public static (int ExitCode, string Output) Provider(bool mono, IDictionary<string, string> environment, params string[] args)
        {
            string assembly = Path.Combine(Folder, "bin", MonoProbe.Configuration, mono ? "net48/NorroviaRunner.exe" : "net10.0/NorroviaRunner.dll");
            return MonoProbe.Start(mono ? "mono" : "dotnet", assembly, environment, new[] { "provider" }.Concat(args).ToArray());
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
