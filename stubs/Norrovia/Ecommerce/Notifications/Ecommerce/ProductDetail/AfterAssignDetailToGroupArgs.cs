// Stand-in for the Norrovia host API: arguments of the asset moved-to-group notification.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.ProductDetail
{
    public class AfterAssignDetailToGroupArgs : NotificationArgs
    {
        public AfterAssignDetailToGroupArgs(Detail detail, int? groupId)
        {
            Detail = detail;
            GroupId = groupId;
        }

        public Detail Detail { get; }

        public int? GroupId { get; }
    }
}
