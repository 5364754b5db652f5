/*
 * Renders a preview of a supplier portal mail template with a test model built from the company's
 * name and logo. If the stored subject or body is blank, it uses the default template for the
 * template's kind and upper-cased language.
 */
using Renraro.Model;
using Renraro.MailTemplateHandling;
using Renraro.MailTemplateHandling.Model;

namespace Renraro.Logic.Settings;

public static class EmailTemplate {
	public static MailTemplatePreview CreateMailPreview(SupplierPortalMailTemplate supplierMailTemplate, CompanySettings? companySettings) {
		var language = supplierMailTemplate?.Language?.ToUpperInvariant();
	
		MailTemplate mailTemplate = supplierMailTemplate?.MailTemplate;
		// A single blank subject or body replaces the whole template with the default, not just
		// the missing part.
		if (string.IsNullOrWhiteSpace(mailTemplate?.Subject) || string.IsNullOrWhiteSpace(mailTemplate.Body)) {
			mailTemplate = MailTemplateDefaults.GetDefaultMailTemplate(supplierMailTemplate.MailTemplateKind, language, FallbackKind.None);
		}
	
		OrganizationMailTemplateModel model = SendTestEmailModelUtil.GetOrganizationMailTemplateModelForTestSendEmail(companySettings?.Name, companySettings?.Logo);
		MailTemplateUtil.RenderTemplate(mailTemplate, model, out string? renderedSubject, out string? renderedBody);
			
		return new MailTemplatePreview {
			Subject = renderedSubject,
			Body = renderedBody,
		};
	}
}
