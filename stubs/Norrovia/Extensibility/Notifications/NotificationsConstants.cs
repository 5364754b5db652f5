// Stand-in for the Norrovia host API: names of the e-commerce group notifications the host raises.

namespace Norrovia.Extensibility.Notifications
{
    public static class NotificationsConstants
    {
        public static class NotificationName
        {
            public static class Ecommerce
            {
                public static class Group
                {
                    public const string AfterSave = "DWN_ECOM_GROUP_AFTER_SAVE";

                    public const string Deleted = "DWN_ECOM_GROUP_DELETED";

                    public const string GroupRelationUpdated = "DWN_ECOM_GROUP_RELATION_UPDATED";

                    public const string GroupRelationDeleted = "DWN_ECOM_GROUP_RELATION_DELETED";
                }
            }
        }
    }
}
