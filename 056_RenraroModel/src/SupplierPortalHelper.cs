/*
 * Provides small helpers for supplier portal settings and mail template kinds: reading the portal
 * URL, parsing a kind from text and mapping a kind to its localized display name. The default
 * primary colour is also kept here as a hex string.
 */
using System;
using Renraro.Localization;

namespace Renraro.Model
{
	public static class SupplierPortalHelper
	{
		public static string TryGetPortalUrl(ISupplierPortalGeneralSettings supplierPortal)
		{
			// An empty URL is turned into null, so callers only need to check for null.
			if (string.IsNullOrEmpty(supplierPortal.ServiceUrl))
			{
				return null;
			}

			return supplierPortal.ServiceUrl;
		}

		public static MailTemplateKind MailTemplateKindFromString(string mailTemplateKindAsString)
		{
			MailTemplateKind mailTemplateKind;
			// Enum.TryParse is case-sensitive here and also accepts numeric text such as "2", even
			// when no member has that value.
			bool wasMailTemplateKindParsed = Enum.TryParse(mailTemplateKindAsString, out mailTemplateKind);

			if (!wasMailTemplateKindParsed)
			{
				throw new Exception("The string '" + mailTemplateKindAsString + "' cannot be interpreted as a MailTemplateKind.");
			}

			return mailTemplateKind;
		}

		public static string GetLocalizableNameFromMailTemplate(MailTemplateKind mailTemplateKind)
		{
			switch (mailTemplateKind)
			{
				case MailTemplateKind.SupplierPortal_WelcomeMessage:
					return LOC.TEXT(LOC.ID.Model_SupplierPortalHelper_MailTemplateKind_WelcomeMessage);
				case MailTemplateKind.SupplierPortal_ResetPassword:
					return LOC.TEXT(LOC.ID.Model_SupplierPortalHelper_MailTemplateKind_ResetPassword);
				case MailTemplateKind.SupplierPortal_MultiFactorAuthentication:
					return LOC.TEXT(LOC.ID.Model_SupplierPortalHelper_MailTemplateKind_MultiFactorAuthentication);
				case MailTemplateKind.Notification_NewMention:
					return LOC.TEXT(LOC.ID.Model_SupplierPortalHelper_MailTemplateKind_NewMention);
				case MailTemplateKind.AcceptedMail:
					return LOC.TEXT(LOC.ID.Model_SupplierPortalHelper_MailTemplateKind_AcceptedMail);
				case MailTemplateKind.Supplier:
					return LOC.TEXT(LOC.ID.Model_SupplierPortalHelper_MailTemplateKind_Supplier);
				case MailTemplateKind.Collaborator:
					return LOC.TEXT(LOC.ID.Model_SupplierPortalHelper_MailTemplateKind_Collaborator);
			}

			// Any kind without a case gets the localized unknown label rather than an exception.
			return LOC.TEXT(LOC.ID.Model_SupplierPortalHelper_MailTemplateKind_Unknown);
		}


		public static string DefaultPrimaryColor = "#E6EBF7";
	}
}
