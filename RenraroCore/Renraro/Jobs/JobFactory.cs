using System;
using System.Collections.Generic;
using System.Drawing;

namespace Renraro.Jobs
{
    /// <summary>
    /// Builds the jobs clients queue for the Application Server.
    /// </summary>
    public static class JobFactory
    {
        /// <summary>
        /// A job that sends one test e-mail from the template (subject, body) to sendToEmail through
        /// the SMTP connection smtpServerId.
        /// </summary>
        public static Job CreateSendTestEmail(string userId, string companyName, Image companyLogo, Guid smtpServerId, string subjectTemplate,
            string bodyTemplate, bool isHtml, string language, string sendToEmail)
        {
            return new Job
            {
                Name = "Send test e-mail to " + sendToEmail,
                CreatedBy = userId,
                Created = DateTime.UtcNow,
                Status = JobStatus.Waiting,
                ActionList = new List<JobAction_Base>
                {
                    new JobAction_SendTestEmail
                    {
                        SmtpServerId = smtpServerId,
                        SendToEmail = sendToEmail,
                        SubjectTemplate = subjectTemplate,
                        BodyTemplate = bodyTemplate,
                        IsHtml = isHtml,
                        CompanyName = companyName,
                        CompanyLogo = companyLogo
                    }
                }
            };
        }
    }
}
