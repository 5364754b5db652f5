/*
 * Models a notification comment attached to an item or to a supplier item, and checks who may
 * create or edit it. The three static factories set the comment type with the matching target and
 * author fields: internal comments get ItemId and UserId, comments to a supplier get
 * SupplierItemId and UserId, and comments from a supplier get SupplierItemId plus organization ids
 * without a UserId. Validate then applies target and ownership rules against the caller's user id,
 * throwing subclasses of NotificationValidationException.
 */
using System;
using Renraro.Localization;
namespace Renraro.Model
{
	public class NotificationComment
	{
		public int? Id { get; set; }
		public NotificationCommentType CommentType { get; set; }
		public int? ItemId { get; set; }
		public int? SupplierItemId { get; set; }
		public DateTimeOffset? CreatedDate { get; set; }
		public DateTimeOffset? ModifiedDate { get; set; }
		public string UserId { get; set; }
		public int? OrganizationId { get; set; }
		public int? OrganizationUserId { get; set; }
		public int BaseFeatureId { get; set; }
		public string Language { get; set; }
		public string CommentText { get; set; }
		public NotificationComment()
		{

		}
		/// <summary>
		/// Sets Id and content but no target, author or organization; Validate accepts this,
		/// because a set Id skips the target check and an empty UserId skips the ownership check.
		/// </summary>
		public NotificationComment(int id, NotificationCommentType type, DateTimeOffset? createdDate, DateTimeOffset? modifiedDate, int baseFeatureId, string language, string commentText)
		{
			Id = id;
			CommentType = type;
			CreatedDate = createdDate;
			ModifiedDate = modifiedDate;
			BaseFeatureId = baseFeatureId;
			Language = language;
			CommentText = commentText;
		}
		public static NotificationComment CreateInternalNotification(int itemId, DateTimeOffset? createdDate, DateTimeOffset? modifiedDate, string userId, int baseFeatureId, string language, string commentText)
		{
			var comment = new NotificationComment();

			comment.CommentType = NotificationCommentType.Internal;
			comment.CreatedDate = createdDate;
			comment.ModifiedDate = modifiedDate;
			comment.Language = language;
			comment.BaseFeatureId = baseFeatureId;
			comment.CommentText = commentText;
			comment.ItemId = itemId;
			comment.UserId = userId;

			return comment;
		}
		public static NotificationComment CreateSupplierItemNotificationFromRenraro(int supplierItemId, DateTimeOffset? createdDate, DateTimeOffset? modifiedDate, string userId, int baseFeatureId, string language, string commentText)
		{
			return new NotificationComment
			{
				CommentType = NotificationCommentType.RenraroToSupplier,
				CreatedDate = createdDate,
				ModifiedDate = modifiedDate,
				Language = language,
				BaseFeatureId = baseFeatureId,
				CommentText = commentText,
				SupplierItemId = supplierItemId,
				UserId = userId
			};
		}
		public static NotificationComment CreateSupplierItemNotificationFromSupplier(int supplierItemId, DateTimeOffset? createdDate, DateTimeOffset? modifiedDate, int organizationId, int organizationUserId, int baseFeatureId,  string language, string commentText)
		{
			return new NotificationComment
			{
				CommentType = NotificationCommentType.SupplierToRenraro,
				CreatedDate = createdDate,
				ModifiedDate = modifiedDate,
				BaseFeatureId = baseFeatureId,
				Language = language,
				CommentText = commentText,
				SupplierItemId = supplierItemId,
				OrganizationId = organizationId,
				OrganizationUserId = organizationUserId
			};
		}
		/// <summary>
		/// A comment without Id needs ItemId or SupplierItemId; with ItemId set, UserId must not be
		/// blank; a non-blank UserId must match the userId argument ignoring case, so that argument
		/// must be non-null then; a supplier-item comment without UserId needs OrganizationId.
		/// Example: an internal comment with UserId "abc" passes for "ABC" and fails for "xyz",
		/// while a comment from CreateSupplierItemNotificationFromSupplier passes for any caller.
		/// </summary>
		public void Validate(string userId)
		{
			if (!Id.HasValue)
			{
				if (!ItemId.HasValue)
				{
					if (!SupplierItemId.HasValue)
					{
						throw new NotificationItemIdOrSupplierItemIdException(LOC.TEXT(LOC.ID.validate_noitemid_nosupplieritemid));
					}
				}
			}
			if(ItemId.HasValue && string.IsNullOrWhiteSpace(UserId))
			{
				throw new NotificationUserIdMustBeSetForAnItemNotificationException(LOC.TEXT(LOC.ID.validate_nouserid_withitemid));
			}
			if(!string.IsNullOrWhiteSpace(UserId) && !userId.Equals(UserId, StringComparison.InvariantCultureIgnoreCase))
			{
				throw new NotificationOnlyCreateOrEditYourOwnNotificationException(LOC.TEXT(LOC.ID.validate_mustcreate_or_editown_notification));
			}
			if(SupplierItemId.HasValue && string.IsNullOrEmpty(UserId))
			{
				if (!OrganizationId.HasValue)
				{
					throw new NotificationUserIdOrOrganizationIdMustBeSetForASupplierItemNotificationException(LOC.TEXT(LOC.ID.validate_nouserorganizationid_withsupplieritemid));
				}
			}
		}
	}
	/// <summary>
	/// Base of the notification validation exceptions; it derives from ArgumentException, so
	/// callers can catch either type to handle any failure raised by Validate.
	/// </summary>
	public class NotificationValidationException : ArgumentException
	{
		public NotificationValidationException(string message)
			: base(message)
		{
		}
	}
	public class NotificationItemIdOrSupplierItemIdException : NotificationValidationException
	{
		public NotificationItemIdOrSupplierItemIdException(string message)
			: base(message)
		{
		}
	}
	public class NotificationUserIdMustBeSetForAnItemNotificationException : NotificationValidationException
	{
		public NotificationUserIdMustBeSetForAnItemNotificationException(string message)
			: base(message)
		{
		}
	}
	public class NotificationOnlyCreateOrEditYourOwnNotificationException : NotificationValidationException
	{
		public NotificationOnlyCreateOrEditYourOwnNotificationException(string message)
			: base(message)
		{
		}
	}
	public class NotificationUserIdOrOrganizationIdMustBeSetForASupplierItemNotificationException : NotificationValidationException
	{
		public NotificationUserIdOrOrganizationIdMustBeSetForASupplierItemNotificationException(string message)
			: base(message)
		{
		}
	}
}
