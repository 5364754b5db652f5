using System;
using System.Collections.Generic;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>Mentions of users in notification comments, in table NotificationMentions.</summary>
    public class NotificationMentionsDb : DalBase, INotificationMentionsDb
    {
        public NotificationMentionsDb(string connectionString) : base(connectionString)
        {
        }

        public void InsertNew(int commentId, List<NotificationMention> mentions)
        {
            using var connection = Open();
            foreach (NotificationMention mention in mentions)
            {
                using var command = new NpgsqlCommand(
                    "INSERT INTO NotificationMentions (CommentId, UserId, Read, EmailStatus) VALUES (@commentId, @userId, false, @status) RETURNING Id", connection);
                command.Parameters.AddWithValue("commentId", commentId);
                command.Parameters.AddWithValue("userId", mention.UserId);
                command.Parameters.AddWithValue("status", (int)NotificationMentionEmailStatus.Unprocessed);
                mention.Id = (int)command.ExecuteScalar();
                mention.CommentId = commentId;
            }
        }

        public IEnumerable<NotificationMention> GetAllMentionsForComment(int commentId)
        {
            var result = new List<NotificationMention>();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Id, UserId, Read, EmailStatus FROM NotificationMentions WHERE CommentId = @commentId ORDER BY Id", connection);
            command.Parameters.AddWithValue("commentId", commentId);
            using var reader = command.ExecuteReader();
            while (reader.Read())
                result.Add(new NotificationMention
                {
                    Id = reader.GetInt32(0),
                    UserId = reader.GetString(1),
                    Read = reader.GetBoolean(2),
                    EmailStatus = (NotificationMentionEmailStatus)reader.GetInt32(3),
                    CommentId = commentId
                });
            return result;
        }

        public IEnumerable<NotificationMention> GetAllUnprocessedItemMentions()
        {
            var result = new List<NotificationMention>();
            using var connection = Open();
            using var command = new NpgsqlCommand(
                "SELECT m.Id, m.UserId, m.Read, m.EmailStatus, m.EmailSent, m.CommentId, c.CommentType, c.BaseFeatureId, c.ItemId, c.SupplierItemId, c.UserId, c.OrganizationId, c.OrganizationUserId, c.CommentText, c.CreatedDate " +
                "FROM NotificationMentions m JOIN NotificationComments c ON c.Id = m.CommentId " +
                "WHERE m.EmailStatus = @status AND c.ItemId IS NOT NULL ORDER BY m.Id", connection);
            command.Parameters.AddWithValue("status", (int)NotificationMentionEmailStatus.Unprocessed);
            using var reader = command.ExecuteReader();
            while (reader.Read())
                result.Add(new NotificationMention(reader.GetInt32(0), reader.GetString(1), reader.GetBoolean(2), (NotificationMentionEmailStatus)reader.GetInt32(3),
                    reader.IsDBNull(4) ? null : reader.GetFieldValue<DateTimeOffset>(4), reader.GetInt32(5), (NotificationCommentType)reader.GetInt32(6),
                    reader.GetInt32(7), reader.IsDBNull(8) ? null : reader.GetInt32(8), reader.IsDBNull(9) ? null : reader.GetInt32(9),
                    reader.IsDBNull(10) ? null : reader.GetString(10), reader.IsDBNull(11) ? null : reader.GetInt32(11), reader.IsDBNull(12) ? null : reader.GetInt32(12),
                    reader.IsDBNull(13) ? null : reader.GetString(13), reader.GetFieldValue<DateTimeOffset>(14)));
            return result;
        }

        public void UpdateEmailStatus(int mentionId, NotificationMentionEmailStatus status)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE NotificationMentions SET EmailStatus = @status, EmailSent = CASE WHEN @sent THEN now() ELSE EmailSent END WHERE Id = @id", connection);
            command.Parameters.AddWithValue("status", (int)status);
            command.Parameters.AddWithValue("sent", status == NotificationMentionEmailStatus.Sent);
            command.Parameters.AddWithValue("id", mentionId);
            command.ExecuteNonQuery();
        }
    }
}
