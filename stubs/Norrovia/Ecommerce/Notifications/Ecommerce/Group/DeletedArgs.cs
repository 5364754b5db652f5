// Stand-in for the Norrovia host API: arguments of the group deleted notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Group
{
    public class DeletedArgs : NotificationArgs
    {
        public Norrovia.Ecommerce.Products.Group Group { get; set; }

        public IEnumerable<Norrovia.Ecommerce.Products.Group> GroupCollection { get; set; }
    }
}
