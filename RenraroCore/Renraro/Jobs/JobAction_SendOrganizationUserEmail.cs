using Renraro.Model;

namespace Renraro.Jobs
{
    public class JobAction_SendOrganizationUserEmail : JobAction_Base
    {
        public JobAction_SendOrganizationUserEmail() : base(JobActionType.SendEmail)
        {
        }

        public int? OrganizationUserId { get; set; }
        public MailTemplateKind MailTemplateKind { get; set; }
    }
}
