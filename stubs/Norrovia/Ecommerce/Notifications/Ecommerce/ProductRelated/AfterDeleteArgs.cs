// Stand-in for the Norrovia host API: arguments of the related-product after-delete notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.ProductRelated
{
    public class AfterDeleteArgs : NotificationArgs
    {
        public IEnumerable<Norrovia.Ecommerce.Products.Product> Products { get; set; }

        public string ProductId { get; set; }

        public string RelatedProductId { get; set; }

        public string RelatedProductVariantId { get; set; }

        public string RelatedProductGroupId { get; set; }
    }
}
