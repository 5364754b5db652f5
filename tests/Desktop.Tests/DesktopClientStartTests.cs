using System;
using System.Collections.Generic;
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
            return MonoProbe.Run("DesktopClient.Probe", new Dictionary<string, string> { ["RENRARO_CONN"] = ConnectionString }, args).Output;
        }
    }
}
