// Stand-in for the Norrovia host API: arguments of the group after-save notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Group
{
    public class AfterSaveArgs : NotificationArgs
    {
        public Norrovia.Ecommerce.Products.Group Group { get; set; }

        public Norrovia.Ecommerce.Products.Group GroupBeforeChanges { get; set; }
    }
}
