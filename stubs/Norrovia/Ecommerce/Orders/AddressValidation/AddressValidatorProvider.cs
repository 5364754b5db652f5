// Stand-in for the Norrovia host API: base of the address validators the host runs on an order.

namespace Norrovia.Ecommerce.Orders.AddressValidation
{
    public abstract class AddressValidatorProvider
    {
        public int ValidatorId { get; set; }

        public abstract void Validate(Order order);
    }
}
