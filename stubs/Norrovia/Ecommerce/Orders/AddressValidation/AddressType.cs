// Stand-in for the Norrovia host API: which address of an order is validated.

namespace Norrovia.Ecommerce.Orders.AddressValidation
{
    public enum AddressType
    {
        BillingAddress,
        ShippingAddress
    }
}
