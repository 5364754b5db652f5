/*
 * Issues one-time sign-in codes by email as a second login step and later checks codes against the
 * stored record. SendMfaEmail builds a record with a fresh code and renders a message in the
 * user's language. Renraro users get plain localized text; organization users get a stored or
 * default mail template. It sends the message and stores the record whether or not sending
 * succeeded. The returned record id is what ValidateSignInCode expects later, either directly or
 * through the claims identity's SignInCodeValidId. The public constructor resolves SMTP settings
 * from the session, while the internal one takes ready collaborators.
 */
using System;
using Renraro.Authentication;
using Renraro.Lib.Utils;
using Pims;
using Pims.Dal;
using Pims.Dal.Admin;
using Pims.Dal.MultiFactorAuthentications;
using Renraro.Localization;
using Renraro.MailAPI;
using Renraro.MailTemplateHandling;
using Renraro.MailTemplateHandling.Model;
using Renraro.Model;
using Renraro.Lib.Exceptions;
using MultiFactorAuthentication = Pims.Dal.MultiFactorAuthentications.MultiFactorAuthentication;

namespace Renraro.Logic.Authentication
{
    public class MfaHelper : IMfaHelper
    {
        /// <summary>
        /// Store for sign-in code records, used both when a code is issued and when one is checked.
        /// </summary>
        private readonly IMultiFactorAuthentications _multiFactorAuthentications;
        /// <summary>
        /// Lazy so the SMTP client is only built when an email is actually sent; an instance used
        /// only for validation never creates one.
        /// </summary>
        private readonly Lazy<IPSmtpClient> _smtpClient;

        public MfaHelper(ISesInfo sesInfo)
        {
            ArgumentValidation.ThrowIfNull(sesInfo);

            _multiFactorAuthentications = sesInfo.DAL.MultiFactorAuthentications;



            // The SMTP connection is resolved eagerly here, but the client built from it is
            // deferred by the Lazy below.
            MultiFactorAuthenticationSettings settings = sesInfo.Settings.ADIntegration.MultiFactorAuthentication;
            SmtpConnectionString smtpConnection = settings.GetSmtpConnection(sesInfo.Cache.RemoteConnections);
            _smtpClient = new Lazy<IPSmtpClient>(() => new PSmtpClient(smtpConnection));
        }

        internal MfaHelper(IMultiFactorAuthentications multiFactorAuthentications, IPSmtpClient smtpClient)
        {
            _multiFactorAuthentications = multiFactorAuthentications;
            // Wrapping the given client keeps the rest of the class on the same .Value access as
            // the public constructor.
            _smtpClient = new Lazy<IPSmtpClient>(() => smtpClient);
        }

        public void ValidateSignInCode(MultiFactorAuthenticationClaimsIdentity identity, int signInCode)
        {
            ArgumentValidation.ThrowIfNull(identity);

            // The claim holds the record id as text, e.g. "42" becomes 42; int.Parse throws if the
            // claim is null or not an integer.
            int id = int.Parse(identity.SignInCodeValidId);
            ValidateSignInCode(id, signInCode);
        }

        /// <summary>
        /// Creates a new sign-in code for the session's user, emails it, and stores the record.
        /// Returns the stored record's id, and throws for users who are neither Renraro nor
        /// organization users.
        /// </summary>
        public int? SendMfaEmail(ISesInfo sesInfo, string userLanguage)
        {
            // Only assigned in the finally block, from the stored record's id.
            int? id = null;
            ArgumentValidation.ThrowIfNull(sesInfo);

            // A null or empty requested language falls back to the user's data language.
            string language = !string.IsNullOrEmpty(userLanguage) ? userLanguage : sesInfo.CommonUserInfo.DataLanguage;

            MultiFactorAuthentication mfa;
            string subject, body;
            bool isHtml;
            if (sesInfo.CommonUserInfo.IsRenraroUser)
            {
                // Renraro user records are keyed by user id; the code must be generated before the
                // body is built because the body embeds it.
                mfa = new MultiFactorAuthentication(sesInfo.CommonUserInfo.UserId, MultiFactorAuthenticationStatus.SignInCodeSentByEmail);
                mfa.SetSignInCode();
                subject = LOC.TEXT(language, LOC.ID.MultiFactorAuthenticationAdMailSubject);
                body = LOC.TEXT(language, LOC.ID.RenraroMailNotificationPortalLogInVerificationMailBody,
                    mfa.SignInCode!.Value);
                isHtml = false;
            }
            else if (sesInfo.CommonUserInfo.IsOrganizationUser)
            {
                var orgUser = sesInfo.DAL.OrganizationUsers.GetOrganizationUserById(sesInfo.CommonUserInfo.OrganizationUserInfo!.Id);
                // Organization user records are keyed by the organization user's id rather than
                // the Renraro user id.
                mfa = new MultiFactorAuthentication(orgUser?.Id, MultiFactorAuthenticationStatus.SignInCodeSentByEmail);
                mfa.SetSignInCode();

                MailTemplate mailTemplate;
                var m = sesInfo.DAL.SupplierPortalMailTemplates.GetMailTemplateForSupplierPortalMailTemplateKindAndLanguage(MailTemplateKind.SupplierPortal_MultiFactorAuthentication, language);
                // A template stored for this kind and language wins; otherwise the system default
                // template for that language is used.
                if (m != null)
                {
                    mailTemplate = m.MailTemplate;
                }
                else
                {
                    mailTemplate = MailTemplateDefaults.GetDefaultMailTemplate(MailTemplateKind.SupplierPortal_MultiFactorAuthentication, language, FallbackKind.SystemFallback);
                }

                var org = sesInfo.DAL.Organizations.GetOrganizationById(orgUser!.OrganizationId!.Value);

                // The model carries the organization, the user and the code so the template can
                // render them into subject and body.
                var mailModel = OrganizationMailTemplateModel.CreateOrganizationMailTemplateModel(MailTemplateKind.SupplierPortal_MultiFactorAuthentication, sesInfo.Cache.SupplierPortal.Get(), sesInfo.Cache.Settings.Get<CompanySettings>(),org, orgUser, mfa.SignInCode);
                MailTemplateUtil.RenderTemplate(mailTemplate, mailModel, out subject, out body);
                isHtml = mailTemplate.IsHtml;
            }
            else
            {
                // Users of any other kind are rejected before anything is sent or stored.
                throw new ArgumentException("The userInfo need to be a Renraro or a OrganizationUser");
            }

            //Validate that email is valid
            if (sesInfo.CommonUserInfo.IsRenraroUser && !sesInfo.CommonUserInfo.UserInfo.IsAdmin && !sesInfo.CommonUserInfo.Email.IsValidEmailAddress())
            {
                throw new MultiFactorAuthenticationMissingOrInvalidEmailException();
            }
            
            // Status records the send outcome, and the finally block stores the record in both
            // cases. A failed send is therefore saved with the error status before the exception
            // propagates, and only a successful send returns the id.
            try
            {
                _smtpClient.Value.SendEmail(sesInfo.CommonUserInfo.Email, subject, body, isHtml);
                mfa.Status = MultiFactorAuthenticationStatus.SignInCodeSentSuccessfully;
            }
            catch (Exception)
            {
                mfa.Status = MultiFactorAuthenticationStatus.SignInCodeSendingError;
                throw;
            }
            finally
            {
                id = _multiFactorAuthentications.DeleteAndInsertForUserId(mfa);
            }

            return id;
        }

        /// <summary>
        /// Accepts the main code or the backup code for the record. On a mismatch, the record is
        /// reloaded only to choose the error. A missing, expired or attempt-exhausted record raises
        /// the re-login exception, checked in that order. Any other mismatch raises the general
        /// exception.
        /// </summary>
        public void ValidateSignInCode(int id, int signInCode)
        {
            if (_multiFactorAuthentications.IsSignInCodeValid(id, signInCode) ||
                _multiFactorAuthentications.IsBackupSignInCodeValid(id, signInCode))
            {
                return;
            }

            MultiFactorAuthentication? mfa = _multiFactorAuthentications.Get(id);

            if (mfa == null)
            {
                throw new MultiFactorAuthenticationsNotValidReLoginException(
                    LOC.TEXT(LOC.ID.MFA_RECORD_NOT_FOUND));
            }

            if (mfa.IsExpired)
            {
                throw new MultiFactorAuthenticationsNotValidReLoginException(
                    LOC.TEXT(LOC.ID.MFA_ERROR_MSG_EXPIRED));
            }

            if (mfa.IsMaxNumberOfAttemptsReached)
            {
                throw new MultiFactorAuthenticationsNotValidReLoginException(
                    LOC.TEXT(LOC.ID.MFA_ERROR_MSG_MAX_ATTEMPTS));
            }

            throw new MultiFactorAuthenticationsNotValidException(
                LOC.TEXT(LOC.ID.MFA_ERROR_MSG_GENERAL));

        }
    }
}
