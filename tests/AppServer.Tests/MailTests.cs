using System;
using System.Linq;
using System.Threading;
using Pims.Dal;
using Pims.Dal.Admin;
using Pims.Dal.MultiFactorAuthentications;
using Renraro;
using Renraro.Api;
using Renraro.Jobs;
using SmtpStandIn;
using Xunit;

namespace AppServer.Tests
{
    public class MailTests
    {
        [Fact]
        public void SignInCodeTaskMailsPendingCodesAndMarksThemSent()
        {
            using var smtp = new SmtpStandInServer();
            var smtpId = Guid.NewGuid();
            var cache = new Cache(null, null, null)
            {
                RemoteConnections = new CRemoteConnections(new[] { new Pims.CRemoteConnection { ID = smtpId, ConnectionInfo = $"Host=127.0.0.1;Port={smtp.Port};From=renraro@localhost" } })
            };
            var settings = new MultiFactorAuthenticationSettings { UseMultiFactorAuthenticationRenraroClient = true, SmtpConnectionId = smtpId };
            using var host = new ApplicationServerHost("renraro_test_appserver_mfa", settings, cache);
            var codes = new MultiFactorAuthenticationsDb(host.ConnectionString.ConnectionString);
            int id = codes.DeleteAndInsertForUserId(new MultiFactorAuthentication("user1", MultiFactorAuthenticationStatus.Pending) { UserEmail = "user1@example.com", Language = "EN" }).Value;

            ReceivedMail mail = null;
            Assert.True(SpinWait.SpinUntil(() => smtp.Mails.TryDequeue(out mail), TimeSpan.FromSeconds(20)));
            Assert.Contains("user1@example.com", mail.To);
            Assert.Contains("From: renraro@localhost", mail.Data);
            var sent = codes.Get(id);
            for (int i = 0; i < 50 && sent.Status != MultiFactorAuthenticationStatus.Send; i++)
            {
                System.Threading.Thread.Sleep(200);
                sent = codes.Get(id);
            }
            Assert.Equal(MultiFactorAuthenticationStatus.Send, sent.Status);
            Assert.NotNull(sent.SignInCode);
        }

        [Fact]
        public void SendTestEmailJobOpensASessionSoWithoutALicenceItFailsAndSendsNothing()
        {
            using var smtp = new SmtpStandInServer();
            using var host = new ApplicationServerHost("renraro_test_appserver_testmail");
            var job = host.Queue(new JobAction_SendTestEmail { SmtpServerId = Guid.NewGuid(), SendToEmail = "admin@example.com", SubjectTemplate = "Test", BodyTemplate = "Hello", IsHtml = false });

            var done = host.WaitUntilDone(job.Id.Value);

            Assert.Equal(JobStatus.Failed, done.Status);
            Assert.Contains("No license is installed", done.ErrorMessage);
            Assert.Empty(smtp.Mails);
        }
    }
}
