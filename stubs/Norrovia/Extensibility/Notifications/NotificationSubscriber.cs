// Stand-in for the Norrovia host API: base of the classes the host calls when a notification is raised.

namespace Norrovia.Extensibility.Notifications
{
    public abstract class NotificationSubscriber
    {
        public abstract void OnNotify(string notification, NotificationArgs args);
    }
}
