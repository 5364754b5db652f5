using System;

namespace Renraro.Model
{
	/// <summary>
	/// Common data for all comments
	/// </summary>
	public class ApiNotificationCommentBase
	{
		/// <summary>
		/// To appear as being posted by this user
		/// 
		/// If/When a Supplier posts, this becomes the Individual who posted it
		/// 
		/// Mandatory for both
		/// </summary>
		public string UserId { get; set; }

		/// <summary>
		/// Name that corresponds to <see cref="UserId"/>, similar to the way <see cref="Feature.CreatedBy"/>/<see cref="Feature.CreatedByDisplay"/> work. This is here so edits won't have to do a lookup
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// Description of A or B side depending on notification 
		/// </summary>
		public string CommentText { get; set; }

		/// <summary>
		/// Classifies the comment
		/// 
		/// For comments on BaseFeatures in Data Governance, this indicates if the author was a Pinned User or BaseAuthor.
		/// 
		/// For comments on SupplierItems, it instead distinguishes between comments made by Renraro, or by Suppliers
		/// </summary>
		public NotificationCommentType CommentType { get; set; }

		/// <summary>
		/// Creation datetime for the comment. Will always be set.
		/// </summary>
		public DateTimeOffset? CreatedDate { get; set; }

		/// <summary>
		/// Last modification datetime for the comment.
		/// </summary>
		public DateTimeOffset? ModifiedDate { get; set; }

		/// <summary>
		/// Empty, for API serialization.
		/// </summary>
		public ApiNotificationCommentBase() { }

		/// <summary>
		/// Populate from model.
		/// </summary>
		/// <param name="notification"></param>
		/// <param name="displayName"></param>
		public ApiNotificationCommentBase(NotificationComment notification, string displayName)
		{
			// UserId and DisplayName come from separate sources: the ID from the model, the name
			// from the caller, so they can disagree if the caller passes a wrong name.
			CommentType = notification.CommentType;
			CreatedDate = notification.CreatedDate;
			ModifiedDate = notification.ModifiedDate;
			UserId = notification.UserId;
			DisplayName = displayName;
			CommentText = notification.CommentText;
		}
	}
}
