// Stand-in for the Norrovia host API: approval state of a product.

namespace Norrovia.Ecommerce.Products
{
    public enum ApprovalState
    {
        None,
        Pending,
        Approved
    }
}
