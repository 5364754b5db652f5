// Stand-in for the Norrovia host API: arguments of the product after-delete notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Product
{
    public class AfterDeleteArgs : NotificationArgs
    {
        public ExecutingContext ExecutingContext { get; set; }

        public Norrovia.Ecommerce.Products.Product Product { get; set; }

        public string ProductId { get; set; }

        public string ProductLanguageId { get; set; }

        public string ProductVariantId { get; set; }

        public IEnumerable<Norrovia.Ecommerce.Products.Product> ProductCollection { get; set; }
    }
}
