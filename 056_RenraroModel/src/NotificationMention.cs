/*
 * Records that a user was mentioned in a notification comment, with read and email state and a
 * copy of the comment's fields.
 */
using System;
namespace Renraro.Model
{
	public class NotificationMention
	{
		public int? Id { get; set; }
		public string UserId { get; set; }
		public bool Read { get; set; }
		public NotificationMentionEmailStatus EmailStatus { get; set; }
		public DateTimeOffset? EmailSent { get; set; }
		public int CommentId { get; set; }
		public NotificationCommentType CommentType { get; set; }
		public int? BaseFeatureId { get; set; }
		public int? ItemId { get; set; }
		public int? SupplierItemId { get; set; }
		public string CommentUserId { get; set; }
		public int? CommentOrganizationId { get; set; }
		public int? CommentOrganizationUserId { get; set; }
		public string CommentText { get; set; }
		public DateTimeOffset? CreatedDate { get; set; }

		public NotificationMention()
		{

		}
		/// <summary>
		/// The organizationId and organizationUserId arguments fill CommentOrganizationId and
		/// CommentOrganizationUserId.
		/// </summary>
		public NotificationMention(int? id, string userId, bool read, NotificationMentionEmailStatus emailStatus, DateTimeOffset? emailSent, int commentId, NotificationCommentType commentType, int? baseFeatureId, int? itemId, int? supplierItemId, string commentUserId, int? organizationId, int? organizationUserId, string commentText, DateTimeOffset? createdDate)
		{
			Id = id;
			UserId = userId;
			Read = read;
			EmailStatus = emailStatus;
			EmailSent = emailSent;
			CommentId = commentId;
			CommentType = commentType;
			BaseFeatureId = baseFeatureId;
			ItemId = itemId;
			SupplierItemId = supplierItemId;
			CommentUserId = commentUserId;
			CommentOrganizationId = organizationId;
			CommentOrganizationUserId = organizationUserId;
			CommentText = commentText;
			CreatedDate = createdDate;
		}
		/// <summary>
		/// Copies the comment's target, author, text and creation date; UserId comes from the
		/// argument and is separate from CommentUserId taken from the comment. comment.Id must
		/// already have a value, or reading .Value throws InvalidOperationException. Id, EmailSent
		/// and EmailStatus stay at their defaults, and Read starts false.
		/// </summary>
		public NotificationMention(string userId, NotificationComment comment)
		{
			UserId = userId;
			CommentId = comment.Id.Value;
			CommentType = comment.CommentType;
			BaseFeatureId = comment.BaseFeatureId;
			ItemId = comment.ItemId;
			SupplierItemId = comment.SupplierItemId;
			CommentUserId = comment.UserId;
			CommentOrganizationId = comment.OrganizationId;
			CommentOrganizationUserId = comment.OrganizationUserId;
			CommentText = comment.CommentText;
			CreatedDate = comment.CreatedDate;
		}
	}
}
