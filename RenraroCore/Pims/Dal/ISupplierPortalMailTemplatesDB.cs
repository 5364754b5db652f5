using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The supplier-portal mail templates.</summary>
    public interface ISupplierPortalMailTemplatesDB
    {
        SupplierPortalMailTemplate GetMailTemplateForSupplierPortalMailTemplateKindAndLanguage(MailTemplateKind kind, string language);
    }
}
