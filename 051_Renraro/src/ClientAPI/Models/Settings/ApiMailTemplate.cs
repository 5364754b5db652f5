/*
 * Maps a supplier portal mail template to a flat API model and back: the constructor lifts
 * subject, body and HTML flag out of the nested MailTemplate, and ToModel rebuilds that nesting
 * through the factory.
 */
using Renraro.Lib.Utils;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Settings
{
	/// <summary>
	/// Class representing mail template REST API models
	/// </summary>
	public class ApiMailTemplate
	{
		public MailTemplateKind MailTemplateKind { get; set; }
		public string Language { get; set; }
		public string LanguageName { get; set; }
		public string Subject { get; set; }
		public string Body { get; set; }
		public bool IsHtml { get; set; }
		/// <summary>
		/// SendTestToEmail is neither filled by the constructor nor passed on by ToModel.
		/// </summary>
		public string SendTestToEmail { get; set; }

		public ApiMailTemplate()
		{
		}

		public ApiMailTemplate(SupplierPortalMailTemplate supplierPortalMailTemplate)
		{
			MailTemplateKind = supplierPortalMailTemplate.MailTemplateKind;
			Language = supplierPortalMailTemplate.Language;
			LanguageName = supplierPortalMailTemplate.LanguageName;
			Subject = supplierPortalMailTemplate.MailTemplate.Subject;
			Body = supplierPortalMailTemplate.MailTemplate.Body;
			IsHtml = supplierPortalMailTemplate.MailTemplate.IsHtml;
		}

		public SupplierPortalMailTemplate ToModel()
		{
			var mailTemplate = new MailTemplate
			{
				Subject = Subject,
				Body = Body,
				IsHtml = IsHtml
			};

			// The first factory argument is always null, so nothing from this model is supplied
			// for it.
			return SupplierPortalMailTemplate.CreateSupplierPortalMailTemplate(null, MailTemplateKind, Language, LanguageName, mailTemplate);
		}
	}
}
