// Stand-in for the Norrovia host API: arguments of the group relation notifications.
using System.Collections.Generic;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Group
{
    public class GroupRelationModifiedEventArgs : NotificationArgs
    {
        public string ChildId { get; set; }

        public string ParentId { get; set; }

        public string OldChildId { get; set; }

        public string OldParentId { get; set; }
    }
}
