// Stand-in for the Norrovia host API: the kind of an order line.

namespace Norrovia.Ecommerce.Orders
{
    public enum OrderLineType
    {
        Product,
        Discount,
        Fixed,
        PointProduct,
        Tax
    }
}
