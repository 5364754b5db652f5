using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The stored mail templates, by kind and language.</summary>
    public interface ISupplierPortalMailTemplateDb
    {
        /// <summary>The stored template of this kind and language; null when none is stored.</summary>
        SupplierPortalMailTemplate GetMailTemplateByMailTemplateKindAndLanguage(MailTemplateKind kind, string language);
    }
}
