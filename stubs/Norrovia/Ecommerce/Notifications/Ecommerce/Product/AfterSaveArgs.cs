// Stand-in for the Norrovia host API: arguments of the product after-save notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Product
{
    public class AfterSaveArgs : NotificationArgs
    {
        public Norrovia.Ecommerce.Products.Product Product { get; set; }

        public Norrovia.Ecommerce.Products.Product ProductBeforeChanges { get; set; }
    }
}
