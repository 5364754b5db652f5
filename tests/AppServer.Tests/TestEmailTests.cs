using System;
using System.Linq;
using System.Reflection;
using Pims;
using Pims.Dal;
using Renraro.Actions;
using Renraro.Api;
using Renraro.ApplicationServer;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Xunit;
using TestSession = Model.Tests.TestSession;

namespace AppServer.Tests
{
    /// <summary>
    /// WorkerTask_SendTestEmail from right behind its SesInfoFactory.CreateSesInfo: the session goes
    /// only to the worker's own createSmtpClient (a local function of DoWorkAsync), which picks the
    /// chosen SMTP connection and refuses one that is not there.
    /// </summary>
    public class TestEmailTests
    {
        [Fact]
        public void TheChosenConnectionGivesTheClientAndAMissingOneIsRefused()
        {
            var smtpId = Guid.NewGuid();
            var cache = new Cache(null, null, null)
            {
                RemoteConnections = new CRemoteConnections(new[] { new Pims.CRemoteConnection { ID = smtpId, ConnectionInfo = "Host=127.0.0.1;Port=25;From=renraro@localhost" } })
            };
            var ses = new TestSession(null, cache, new UserExtended { Id = "tester" });
            string createSmtpClient = typeof(WorkerTask_SendTestEmail).GetMethods(BindingFlags.Static | BindingFlags.NonPublic).Single(m => m.Name.Contains("g__createSmtpClient")).Name;

            var client = (ActSmtpClient)Worker.Call(typeof(WorkerTask_SendTestEmail), createSmtpClient, ses, smtpId);

            Assert.Equal("renraro@localhost", client.FromAddress.Address);
            Assert.Throws<InvalidConfigurationException>(() => Worker.Call(typeof(WorkerTask_SendTestEmail), createSmtpClient, ses, Guid.NewGuid()));
        }
    }
}
