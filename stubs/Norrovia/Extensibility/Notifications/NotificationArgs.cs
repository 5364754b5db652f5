// Stand-in for the Norrovia host API: base of the arguments a notification carries.

namespace Norrovia.Extensibility.Notifications
{
    public class NotificationArgs
    {
    }
}
