// Stand-in for the Norrovia host API: arguments of the default-asset changed notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.ProductDetail
{
    public class AfterSetDefaultDetailForProductArgs : NotificationArgs
    {
        public Detail CurrentDefaultDetail { get; set; }

        public Detail PreviouseDefaultDetail { get; set; }
    }
}
