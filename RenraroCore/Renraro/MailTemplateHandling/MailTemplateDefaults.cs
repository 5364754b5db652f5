using System;
using System.Collections.Generic;
using Renraro.Model;

namespace Renraro.MailTemplateHandling
{
    /// <summary>
    /// The built-in mail templates, per kind. They exist in the system language (English); other
    /// languages use it only with FallbackKind.SystemFallback.
    /// </summary>
    public static class MailTemplateDefaults
    {
        public const string SystemLanguage = "EN";

        private static readonly Dictionary<MailTemplateKind, MailTemplate> defaults = new Dictionary<MailTemplateKind, MailTemplate>
        {
            [MailTemplateKind.SupplierPortal_WelcomeMessage] = new MailTemplate("Welcome to the {Company.Name} supplier portal",
                "<p>{Company.Logo}</p><p>Dear {User.Name},</p><p>{Organization.Name} has been invited to the {Company.Name} supplier portal.</p><p>Activate your account: <a href=\"{User.ActivationLink}\">{User.ActivationLink}</a></p>", true),
            [MailTemplateKind.SupplierPortal_ResetPassword] = new MailTemplate("Reset your {Company.Name} supplier portal password",
                "<p>{Company.Logo}</p><p>Dear {User.Name},</p><p>Set a new password: <a href=\"{User.ActivationLink}\">{User.ActivationLink}</a></p>", true),
            [MailTemplateKind.AcceptedMail] = new MailTemplate("Your {Company.Name} supplier portal account is active",
                "<p>{Company.Logo}</p><p>Dear {User.Name},</p><p>Your account for {Organization.Name} is active. Sign in at <a href=\"{Portal.Url}\">{Portal.Url}</a>.</p>", true),
            [MailTemplateKind.SupplierPortal_MultiFactorAuthentication] = new MailTemplate("Your {Company.Name} sign-in code",
                "<p>Dear {User.Name},</p><p>Your sign-in code is <b>{User.SignInCode}</b>.</p>", true),
            [MailTemplateKind.Notification_NewMention] = new MailTemplate("You were mentioned",
                "<p>Dear {Mention.UserName},</p><p>{Mention.SenderName} mentioned you on {Mention.ItemName} ({Mention.FeatureName}):</p><blockquote>{Mention.CommentText}</blockquote><p><a href=\"{Mention.Url}\">Open</a></p>", true),
        };

        public static bool HasDefaultMailTemplate(MailTemplateKind kind, string language)
            => defaults.ContainsKey(kind) && string.Equals(language, SystemLanguage, StringComparison.OrdinalIgnoreCase);

        public static MailTemplate GetDefaultMailTemplate(MailTemplateKind kind, string language, FallbackKind fallback = FallbackKind.SystemFallback)
        {
            if (defaults.TryGetValue(kind, out MailTemplate template)
                && (string.Equals(language, SystemLanguage, StringComparison.OrdinalIgnoreCase) || fallback == FallbackKind.SystemFallback))
                return template.CloneMailTemplate();
            return new MailTemplate("", "", true);
        }
    }
}
