// Stand-in for the Norrovia host API: how a product delete was called.

namespace Norrovia.Ecommerce.Notifications.Ecommerce.Product
{
    public enum ExecutingContext
    {
        DirectCallWithId,
        Collection
    }
}
