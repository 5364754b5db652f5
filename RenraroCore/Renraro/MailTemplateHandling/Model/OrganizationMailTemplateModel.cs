using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Renraro.Model;

namespace Renraro.MailTemplateHandling.Model
{
    /// <summary>The values of supplier-portal mails: company, organization, user, portal link and sign-in code.</summary>
    public class OrganizationMailTemplateModel : MailTemplateModelBase
    {
        public OrganizationMailTemplateModel()
        {
            SetCompany(null, null);
            SetOrganization(null);
            SetUser(null, null);
            SetPortal(null, null);
            Set("User", "SignInCode", null);
        }

        public void SetCompany(string name, Image logo)
        {
            Set("Company", "Name", name);
            Set("Company", "Logo", logo == null ? "" : "<img alt=\"logo\" src=\"data:image/png;base64," + toBase64Png(logo) + "\" />", isHtml: true);
        }

        public void SetOrganization(string name) => Set("Organization", "Name", name);

        public void SetUser(string name, string email)
        {
            Set("User", "Name", name);
            Set("User", "Email", email);
        }

        public void SetPortal(string url, string activationLink)
        {
            Set("Portal", "Url", url);
            Set("User", "ActivationLink", activationLink);
        }

        public static OrganizationMailTemplateModel CreateOrganizationMailTemplateModel(MailTemplateKind kind, ISupplierPortalGeneralSettings supplierPortal,
            CompanySettings companySettings, IOrganization organization, OrganizationUser organizationUser, int? signInCode = null)
        {
            var model = new OrganizationMailTemplateModel();
            model.SetCompany(companySettings?.Name, companySettings?.Logo);
            model.SetOrganization(organization?.Name);
            model.SetUser(organizationUser?.Name, organizationUser?.Email);
            string url = supplierPortal?.WebClientUrl;
            string activation = url != null && organizationUser?.ActivationGuid != null
                ? url.TrimEnd('/') + "/activate/" + organizationUser.ActivationGuid.Value.ToString("N")
                : url;
            model.SetPortal(url, activation);
            model.Set("User", "SignInCode", signInCode?.ToString());
            return model;
        }

        private static string toBase64Png(Image image)
        {
            using var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            return Convert.ToBase64String(stream.ToArray());
        }
    }
}
