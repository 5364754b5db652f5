namespace Renraro.Model
{
	/// <summary>
	/// The base entity of a comment sterm containing comments actively posted in threads
	/// </summary>
	public class ApiNotificationComment : ApiNotificationCommentBase
	{
		/// <summary>
		/// Only set on read. Clients should send <c>null</c> when creating. Unique key
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// The feature referenced that the comment is on. 
		/// 
		/// Mandatory.
		/// </summary>
		public int FeatureId { get; set; }

		/// <summary>
		/// The language that the comment was posted in. Used for translation and presentation only
		/// 
		/// Mandatory.
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// Empty, for API serialization.
		/// </summary>
		public ApiNotificationComment() { }

		/// <summary>
		/// Populate from model.
		/// </summary>
		/// <param name="notification"></param>
		/// <param name="displayName"></param>
		public ApiNotificationComment(NotificationComment notification, string displayName) : base(notification,displayName)
		{
			// Id.Value throws when the model comment has no ID yet, so only persisted comments can
			// be mapped this way.
			Id = notification.Id.Value; 
			// The model's BaseFeatureId is exposed as FeatureId.
			FeatureId = notification.BaseFeatureId;
			Language = notification.Language;
		}

		/// <summary>
		/// Create model.
		/// </summary>
		/// <returns></returns>
		public NotificationComment ToModel()
		{
			// UserId and DisplayName are not passed to this model constructor.
			return new NotificationComment(Id, CommentType, CreatedDate, ModifiedDate, FeatureId, Language, CommentText);
		}
	}
}
