using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Model.Tests;
using Newtonsoft.Json.Linq;
using Pims.Dal;
using Pims.Dal.JobsHelper;
using Renraro.ClientAPI.Models.Settings;
using Renraro.Jobs;
using Renraro.Logic.Settings;
using Renraro.Model;
using Xunit;

namespace Api.Tests
{
    public class MailTemplateSettingsTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;

        public MailTemplateSettingsTests(ApiFixture api) => _api = api;

        [Fact]
        public async Task Mail_templates_are_saved_and_read_by_kind()
        {
            string token = _api.Token();
            var kinds = await _api.SendAsync(HttpMethod.Get, "settings/email-templates", token: token);
            Assert.Equal(200, kinds.Status);
            // Each kind once, under the name the model gives it.
            Assert.Equal(new[] { "WelcomeMessage", "ResetPassword", "NewMention", "MultiFactorAuthentication", "AcceptedMail", "Supplier", "Collaborator" }
                .Select(n => "Model SupplierPortalHelper MailTemplateKind " + n), kinds.Body.Select(k => (string)k["Name"]));

            var saved = await _api.SendAsync(HttpMethod.Put, "settings/email-templates", new[]
            {
                new { MailTemplateKind = (int)MailTemplateKind.Supplier, Language = "en", LanguageName = "English", Subject = "Welcome {{Name}}", Body = "<p>Hello</p>", IsHtml = true },
                new { MailTemplateKind = (int)MailTemplateKind.Supplier, Language = "sv", LanguageName = "Svenska", Subject = "Välkommen", Body = "Hej", IsHtml = false }
            }, token);
            Assert.Equal(200, saved.Status);

            var read = await _api.SendAsync(HttpMethod.Get, $"settings/email-templates/{MailTemplateKind.Supplier}", token: token);
            Assert.Equal(new[] { "en", "sv" }, read.Body.Select(t => (string)t["Language"]).ToArray());
            Assert.Equal("Välkommen", (string)read.Body[1]["Subject"]);
            Assert.Equal("Svenska", (string)read.Body[1]["LanguageName"]);
            Assert.Equal(200, (await _api.SendAsync(HttpMethod.Get, "settings/email-templates-tags", token: token)).Status);
        }

        [Fact]
        public async Task A_test_email_and_a_preview_need_a_licensed_session()
        {
            // The route reads the session user (a licensed session) before it asks whether the
            // application server runs.
            var template = new { MailTemplateKind = (int)MailTemplateKind.Supplier, Language = "en", Subject = "Hi", Body = "Body", IsHtml = false, SendTestToEmail = "buyer@example.org" };
            var dal = new DAL(_api.Database.ConnectionString);
            JobsDALApplicationServerHelper.SetAliveMarker(dal.JobGlobalSettings, Guid.NewGuid());
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Post, "settings/email-templates/send-test-email", template, _api.Token())).Status);
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Post, "settings/email-templates/prewview-email-template", template, _api.Token())).Status);
        }

        /// <summary>
        /// Behind the licence check the route queues the application server's Test_SendTestEmail
        /// job; the test does what it does after the check.
        /// </summary>
        [Fact]
        public void A_test_email_is_queued_as_an_application_server_job()
        {
            var dal = new DAL(_api.Database.ConnectionString);
            var template = new ApiMailTemplate { MailTemplateKind = MailTemplateKind.Supplier, Language = "en", Subject = "Hi", Body = "Body", SendTestToEmail = "buyer@example.org" }.ToModel();

            Job job = JobFactory.CreateSendTestEmail("tester", "ACME", null, Guid.NewGuid(), template.MailTemplate.Subject, template.MailTemplate.Body,
                template.MailTemplate.IsHtml, template.Language, "buyer@example.org");
            JobsDALClientHelper.CreateAndPersistJob(dal.Jobs, job);
            JobsDALClientHelper.CreateAndPersistJobOperation(dal.JobOperations, JobOperationType.Start, job.Id.Value, "tester");

            var stored = (JobAction_SendTestEmail)dal.Jobs.GetById(job.Id.Value).ActionList.Single();
            Assert.Equal(JobActionType.Test_SendTestEmail, stored.ActionType);
            Assert.Equal("buyer@example.org", stored.SendToEmail);
            Assert.Equal(1, TestDatabase.Count(_api.Database, $"SELECT COUNT(*) FROM JobOperations WHERE JobId = {job.Id}"));
        }

        [Fact]
        public void A_preview_fills_the_template_with_the_company()
        {
            var template = new ApiMailTemplate { MailTemplateKind = MailTemplateKind.Supplier, Language = "en", Subject = "News from {Company.Name}", Body = "Body", IsHtml = false }.ToModel();
            var preview = EmailTemplate.CreateMailPreview(template, new CompanySettings { Name = "ACME" });
            Assert.Equal("News from ACME", preview.Subject);
        }
    }
}
