// Stand-in for the Norrovia host API: arguments of the product-group relation after-save notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Product
{
    public class ProductGroupRelationAfterSaveArgs : NotificationArgs
    {
        public bool IsNewRelation { get; set; }

        public ProductGroupRelation GroupRelation { get; set; }

        public ProductGroupRelation GroupRelationBeforeChanges { get; set; }
    }
}
