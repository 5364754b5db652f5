using System;
using Pims;
using Pims.Dal;
using Renraro.Actions;
using Renraro.Api;
using Renraro.MailTemplateHandling;
using Renraro.MailTemplateHandling.Model;
using Renraro.Model;
using Xunit;
using TestSession = Model.Tests.TestSession;

namespace AppServer.Tests
{
    /// <summary>
    /// WorkerTask_SendTestEmail from right behind its SesInfoFactory.CreateSesInfo: the job's
    /// template rendered with the sample model and sent over the chosen SMTP connection.
    /// </summary>
    public class TestEmailTests
    {
        [Fact]
        public void TestEmailIsRenderedWithSampleValuesAndReceivedOverTheChosenConnection()
        {
            using var smtp = new SmtpSink();
            var smtpId = Guid.NewGuid();
            var cache = new Cache(null, null, null)
            {
                RemoteConnections = new CRemoteConnections(new[] { new Pims.CRemoteConnection { ID = smtpId, ConnectionInfo = $"Host=127.0.0.1;Port={smtp.Port};From=renraro@localhost" } })
            };
            var ses = new TestSession(null, cache, new UserExtended { Id = "tester" });
            var template = new MailTemplate("Test from {Company.Name}", "Dear {User.Name}, welcome to {Organization.Name}.", false);

            // The steps DoWorkAsync takes after the session is open, in its order.
            OrganizationMailTemplateModel model = SendTestEmailModelUtil.GetOrganizationMailTemplateModelForTestSendEmail("Acme", Renraro.MailTemplateHandling.Model.CommonModelHandling.Resources.GetNoCompanyLogo());
            MailTemplateUtil.RenderTemplate(template, model, out string subject, out string body);
            Assert.True(ses.Cache.RemoteConnections.TryGetValue(smtpId, out ICRemoteConnection remoteConnection));
            new ActSmtpClient(remoteConnection.ConnectionInfo).Client.SendEmail("admin@example.com", subject, body, template.IsHtml, null, null, null, null);

            Assert.True(smtp.Messages.TryTake(out string message, TimeSpan.FromSeconds(10)));
            Assert.Contains("RCPT TO:<admin@example.com>", message);
            Assert.Contains("Subject: Test from Acme", message);
            Assert.DoesNotContain("{User.Name}", message);
            Assert.DoesNotContain("{Organization.Name}", message);
        }
    }
}
