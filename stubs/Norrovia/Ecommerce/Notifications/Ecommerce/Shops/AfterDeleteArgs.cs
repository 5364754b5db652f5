// Stand-in for the Norrovia host API: arguments of the shop after-delete notification.
using Norrovia.Ecommerce.Shops;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Shops
{
    public class AfterDeleteArgs : NotificationArgs
    {
        public Shop Shop { get; set; }
    }
}
