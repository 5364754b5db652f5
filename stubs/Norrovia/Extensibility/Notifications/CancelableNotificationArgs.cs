// Stand-in for the Norrovia host API: notification arguments a subscriber may use to cancel the action.

namespace Norrovia.Extensibility.Notifications
{
    public class CancelableNotificationArgs : NotificationArgs
    {
        public bool Cancel { get; set; }
    }
}
