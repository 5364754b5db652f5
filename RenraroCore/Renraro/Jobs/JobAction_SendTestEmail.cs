using System;
using System.Drawing;

namespace Renraro.Jobs
{
    public class JobAction_SendTestEmail : JobAction_Base
    {
        public JobAction_SendTestEmail() : base(JobActionType.Test_SendTestEmail)
        {
        }

        public Guid SmtpServerId { get; set; }
        public string SendToEmail { get; set; }
        public string SubjectTemplate { get; set; }
        public string BodyTemplate { get; set; }
        public bool IsHtml { get; set; }
        public string CompanyName { get; set; }
        public Image CompanyLogo { get; set; }
    }
}
