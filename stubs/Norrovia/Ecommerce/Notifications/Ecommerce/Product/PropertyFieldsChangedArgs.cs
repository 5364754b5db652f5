// Stand-in for the Norrovia host API: arguments of the product property-fields changed notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Product
{
    public class PropertyFieldsChangedArgs : NotificationArgs
    {
        public Norrovia.Ecommerce.Products.Product Product { get; set; }

        public IEnumerable<ProductProperty> Properties { get; set; }
    }
}
