// Stand-in for the Norrovia host API: arguments of the product asset after-save notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.ProductDetail
{
    public class AfterSaveArgs : NotificationArgs
    {
        public Detail Detail { get; set; }

        public Detail BeforeChanges { get; set; }
    }
}
