/*
 * Maps comments between an API shape and NotificationComment, filling inherited fields from an
 * existing notification or building an internal notification from them.
 */
namespace Renraro.Model;

using Pims.DAL.Security.Base;

public class ApiItemNotificationComment : ApiNotificationCommentBase {

    public ApiItemNotificationComment() { }

    public ApiItemNotificationComment(NotificationComment notification, string displayName) : base(notification, displayName) {
    }

    /// <summary>
    /// The caller supplies the item, feature and language; the inherited fields supply dates, user
    /// and text.
    /// </summary>
    public NotificationComment ToModel(int itemId, int featureId, string language) {
        return NotificationComment.CreateInternalNotification(itemId, CreatedDate, ModifiedDate, UserId, featureId, language, CommentText);
    }
}
