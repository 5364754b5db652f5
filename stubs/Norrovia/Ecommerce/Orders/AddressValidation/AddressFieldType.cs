// Stand-in for the Norrovia host API: a field of an address.

namespace Norrovia.Ecommerce.Orders.AddressValidation
{
    public enum AddressFieldType
    {
        Address1,
        Address2,
        City,
        State,
        Zipcode,
        Country
    }
}
