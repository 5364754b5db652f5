// Stand-in for the Norrovia host API: the outcome of validating one address of an order.
using System.Collections.Generic;

namespace Norrovia.Ecommerce.Orders.AddressValidation
{
    public class AddressValidatorResult
    {
        public AddressValidatorResult(int validatorId, AddressType addressType)
        {
            ValidatorId = validatorId;
            AddressType = addressType;
        }

        public int ValidatorId { get; }

        public AddressType AddressType { get; }

        public bool IsError { get; set; }

        public string ErrorMessage { get; set; }

        public List<AddressField> AddressFields { get; } = new List<AddressField>();

        public void CheckAddressField(AddressFieldType fieldType, string originalValue, string validatedValue)
        {
            if (!string.Equals(originalValue ?? string.Empty, validatedValue ?? string.Empty))
            {
                AddressFields.Add(new AddressField { FieldType = fieldType, OriginalValue = originalValue, ValidatedValue = validatedValue });
            }
        }
    }
}
