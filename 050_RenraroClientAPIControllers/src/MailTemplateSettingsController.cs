/*
 * Serves the settings/email-templates API: it lists template kinds and tags, reads stored and
 * built-in default templates, saves edits, renders previews and queues test sends, each endpoint
 * requiring API JWT authentication. Templates arrive as ApiMailTemplate and become store models
 * through ToModel. Each store read or write opens a new SupplierPortalMailTemplateDb on the base
 * controller's connection string. SendTestEmail does not send mail itself: it confirms the job
 * application server is alive, resolves an SMTP connection from the settings that match the
 * template kind, then persists a job and its Start operation for that server to run.
 */
using NSwag.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Http;
using System.Net;
using System.Net.Http;
using Renraro.ClientAPI.Models.Settings;
using Pims.Dal;
using Renraro.Model;
using Renraro.Localization;
using Renraro.MailTemplateHandling.Model;
using Pims.Web.Authentication;
using Renraro.Logic.Settings;
using Pims.Dal.JobsHelper;
using Renraro.Jobs;
using Renraro.MailTemplateHandling;
using Renraro.Lib.Exceptions;
using System.Data;

namespace Renraro.ClientAPI.Controllers
{
    public class MailTemplateSettingsController : BaseController
    {

        [HttpGet]
        [Route("settings/email-templates")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(List<ApiMailTemplateKind>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage GetEmailTemplateKinds()
        {
            List<ApiMailTemplateKind> apiMailTemplateKinds = new List<ApiMailTemplateKind>();

            // Walks every value of MailTemplateKind, so a kind added to the enum is listed
            // automatically, each paired with its localized display name.
            foreach (var kind in Enum.GetValues(typeof(MailTemplateKind)).Cast<MailTemplateKind>())
            {
                string mailTemplateDescription = SupplierPortalHelper.GetLocalizableNameFromMailTemplate(kind);
                apiMailTemplateKinds.Add(new ApiMailTemplateKind(kind, mailTemplateDescription));
            }

            return Request.CreateResponse(HttpStatusCode.OK, apiMailTemplateKinds);
        }

        [HttpGet]
        [Route("settings/email-templates-tags")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(IList<ApiTemplateTag>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage GetEmailTemplateTags()
        {
            // A fresh OrganizationMailTemplateModel is built only to read its flattened tag list,
            // and each tag is wrapped for the API.
            List<ApiTemplateTag> templateTags = new OrganizationMailTemplateModel().GetTemplateTagsFlatten()
                .Select(t => { return new ApiTemplateTag(t); }).ToList();

            return Request.CreateResponse(HttpStatusCode.OK, templateTags);
        }

        [HttpGet]
        [Route("settings/email-templates/{mailTemplateKind}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(IList<ApiMailTemplate>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage GetEmailTemplates(MailTemplateKind mailTemplateKind)
        {
            // Returns whatever the store holds for this kind; an empty result serializes as an
            // empty array, since the Select over it yields nothing.
            IList<SupplierPortalMailTemplate> supplierPortalMailTemplates = new SupplierPortalMailTemplateDb(GetConnectionString())
                .GetMailTemplateByMailTemplateKind(mailTemplateKind);

            return Request.CreateResponse(HttpStatusCode.OK, supplierPortalMailTemplates.Select(
                r => { return new ApiMailTemplate(r); }).AsEnumerable());
        }

        [HttpGet]
        [Route("settings/email-templates/{mailTemplateKind}/{language}/default")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiMailTemplate))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage GetDefaultEmailTemplate(MailTemplateKind mailTemplateKind, string language)
        {
            // The built-in default is wrapped with a null first argument and the language in both
            // language positions, so the client gets the same ApiMailTemplate shape as for a
            // stored template.
            var defaultMailTemplate = MailTemplateDefaults.GetDefaultMailTemplate(mailTemplateKind, language);
            var supplierMailTemplate = SupplierPortalMailTemplate.CreateSupplierPortalMailTemplate(null, mailTemplateKind, language,
                language, defaultMailTemplate);
            return Request.CreateResponse(HttpStatusCode.OK, new ApiMailTemplate(supplierMailTemplate));
        }

        [HttpPut]
        [Route("settings/email-templates")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage SaveEmailTemplates(IList<ApiMailTemplate> supplierPortalMailTemplates)
        {
            SupplierPortalMailTemplateDb supplierPortalDB = new SupplierPortalMailTemplateDb(GetConnectionString());

            // Select is lazy, so each ToModel conversion runs while Save enumerates the sequence;
            // a null request body makes Select throw ArgumentNullException before anything is
            // saved.
            supplierPortalDB.Save(supplierPortalMailTemplates.Select(t => { return t.ToModel(); }));

            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpPost]
        [Route("settings/email-templates/send-test-email")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(Job))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage SendTestEmail(ApiMailTemplate apiMailTemplate)
        {
            // Checked first, so no job is persisted when the application server that would run it
            // is down.
            if (!JobsDALClientHelper.GetStatus(new JobGlobalSettings(GetConnectionString()), new Pims.Dal.Jobs(GetConnectionString()), SessionUserSettings.UserID).IsAlive)
            {
                throw new ApplicationServerNotRunningException();
            }

            var sesInfo = CreateSesInfo();

            Guid? smtpConnectionId;

            // Supplier and Collaborator share the supplier portal SMTP server; notification and
            // multi-factor kinds read their own settings; any other kind throws
            // NotImplementedException.
            switch (apiMailTemplate.MailTemplateKind)
            {
                case MailTemplateKind.Supplier:
                case MailTemplateKind.Collaborator:
                    // The null-conditional chains yield null when a setting object is missing,
                    // which the HasValue check below turns into a validation error.
                    smtpConnectionId = sesInfo.Cache.SupplierPortal.Get()?.SmtpServerId;
                    break;

                case MailTemplateKind.Notification_NewMention:
                    smtpConnectionId = sesInfo.Cache.Settings.Get<NotificationSettings>()?.SmtpServerId;
                    break;

                case MailTemplateKind.SupplierPortal_MultiFactorAuthentication:
                    smtpConnectionId = sesInfo.Settings?.ADIntegration?.MultiFactorAuthentication?.SmtpConnectionId;
                    break;

                default:
                    throw new NotImplementedException("The MailTemplateKind are not implemented");
            }

            if (!smtpConnectionId.HasValue)
            {
                // The message is localized, and no job has been created at this point.
                throw new ValidationException(LOC.TEXT(LOC.ID.ERROR_SMTP_SERVER_NOT_CONFIGURATED));
            }

            // Missing company settings become an empty instance, so Name and Logo can be read
            // without a null check.
            var company = sesInfo.Cache.Settings.Get<CompanySettings>() ?? new CompanySettings();

            var template = apiMailTemplate.ToModel();

            // If either the body or the subject is null, the whole template is replaced by the
            // built-in default with FallbackKind.None; a request with a subject but no body
            // therefore sends the default subject too.
            if (apiMailTemplate.Body == null || apiMailTemplate.Subject == null)
            {
                template.MailTemplate = MailTemplateDefaults.GetDefaultMailTemplate(apiMailTemplate.MailTemplateKind, apiMailTemplate.Language, FallbackKind.None);
            }

            Job sendEmailForTestJob = JobFactory.CreateSendTestEmail(SessionUserSettings.UserID, company.Name, company.Logo,
            smtpConnectionId.Value, template.MailTemplate.Subject, template.MailTemplate.Body,
            template.MailTemplate.IsHtml, template.Language, apiMailTemplate.SendTestToEmail);

            // The job is persisted before its Start operation, which uses Id.Value; that throws
            // InvalidOperationException if the job still has no id here.
            JobsDALClientHelper.CreateAndPersistJob(sesInfo.DAL.Jobs, sendEmailForTestJob);
            JobsDALClientHelper.CreateAndPersistJobOperation(sesInfo.DAL.JobOperations, Renraro.Jobs.JobOperationType.Start, sendEmailForTestJob.Id.Value, SessionUserSettings.UserID);

            return Request.CreateResponse(HttpStatusCode.OK, sendEmailForTestJob);
        }

        [HttpPost]
        [Route("settings/email-templates/prewview-email-template")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiMailTemplatePreview))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage PreviewEmailTemplate(ApiMailTemplate apiMailTemplate)
        {
            // Unlike SendTestEmail, the preview checks neither the application server nor an SMTP
            // setting, and substitutes no defaults for a null body or subject.
            var sesInfo = CreateSesInfo();

            var company = sesInfo.Cache.Settings.Get<CompanySettings>() ?? new CompanySettings();
            var mailTemplatePreview = EmailTemplate.CreateMailPreview(apiMailTemplate.ToModel(), company);
            // Only the rendered subject and body are returned.
            var preview = new ApiMailTemplatePreview()
            {
                Subject = mailTemplatePreview.Subject,
                Body = mailTemplatePreview.Body
            };
            return Request.CreateResponse(HttpStatusCode.OK, preview);
        }
    }
}
