// Stand-in for the Norrovia host API: a field whose validated value differs from the one given.

namespace Norrovia.Ecommerce.Orders.AddressValidation
{
    public class AddressField
    {
        public AddressFieldType FieldType { get; set; }

        public string OriginalValue { get; set; }

        public string ValidatedValue { get; set; }
    }
}
