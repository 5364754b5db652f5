using System;

namespace Renraro.Model
{
	/// <summary>
	/// Is serialized back to the user in GET ~/tabular/collections/notifications
	/// 
	/// Matches the structure of existing tabular collections and can be either used by flow engine or in-app notification or other channels.
	/// </summary>
	public class ApiNotificationMention
	{
		/// <summary>
		/// Only IDs for existing NotificationMention instances. Proof for the system that these were already loaded by the recipient.
		/// </summary>
		public int? Id { get; set; }

		/// <summary>
		/// The addressee who got mentioned and is to be notified
		/// </summary>
		public string UserId { get; set; }

		/// <summary>
		/// True if user wants to clear the notification
		/// </summary>
		public bool Read { get; set; }

		/// <summary>
		/// Has email been sent, failed or not yet for this recipient.
		/// </summary>
		public NotificationMentionEmailStatus EmailStatus { get; set; }

		/// <summary>
		/// If email sent, this gets the timestamp
		/// </summary>
		public DateTimeOffset? EmailSent { get; set; }

		/// <summary>
		/// Featureid for comment. The comment being mentioned in.
		/// </summary>
		public int CommentId { get; set; }

		/// <summary>
		/// Is mention in comment from pinned author OR in comment from Renraro to Supplier OR from Supplier to Renraro
		/// </summary>
		public NotificationCommentType CommentType { get; set; }

		/// <summary>
		/// Feature ID of listed BaseFeature (Location, etc.) if the mentioned comment is for data governance.
		/// </summary>
		public int? BaseFeatureId { get; set; }

		/// <summary>
		/// Item ID of listed BaseFeature (Location, etc.) if the mentioned comment is for data governance.
		/// </summary>
		public int? ItemId { get; set; }

		/// <summary>
		/// If Mention happened in SupplierItem feature, this value will be set
		/// </summary>
		public int? SupplierItemId { get; set; }

		/// <summary>
		/// If the comment was created by a Renraro user
		/// </summary>
		public string CommentUserId { get; set; }

		/// <summary>
		/// If the comment was created by a Supplier user
		/// </summary>
		public int? CommentOrganizationId { get; set; }
		/// <summary>
		/// If the comment was created by a Supplier user
		/// </summary>
		public int? CommentOrganizationUserId { get; set; }
		/// <summary>
		/// Name of user who made comment
		/// </summary>
		public string CommentDisplayName { get; set; }

		/// <summary>
		/// The comment (which hopefully mentions the user) itself.
		/// </summary>
		public string CommentText { get; set; }

		/// <summary>
		/// Inherited CreatedDate
		/// 
		/// Default casting for JSON is: UTC TimeOffset: yyyy-MM-ddTHH:mm:ss.FFFFFFK
		/// </summary>
		public DateTimeOffset? CreatedDate { get; set; }

		/// <summary>
		/// API constructor that doesn't set values.
		/// </summary>
		public ApiNotificationMention() { }

		/// <summary>
		/// Constructor that copies basic values
		/// </summary>
		/// <param name="mention"></param>
		/// <param name="commentDisplayName"></param>
		public ApiNotificationMention(NotificationMention mention, string commentDisplayName)
		{
			// The display name is not taken from the mention; the caller resolves it and passes it
			// in.
			Id = mention.Id;
			UserId = mention.UserId;
			Read = mention.Read;
			EmailStatus = mention.EmailStatus;
			EmailSent = mention.EmailSent;
			CommentId = mention.CommentId;
			CommentType = mention.CommentType;
			BaseFeatureId = mention.BaseFeatureId;
			ItemId = mention.ItemId;
			SupplierItemId = mention.SupplierItemId;
			CommentUserId = mention.CommentUserId;
			CommentOrganizationId = mention.CommentOrganizationId;
			CommentOrganizationUserId = mention.CommentOrganizationUserId;
			CommentDisplayName = commentDisplayName;
			CommentText = mention.CommentText;
			CreatedDate = mention.CreatedDate;
		}

		/// <summary>
		/// Translate into model
		/// </summary>
		/// <returns></returns>
		public NotificationMention ToModel()
		{
			// CommentDisplayName is not passed on, so a display name sent by a client is dropped
			// when converting back.
			return new NotificationMention(Id, UserId, Read, EmailStatus, EmailSent, CommentId, CommentType, BaseFeatureId, ItemId, SupplierItemId, CommentUserId, CommentOrganizationId, CommentOrganizationUserId, CommentText, CreatedDate);
		}
	}
}
