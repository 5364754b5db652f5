using System;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>Item notification comments in table NotificationComments.</summary>
    public class NotificationCommentsDb : DalBase, INotificationCommentsDb
    {
        public NotificationCommentsDb(string connectionString) : base(connectionString)
        {
        }

        public NotificationComment Insert(NotificationComment comment, string userId)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(
                "INSERT INTO NotificationComments (CommentType, ItemId, SupplierItemId, UserId, OrganizationId, OrganizationUserId, BaseFeatureId, Language, CommentText) " +
                "VALUES (@type, @itemId, @supplierItemId, @userId, @orgId, @orgUserId, @baseFeatureId, @language, @text) RETURNING Id, CreatedDate", connection);
            command.Parameters.AddWithValue("type", (int)comment.CommentType);
            command.Parameters.AddWithValue("itemId", (object)comment.ItemId ?? DBNull.Value);
            command.Parameters.AddWithValue("supplierItemId", (object)comment.SupplierItemId ?? DBNull.Value);
            command.Parameters.AddWithValue("userId", (object)userId ?? DBNull.Value);
            command.Parameters.AddWithValue("orgId", (object)comment.OrganizationId ?? DBNull.Value);
            command.Parameters.AddWithValue("orgUserId", (object)comment.OrganizationUserId ?? DBNull.Value);
            command.Parameters.AddWithValue("baseFeatureId", comment.BaseFeatureId);
            command.Parameters.AddWithValue("language", (object)comment.Language ?? DBNull.Value);
            command.Parameters.AddWithValue("text", (object)comment.CommentText ?? DBNull.Value);
            using var reader = command.ExecuteReader();
            reader.Read();
            comment.Id = reader.GetInt32(0);
            comment.CreatedDate = reader.GetFieldValue<DateTimeOffset>(1);
            comment.UserId = userId;
            return comment;
        }

        public NotificationComment UpdateCommentText(NotificationComment comment, string userId)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(
                "UPDATE NotificationComments SET CommentText = @text, ModifiedDate = now() WHERE Id = @id AND UserId = @userId RETURNING ModifiedDate", connection);
            command.Parameters.AddWithValue("text", (object)comment.CommentText ?? DBNull.Value);
            command.Parameters.AddWithValue("id", comment.Id.Value);
            command.Parameters.AddWithValue("userId", (object)userId ?? DBNull.Value);
            object modified = command.ExecuteScalar();
            if (modified == null)
                throw new InvalidOperationException($"Comment {comment.Id} of user '{userId}' does not exist.");
            comment.ModifiedDate = (DateTime)modified;
            return comment;
        }
    }
}
