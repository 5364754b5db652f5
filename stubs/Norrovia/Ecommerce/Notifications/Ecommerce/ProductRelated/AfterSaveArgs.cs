// Stand-in for the Norrovia host API: arguments of the related-product after-save notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.ProductRelated
{
    public class AfterSaveArgs : NotificationArgs
    {
        public Norrovia.Ecommerce.Products.ProductRelated ProductRelated { get; set; }

        public Norrovia.Ecommerce.Products.ProductRelated BeforeChanges { get; set; }
    }
}
