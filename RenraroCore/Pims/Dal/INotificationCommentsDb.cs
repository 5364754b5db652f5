using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>Item notification comments.</summary>
    public interface INotificationCommentsDb
    {
        NotificationComment Insert(NotificationComment comment, string userId);
        NotificationComment UpdateCommentText(NotificationComment comment, string userId);
    }
}
