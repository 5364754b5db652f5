// Stand-in for the Norrovia host API: arguments of the product-group relation deleted notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Product
{
    public class ProductGroupRelationDeletedArgs : NotificationArgs
    {
        public string ProductId { get; set; }

        public string GroupId { get; set; }
    }
}
