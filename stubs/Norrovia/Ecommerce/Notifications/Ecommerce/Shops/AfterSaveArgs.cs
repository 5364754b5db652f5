// Stand-in for the Norrovia host API: arguments of the shop after-save notification.
using Norrovia.Ecommerce.Shops;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Shops
{
    public class AfterSaveArgs : NotificationArgs
    {
        public Shop Shop { get; set; }

        public Shop ShopBeforeChanges { get; set; }
    }
}
