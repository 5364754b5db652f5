using System;
using System.Linq;
using System.Threading;
using Npgsql;
using Pims.Dal;
using Renraro.Model;
using SmtpStandIn;
using Xunit;

namespace AppServer.Tests
{
    public class MentionTests
    {
        [Fact]
        public void MentionTaskMailsTheMentionedUserAndRecordsEachMentionsStatus()
        {
            using var smtp = new SmtpStandInServer();
            using var host = new ApplicationServerHost("renraro_test_appserver_mentions", prepareDatabase: connectionString =>
            {
                var smtpId = Guid.NewGuid();
                execute(connectionString, @"INSERT INTO Features (Id, Name, DataType) VALUES (1, 'Product', 2);
                    INSERT INTO Items (Id, BaseFeatureId, Repository) VALUES (100, 1, 0);
                    INSERT INTO ItemValues (ItemId, FeatureId, Language, Value) VALUES (100, 1, '', 'P-100');
                    INSERT INTO RemoteConnections (Id, Type, Name, ConnectionInfo, CreatedDate, ModifiedDate) VALUES (@smtp, 0, 'SMTP', @info, now(), now());
                    INSERT INTO NotificationComments (Id, CommentType, ItemId, UserId, BaseFeatureId, CommentText) VALUES (1, 1, 100, 'bob', 1, 'Please check the price');
                    INSERT INTO NotificationMentions (Id, CommentId, UserId) VALUES (1, 1, 'anna'), (2, 1, 'carl'), (3, 1, 'nobody');",
                    ("smtp", smtpId), ("info", $"Host=127.0.0.1;Port={smtp.Port};From=renraro@localhost"));
                new Pims.Dal.Settings.SettingsDb(connectionString).Save(new NotificationSettings { SmtpServerId = smtpId });
                var users = new UsersDB(connectionString);
                users.UpdateUser(user("anna", "anna@example.com", true), null, "tester", default, "test");
                users.UpdateUser(user("bob", "bob@example.com", true), null, "tester", default, "test");
                users.UpdateUser(user("carl", "carl@example.com", false), null, "tester", default, "test");
            });

            ReceivedMail mail = null;
            Assert.True(SpinWait.SpinUntil(() => smtp.Mails.TryDequeue(out mail), TimeSpan.FromSeconds(20)));
            Assert.Contains("anna@example.com", mail.To);
            var mentions = new NotificationMentionsDb(host.ConnectionString.ConnectionString);
            for (int i = 0; i < 50 && mentions.GetAllUnprocessedItemMentions().Any(); i++)
                System.Threading.Thread.Sleep(200);
            var statuses = mentions.GetAllMentionsForComment(1).OrderBy(m => m.Id).Select(m => m.EmailStatus).ToList();
            Assert.Equal(new[] { NotificationMentionEmailStatus.Sent, NotificationMentionEmailStatus.DisabledInUserSettings, NotificationMentionEmailStatus.NoUser }, statuses);
            Assert.Empty(smtp.Mails);
        }

        static UserExtended user(string id, string email, bool sendEmailNotification)
        {
            var user = new UserExtended { Id = id, Name = id, Email = email, InterfaceLanguage = UserInterfaceLanguage.English, DataLanguage = "EN" };
            user.ClientSettings.GeneralClientSettings.SendEmailNotification = sendEmailNotification;
            return user;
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
