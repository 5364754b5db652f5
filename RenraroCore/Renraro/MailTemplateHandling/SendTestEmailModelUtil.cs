using System.Drawing;
using Renraro.MailTemplateHandling.Model;

namespace Renraro.MailTemplateHandling
{
    /// <summary>Sample values for test mails and previews.</summary>
    public static class SendTestEmailModelUtil
    {
        public static OrganizationMailTemplateModel GetOrganizationMailTemplateModelForTestSendEmail(string companyName, Image companyLogo)
        {
            var model = new OrganizationMailTemplateModel();
            model.SetCompany(companyName, companyLogo);
            model.SetOrganization("Sample Organization");
            model.SetUser("Sample User", "sample.user@example.com");
            model.SetPortal("https://portal.example.com", "https://portal.example.com/activate/sample");
            return model;
        }
    }
}
