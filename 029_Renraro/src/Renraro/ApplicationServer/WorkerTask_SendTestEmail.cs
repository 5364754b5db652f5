/*
 * Sends one email built from the templates in the job action and filled with sample organization
 * data, so that a template and SMTP setup can be tried out. A missing company name falls back to
 * an empty string, and a missing logo falls back to a built-in one. The SMTP server is looked up
 * by id among the session's cached remote connections. The task returns no outputs, and its final
 * log entry is written even when sending fails.
 */
using Renraro.Actions;
using Renraro.Jobs;
using Renraro.Lib;
using Renraro.Lib.Exceptions;
using Renraro.MailTemplateHandling;
using Renraro.Model;
using Renraro.MailTemplateHandling.Model;
using Renraro.MailTemplateHandling.Model.CommonModelHandling;
using Pims;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer {
    public class WorkerTask_SendTestEmail : IWorkerTask {

        public Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog) {

            JobAction_SendTestEmail jobActionTyped = jobAction as JobAction_SendTestEmail;

            try {
                string companyName = jobActionTyped.CompanyName ?? "";
                var companyLogo = jobActionTyped.CompanyLogo ?? Resources.GetNoCompanyLogo();
                Guid smtpServerId = jobActionTyped.SmtpServerId;
                MailTemplate template = new(jobActionTyped.SubjectTemplate, jobActionTyped.BodyTemplate, jobActionTyped.IsHtml);
                string emailTo = jobActionTyped.SendToEmail;

                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_SendEmail_EstablishSesInfo, "Getting Connection String");
                // The session is used only to reach the cached remote connections in
                // createSmtpClient.
                var sesInfo = SesInfoFactory.CreateSesInfo(ConnectionHelper.GetConnectionString());

                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_SendEmail_CreateModel, "Creating sample data for model");
                OrganizationMailTemplateModel model = SendTestEmailModelUtil.GetOrganizationMailTemplateModelForTestSendEmail(companyName, companyLogo);

                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_SendEmail_RenderingTemplates, "Rendering template");
                // Subject and body are rendered together from the same model and come back through
                // out parameters.
                MailTemplateUtil.RenderTemplate(template, model, out string subject, out string body);

                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_SendEmail_GetSmtpClient, "Creating smtp-client");
                ActSmtpClient actSmtpClient = createSmtpClient(sesInfo, smtpServerId);

                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_SendEmail_SendingEmail, "Sending email");
                actSmtpClient.Client.SendEmail(emailTo, subject, body, template.IsHtml, null, null, null, null);

            }
            finally {
                // This runs both on success and on any exception, so the log gets this entry even
                // if the send threw.
                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_SendEmail_SendingDone, "Done sending email");
            }

            return Task.FromResult(new List<JobOutputBase>());

            // This local function can be called above its declaration; a server id absent from the
            // cache raises InvalidConfigurationException naming that id before any mail is sent.
            ActSmtpClient createSmtpClient(ISesInfo sesInfo, Guid smtpServerId) {
                if (!sesInfo.Cache.RemoteConnections.TryGetValue(smtpServerId, out ICRemoteConnection remoteConnection)) {
                    throw new InvalidConfigurationException($"Cannot send email. The remote connection '{smtpServerId}' cannot be found.");
                }
                return new ActSmtpClient(remoteConnection.ConnectionInfo);
            }


        }
        
    }
}
