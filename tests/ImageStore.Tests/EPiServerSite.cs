using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ImageStore.Tests
{
    /// <summary>
    /// A site of the example EPiServer host (examples/EPiServerHost) in its own folder; each Run
    /// starts the host under mono with one command and returns its output.
    /// </summary>
    public sealed class EPiServerSite : IDisposable
    {
        private static readonly string Host = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../examples/EPiServerHost/bin",
            new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name, "net48/EPiServerHost.exe"));

        public EPiServerSite()
        {
            Folder = Path.Combine(Path.GetTempPath(), "episite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
        }

        public string Folder { get; }

        public string Store => Path.Combine(Folder, "ImageStoreData");

        public string Run(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono") { WorkingDirectory = Folder, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Host);
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            start.Environment["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                string error = null;
                process.ErrorDataReceived += (s, e) => { if (e.Data != null) error += e.Data + "\n"; };
                process.BeginErrorReadLine();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000), "host timed out");
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, "host failed: " + error);
                return output;
            }
        }

        /// <summary>Adds a one-pixel GIF to the store's album; returns the file id.</summary>
        public int Seed(string album = "Products")
        {
            string gif = Path.Combine(Folder, "photo.gif");
            File.WriteAllBytes(gif, Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAAAAAAALAAAAAABAAEAAAICRAEAOw=="));
            return int.Parse(Run("seed", gif, album).Trim().Split(' ')[1]);
        }

        public void Dispose()
        {
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
