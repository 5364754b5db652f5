/*
 * Sends one templated email to an organization user and records the outcome in that user's status.
 * The work runs synchronously, and its result is wrapped in an already completed task. The logger
 * and session are held in instance fields that the private helpers read, so DoWorkAsync must set
 * them before calling any helper. Data loading falls back to the session user's data language when
 * the organization has no languages, and to a built-in template when none is stored. After
 * sending, the status becomes an accepted or initial success. Any exception inside the try marks
 * the user EmailFailed and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renraro.Actions;
using Renraro.Data;
using Renraro.Jobs;
using Renraro.MailTemplateHandling;
using Renraro.MailTemplateHandling.Model;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Renraro.Model.ImporterSupplierItems;
using Renraro.Model.SupplierPortal;
using Pims;

namespace Renraro.ApplicationServer;

public class WorkerTask_SendOrganizationUserEmail : IWorkerTask
{
    private enum DidSucceed
    {
        Succes,
        Failure
    }
    
    /// <summary>
    /// Null until DoWorkAsync creates the session; every helper dereferences it.
    /// </summary>
    private ISesInfo? _sesInfo;
    /// <summary>
    /// Placeholder value; the real logger is assigned first thing in DoWorkAsync, before any helper
    /// logs.
    /// </summary>
    private InternalDoLog internalLog = null!;
    
    public System.Threading.Tasks.Task<List<JobOutputBase>> DoWorkAsync(
        Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
    {
        this.internalLog = internalLog;
        var jobActionSendOrganizationUserEmail = jobAction as JobAction_SendOrganizationUserEmail;

        // Read before the try block, so a missing id throws without reaching the catch, which
        // needs this id to record the failure.
        var organizationUserId = jobActionSendOrganizationUserEmail!.OrganizationUserId!.Value;

        try
        {
            var mailKind = jobActionSendOrganizationUserEmail.MailTemplateKind;

            token.ThrowIfCancellationRequested();
            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SendOrganizationUserEmail_GettingConnectionString, "Getting Connection String");
            var connectionString = ConnectionHelper.GetConnectionString();

            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SendOrganizationUserEmail_ConnectingToDatabase, "Connecting to Database");
            _sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

            getData(jobActionSendOrganizationUserEmail, out var supplierPortal, out var organizationUser, out var organization,
                    out var language, out var mailTemplate);

            token.ThrowIfCancellationRequested();
            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SendOrganizationUserEmail_CreatingModel, "Creating model");
            // When no CompanySettings are cached, an instance built with an empty string is used
            // instead.
            var model = OrganizationMailTemplateModel.CreateOrganizationMailTemplateModel(mailKind,
                                                                                          supplierPortal,
                                                                                          _sesInfo.Cache.Settings.Get<CompanySettings>() ?? new CompanySettings(""),
                                                                                          organization,
                                                                                          organizationUser);

            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SendOrganizationUserEmail_RenderingTemplate, "Rendering template");
            // Produces both the subject and the body from the same template and model.
            MailTemplateUtil.RenderTemplate(mailTemplate, model, out var subject, out var renderedMail);

            token.ThrowIfCancellationRequested();
            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SendOrganizationUserEmail_CreatingSmtpClient, "Creating smtp-client");
            // Throws when the supplier portal has no SMTP server id, or when the id is not among
            // the cached remote connections; both paths end in EmailFailed.
            var smtpClient = createSmtpClient(supplierPortal.SmtpServerId);

            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SendOrganizationUserEmail_SendingEmail, "Sending email");
            // The user's email is assumed non-null here.
            smtpClient.Client.SendEmail(toAddresses: organizationUser.Email!,
                                        subject: subject,
                                        body: renderedMail,
                                        isHtml: mailTemplate.IsHtml);

            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SendOrganizationUserEmail_UpdatingStatus, "Updating status on Organization User");
            // AcceptedMail maps to EmailSuccessed_Accepted; every other mail kind maps to
            // EmailSuccessed_Initial.
            var newOrgUserStatus = mailKind == MailTemplateKind.AcceptedMail
                                  ? OrganizationUserStatus.EmailSuccessed_Accepted
                                  : OrganizationUserStatus.EmailSuccessed_Initial;

            updateOrganizationUser(organizationUserId, newOrgUserStatus);
            return System.Threading.Tasks.Task.FromResult(new List<JobOutputBase>());
        }
        catch (Exception)
        {
            // This also runs when the success-status update itself throws after the email was
            // sent. The original exception is rethrown, so the job still fails.
            updateOrganizationUser(organizationUserId, OrganizationUserStatus.EmailFailed);

            throw;
        }
        finally
        {
            // Logged whether the send succeeded or failed.
            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SendOrganizationUserEmail_DoneSendingEmail, "Done sending email");
        }
    }

    /// <summary>
    /// Rebuilds the user with the new status, copying the activation guid, its expiry and both
    /// language fields from the current row, then saves it. The save is audited under the session
    /// user, AuditSource.JobSendingEmail and the machine name.
    /// </summary>
    private void updateOrganizationUser(int organizationUserId, OrganizationUserStatus status)
    {
        var organizationUser = _sesInfo.DAL.OrganizationUsers.GetOrganizationUserById(organizationUserId);
        var newOrgUser = OrganizationUser.CreateOrganizationUserStatusAndActivation(id: organizationUserId,
                                                                                    organizationUserStatus: status,
                                                                                    activationGuid: organizationUser.ActivationGuid,
                                                                                    activationGuidExpiry: organizationUser.ActivationGuidExpiry,
                                                                                    interfaceLanguage: organizationUser.InterfaceLanguage,
                                                                                    dataLanguage: organizationUser.DataLanguage);

        _sesInfo.DAL.OrganizationUsers.UpdateOrganizationUser(newOrgUser,
                                                              UpdateKind.Save,
                                                              _sesInfo.CommonUserInfo.UserId,
                                                              AuditSource.JobSendingEmail,
                                                              System.Environment.MachineName);
    }

    private ActSmtpClient createSmtpClient(Guid? smtpServerId)
    {
        // A null id is rejected first, so the Value call below cannot throw.
        testThatThereIsAValue(smtpServerId, errorMessage: "There is no Smtp-Server connection chosen on SupplierPortal.");

        if (!_sesInfo.Cache.RemoteConnections.TryGetValue(smtpServerId!.Value, out var remoteConnection))
        {
            throw new Exception("The remote connection chosen on SupplierPortal cannot be found.");
        }

        return new ActSmtpClient(remoteConnection.ConnectionInfo);
    }

    /// <summary>
    /// Loads, in order: supplier portal settings, the user, the user's organization and its
    /// languages, the chosen language and the mail template. Any failure is rethrown as a plain
    /// Exception that carries only the original message, dropping the original type and stack
    /// trace.
    /// </summary>
    private void getData(JobAction_SendOrganizationUserEmail jobAction,
                         out ISupplierPortalGeneralSettings supplierPortal,
                         out OrganizationUser organizationUser,
                         out IOrganization organization,
                         out string language,
                         out MailTemplate mailTemplate)
    {
        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SendOrganizationUserEmail_GettingData, "Getting data");

        var organizationUserId = jobAction.OrganizationUserId;
        var mailKind = jobAction.MailTemplateKind;
        try
        {
            // Passes the cached features; the portal settings record is created if it does not
            // exist.
            supplierPortal = _sesInfo.DAL.SupplierPortal.GetOrCreate(_sesInfo.Cache.Features);

            testThatThereIsAValue(jobAction.OrganizationUserId, "OrganizationUserId is not assigned on JobAction.");
            organizationUser = _sesInfo.DAL.OrganizationUsers.GetOrganizationUserById(organizationUserId!.Value);

            // A user without an OrganizationId fails here with a message naming the user id.
            testThatThereIsAValue(organizationUser.OrganizationId, $"OrganizationId is not assigned a value on found OrganizationUser (id: {organizationUserId}.).");
            organization = _sesInfo.DAL.Organizations.GetOrganizationById(organizationUser.OrganizationId!.Value);

            // This lookup is called with the organization id of the found organization user.
            var languages = _sesInfo.DAL.OrganizationLanguages.GetLanguagesForOrganization(organizationUser.OrganizationId!.Value);

            language = getOrganizationLanguageWithDefault(organization, languages);

            // May return null when no template is stored for this kind and language; the next call
            // handles that case.
            var supplierPortalMailTemplate = _sesInfo.DAL.SupplierPortalMailTemplates.GetMailTemplateForSupplierPortalMailTemplateKindAndLanguage(mailKind, language);

            mailTemplate = getMailTemplateWithDefault(language, mailKind, supplierPortalMailTemplate);
        }
        catch (Exception ex)
        {
            throw new Exception($"Error getting data from database. Error message returned was '{ex.Message}'");
        }
    }

    /// <summary>
    /// Takes the first language in list order. For an empty list, it logs a warning and uses the
    /// session user's data language.
    /// </summary>
    private string getOrganizationLanguageWithDefault(IOrganization organization, List<OrganizationLanguage> languages)
    {
        var organizationLanguage = languages.FirstOrDefault()?.Language;
        
        if (organizationLanguage == null)
        {
            internalLog.Invoke(LogLevel.Warning, LogMessageKind.SendOrganizationUserEmail_OrganizationHasNoLanguages,
                               message: $"Organization {organization.Name} (id: {organization.Id}) has no languages. " +
                                        $"Using default language on logged in user {_sesInfo.CommonUserInfo.UserId} which is '{_sesInfo.CommonUserInfo.DataLanguage}'.");
            
            organizationLanguage = _sesInfo.CommonUserInfo.DataLanguage;
        }

        return organizationLanguage;
    }

    private MailTemplate getMailTemplateWithDefault(string language, MailTemplateKind mailKind, SupplierPortalMailTemplate? supplierPortalMailTemplate)
    {
        // With no stored template, the built-in default for the kind is used. The extra warning
        // only reports which fallback language FallbackLanguage names; the default lookup is still
        // passed the original language.
        if (supplierPortalMailTemplate == null)
        {
            internalLog.Invoke(LogLevel.Warning, LogMessageKind.SendOrganizationUserEmail_NoMailTemplate,
                               message: $"There is no mail template created for {mailKind} and language '{language}'. Picking built in default mail template.");

            if (!MailTemplateDefaults.HasDefaultMailTemplate(mailKind, language))
            {
                internalLog.Invoke(LogLevel.Warning, LogMessageKind.SendOrganizationUserEmail_NoDefaultMailTemplate,
                                   message: $"There is no default template for {mailKind} and language '{language}'. " +
                                            $"Picking language '{FallbackLanguage.GetFallbackLanguage(language)}' instead for which a default template exists.");
            }

            return MailTemplateDefaults.GetDefaultMailTemplate(mailKind, language);
        }

        return supplierPortalMailTemplate.MailTemplate;
    }

    /// <summary>
    /// Shared guard for nullable structs: throws a plain Exception with the given message when
    /// there is no value.
    /// </summary>
    private static void testThatThereIsAValue<T>(T? value, string errorMessage) where T : struct
    {
        if (!value.HasValue)
        {
            throw new Exception(errorMessage);
        }
    }
}
