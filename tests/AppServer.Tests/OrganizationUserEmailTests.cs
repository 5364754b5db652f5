using System;
using System.Collections.Generic;
using Model.Tests;
using Npgsql;
using Pims.Dal;
using Pims.Dal.Settings;
using Renraro;
using Renraro.Actions;
using Renraro.ApplicationServer;
using Renraro.Api;
using Renraro.Jobs;
using Renraro.MailTemplateHandling;
using Renraro.MailTemplateHandling.Model;
using Renraro.Model;
using Renraro.Model.SupplierPortal;
using Xunit;
using TestSession = Model.Tests.TestSession;

namespace AppServer.Tests
{
    /// <summary>
    /// WorkerTask_SendOrganizationUserEmail from right behind its SesInfoFactory.CreateSesInfo: the
    /// worker's own steps on the session it would hold: its data lookup (getData), the portal's SMTP
    /// connection (createSmtpClient) and the status written on the user (updateOrganizationUser).
    /// </summary>
    public class OrganizationUserEmailTests
    {
        [Fact]
        public void AcceptedMailsDataAndConnectionAreFoundAndTheSendIsRecordedOnTheUser()
        {
            var connection = TestDatabase.Create("renraro_test_appserver_orgmail").ConnectionString;
            var smtpId = Guid.NewGuid();
            execute(connection, @"INSERT INTO RemoteConnections (Id, Type, Name, ConnectionInfo, CreatedDate, ModifiedDate) VALUES (@smtp, 0, 'SMTP', @info, now(), now());
                INSERT INTO SupplierPortal (WebClientUrl, SmtpServerId) VALUES ('https://portal.example.com/', @smtp);
                INSERT INTO Organizations (Id, Name) VALUES (5, 'Nordic Chairs');
                INSERT INTO OrganizationUsers (Id, Name, Email, Status, OrganizationId, DataLanguage) VALUES (3, 'Olga', 'olga@example.com', 20, 5, 'EN');",
                ("smtp", smtpId), ("info", "Host=127.0.0.1;Port=25;From=renraro@localhost"));
            new SettingsDb(connection).Save(new CompanySettings { Name = "Acme" });
            var ses = new TestSession(connection, Cache.Load(connection), new UserExtended { Id = "tester", Name = "Tester", DataLanguage = "EN" });
            var worker = new WorkerTask_SendOrganizationUserEmail();
            var warnings = new List<LogMessageKind>();
            Worker.Set(worker, "_sesInfo", ses);
            Worker.Set(worker, "internalLog", (InternalDoLog)((level, kind, message, details) => { if (level == LogLevel.Warning) warnings.Add(kind); }));
            var action = new JobAction_SendOrganizationUserEmail { OrganizationUserId = 3, MailTemplateKind = MailTemplateKind.AcceptedMail };

            var data = new object[] { action, null, null, null, null, null };
            Worker.Call(worker, "getData", data);
            var client = (ActSmtpClient)Worker.Call(worker, "createSmtpClient", ((ISupplierPortalGeneralSettings)data[1]).SmtpServerId);
            Worker.Call(worker, "updateOrganizationUser", 3, OrganizationUserStatus.EmailSuccessed_Accepted);

            Assert.Equal(("olga@example.com", "Nordic Chairs", "EN"), (((OrganizationUser)data[2]).Email, ((IOrganization)data[3]).Name, (string)data[4]));
            // The organization has no languages: the session user's data language picks the built-in template.
            Assert.Equal(MailTemplateDefaults.GetDefaultMailTemplate(MailTemplateKind.AcceptedMail, "EN"), (MailTemplate)data[5]);
            Assert.Equal(new[] { LogMessageKind.SendOrganizationUserEmail_OrganizationHasNoLanguages, LogMessageKind.SendOrganizationUserEmail_NoMailTemplate }, warnings);
            Assert.Equal("renraro@localhost", client.FromAddress.Address);
            var recorded = ses.DAL.OrganizationUsers.GetOrganizationUserById(3);
            Assert.Equal(OrganizationUserStatus.EmailSuccessed_Accepted, recorded.Status);
            Assert.Equal("EN", recorded.DataLanguage);
        }

        [Fact]
        public void TheMailIsInTheLanguageOfTheUsersOrganization()
        {
            var connection = TestDatabase.Create("renraro_test_appserver_orglanguage").ConnectionString;
            execute(connection, @"INSERT INTO Organizations (Id, Name) VALUES (5, 'Nordic Chairs');
                INSERT INTO OrganizationLanguages (OrganizationId, Language) VALUES (5, 'DA');
                INSERT INTO OrganizationUsers (Id, Name, Email, Status, OrganizationId, DataLanguage) VALUES (3, 'Olga', 'olga@example.com', 20, 5, 'EN');");
            var worker = new WorkerTask_SendOrganizationUserEmail();
            Worker.Set(worker, "_sesInfo", new TestSession(connection, Cache.Load(connection), new UserExtended { Id = "tester", Name = "Tester", DataLanguage = "EN" }));
            Worker.Set(worker, "internalLog", (InternalDoLog)((level, kind, message, details) => { }));

            var data = new object[] { new JobAction_SendOrganizationUserEmail { OrganizationUserId = 3, MailTemplateKind = MailTemplateKind.AcceptedMail }, null, null, null, null, null };
            Worker.Call(worker, "getData", data);

            Assert.Equal("DA", (string)data[4]);
        }

        static void execute(string connectionString, string sql, params (string name, object value)[] parameters)
        {
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, value);
            command.ExecuteNonQuery();
        }
    }
}
