using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace IGSettings.Tests
{
    // Starts IGSettings.exe under mono with its own COM+ catalog (the COMAdmin stand-in keeps it under
    // XDG_CONFIG_HOME) and two component DLLs in its own /Location folder.
    public class IGSettingsToolTests : IDisposable
    {
        private static readonly string Root = FindRoot();
        private static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        private static readonly string Tool = Path.Combine(Root, "001_IGSettings", "bin", Configuration, "net48", "IGSettings.exe");
        private static readonly string Probe = Path.Combine(Root, "tests", "IGSettings.Probe", "bin", Configuration, "net48", "IGSettings.Probe.exe");

        private readonly string mDir = Path.Combine(Path.GetTempPath(), "igsettings-" + Guid.NewGuid().ToString("N"));
        private readonly string mLocation;

        public IGSettingsToolTests()
        {
            mLocation = Path.Combine(mDir, "components");
            Directory.CreateDirectory(mLocation);
            // Any PE file with a version resource serves as a component DLL.
            string pe = Path.Combine(Path.GetDirectoryName(Tool), "Interop.COMAdmin.dll");
            File.Copy(pe, Path.Combine(mLocation, "ABCImageMagick.dll"));
            File.Copy(pe, Path.Combine(mLocation, "ABCQuickTime.dll"));
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void Install_RegistersBothApplicationsWithTheirComponents()
        {
            Assert.Equal(0, Run(Tool, "/Install", "/UILevel=2", "/Location=" + mLocation).ExitCode);

            XElement catalog = XElement.Load(Path.Combine(mDir, "COMAdmin", "catalog.xml"));
            var names = Collection(catalog, "Applications", "").Select(a => Value(a, "Name")).ToList();
            Assert.Equal(new[] { "ABCImageMagick 32-bit 0000", "ABCQuickTime 32-bit 0000" }, names);
            XElement app = Collection(catalog, "Applications", "").First();
            Assert.Equal("Interactive User", Value(app, "Identity"));
            XElement component = Collection(catalog, "Components", (string)app.Attribute("Key")).Single();
            Assert.Equal(Path.Combine(mLocation, "ABCImageMagick.dll"), Value(component, "DLL"));
            XElement role = Collection(catalog, "Roles", (string)app.Attribute("Key")).Single();
            Assert.Equal(new[] { @"NT AUTHORITY\Authenticated Users" }, Collection(catalog, "UsersInRole", (string)role.Attribute("Key")).Select(u => Value(u, "User")));
        }

        [Fact]
        public void Install_KeepsSwitchValuesThatContainEqualsSigns()
        {
            string location = Path.Combine(mDir, "a=b");
            Directory.Move(mLocation, location);

            Assert.Equal(0, Run(Tool, "/Install", "/UILevel=2", "/Location=" + location, "/User=builder", "/Password=a=b").ExitCode);

            XElement catalog = XElement.Load(Path.Combine(mDir, "COMAdmin", "catalog.xml"));
            XElement app = Collection(catalog, "Applications", "").First();
            Assert.Equal("builder", Value(app, "Identity"));
            Assert.Equal("a=b", Value(app, "Password"));
            XElement component = Collection(catalog, "Components", (string)app.Attribute("Key")).Single();
            Assert.Equal(Path.Combine(location, "ABCImageMagick.dll"), Value(component, "DLL"));
        }

        [Fact]
        public void Uninstall_RemovesBothApplications()
        {
            Run(Tool, "/Install", "/UILevel=2", "/Location=" + mLocation);

            Assert.Equal(0, Run(Tool, "/Uninstall", "/UILevel=2", "/Location=" + mLocation).ExitCode);

            XElement catalog = XElement.Load(Path.Combine(mDir, "COMAdmin", "catalog.xml"));
            Assert.Empty(Collection(catalog, "Applications", ""));
        }

        [Fact]
        public void NoArguments_ListsTheInstalledApplicationsAndComponents()
        {
            Run(Tool, "/Install", "/UILevel=2", "/Location=" + mLocation);

            Process probe = Run(Probe, Tool);

            string output = probe.StandardOutput.ReadToEnd();
            Assert.Contains("MessageBox: App ABCImageMagick 32-bit 0000, Identity Interactive User:\n\tABCImageMagick.dll", output);
            Assert.Contains("App ABCQuickTime 32-bit 0000, Identity Interactive User:\n\tABCQuickTime.dll", output);
        }

        [Fact]
        public void InteractiveInstall_OpensTheFormShowingWhatIsInstalled()
        {
            Process probe = Run(Probe, Tool, "/Install", "/UILevel=5", "/Location=" + mLocation);

            string output = probe.StandardOutput.ReadToEnd();
            Assert.Equal(0, probe.ExitCode);
            Assert.Contains("Form: COM+ Components", output);
            Assert.Contains("CheckBox: ABCImageMagick False", output);
            Assert.Contains("CheckBox: ABCQuickTime False", output);
        }

        private static XElement[] Collection(XElement catalog, string name, string parent)
        {
            return catalog.Elements("Collection")
                .Where(c => (string)c.Attribute("Name") == name && (string)c.Attribute("Parent") == parent)
                .SelectMany(c => c.Elements("Object")).ToArray();
        }

        private static string Value(XElement item, string name)
        {
            return item.Elements("Value").Single(v => (string)v.Attribute("Name") == name).Value;
        }

        private Process Run(string exe, params string[] args)
        {
            var start = new ProcessStartInfo("mono") { RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(exe);
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            start.Environment["XDG_CONFIG_HOME"] = mDir;
            start.Environment["DISPLAY"] = Display();
            Process process = Process.Start(start);
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            if (!process.WaitForExit(60000))
            {
                process.Kill();
                throw new TimeoutException(exe + " " + string.Join(" ", args));
            }
            return process;
        }

        // Windows Forms under mono needs an X display, even for silent runs: Xvfb :99 unless DISPLAY is set.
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
            while (!Directory.Exists(Path.Combine(dir.FullName, "001_IGSettings")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}
