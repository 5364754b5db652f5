namespace Renraro.Model
{
	/// <summary>
	/// A summary of a controlled conversation between a Renraro user and a Supplier, on a supplier item.
	/// 
	/// This notification comes from Renraro
	/// </summary>
	public class ApiSupplierItemNotificationFromRenraro : ApiNotificationCommentBase
	{
		/// <summary>
		/// Empty, for API serialization.
		/// </summary>
		public ApiSupplierItemNotificationFromRenraro() { }

		/// <summary>
		/// Populate from model.
		/// </summary>
		/// <param name="notification"></param>
		/// <param name="displayName"></param>
		public ApiSupplierItemNotificationFromRenraro(NotificationComment notification, string displayName) : base(notification, displayName)
		{
			// Repeats the assignment the base constructor already made.
			UserId = notification.UserId;
		}

		/// <summary>
		/// Create model.
		/// </summary>
		/// <param name="supplierItemId"></param>
		/// <param name="featureId"></param>
		/// <param name="language"></param>
		/// <returns></returns>
		public NotificationComment ToModel(int supplierItemId, int featureId, string language)
		{
			// Supplier item, feature and language come from the caller, not from this DTO;
			// DisplayName is not passed.
			return NotificationComment.CreateSupplierItemNotificationFromRenraro(supplierItemId, CreatedDate, ModifiedDate, UserId, featureId, language, CommentText);
		}
	}

	/// <summary>
	/// A summary of a controlled conversation between a Supplier user and a Renraro user, on a supplier item.
	/// 
	/// This notification comes from the Supplier
	/// </summary>
	public class ApiSupplierItemNotificationFromSuplier : ApiNotificationCommentBase
	{
		/// <summary>
		/// The organization (of a Supplier) that this comment is coming from
		/// </summary>
		public int OrganizationId { get; set; }

		/// <summary>
		/// The user in the organization that wrote this comment
		/// </summary>
		public int OrganizationUserId { get; set; }

		/// <summary>
		/// Empty, for API serialization.
		/// </summary>
		public ApiSupplierItemNotificationFromSuplier() { }

		/// <summary>
		/// Populate from model.
		/// </summary>
		/// <param name="notification"></param>
		/// <param name="displayName"></param>
		public ApiSupplierItemNotificationFromSuplier(NotificationComment notification, string displayName) : base(notification, displayName)
		{
			// Both organization values must be set on the model; a null on either throws here.
			OrganizationId = notification.OrganizationId.Value;
			OrganizationUserId = notification.OrganizationUserId.Value;
		}

		/// <summary>
		/// Create model.
		/// </summary>
		/// <param name="supplierItemId"></param>
		/// <param name="featureId"></param>
		/// <param name="language"></param>
		/// <returns></returns>
		public NotificationComment ToModel(int supplierItemId, int featureId, string language)
		{
			// Organization values are passed on, but the base UserId is not.
			return NotificationComment.CreateSupplierItemNotificationFromSupplier(supplierItemId, CreatedDate, ModifiedDate, OrganizationId, OrganizationUserId, featureId, language, CommentText);
		}
	}
}
