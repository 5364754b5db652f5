/*
 * Checks an order's billing and shipping addresses, each only when its flag is on, against a tax
 * area lookup web service and records the outcome on the order. Validate builds a postal address
 * from the order fields. GetValidAddress then either reuses a corrected address held in the
 * session for this validator and address type, or calls the service. The service's reply becomes
 * either the first corrected address or an error message. ValidateAddress passes each field pair
 * to the result object. A result is kept on the order only when it is an error or holds address
 * fields.
 */
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Ecommerce.Orders.AddressValidation;
using Norrovia.Ecommerce.Orders;
using Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi;
using System;
using System.Collections.Generic;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider
{
    [AddInName("Vertex address validation provider")]
    public class VertexAddressValidatorProvider : AddressValidatorProvider
    {
        [AddInParameter("TrustedId")]
        [AddInParameterEditor(typeof(TextParameterEditor), "size=80")]
        public string TrustedId { get; set; }
        [AddInParameter("Company Code")]
        [AddInParameterEditor(typeof(TextParameterEditor), "size=80")]
        public string CompanyCode { get; set; }
        /// <summary>
        /// Together with ValidateShippingAddress, this decides which addresses Validate builds.
        /// With both off, nothing is checked and no result is added.
        /// </summary>
        [AddInParameter("Validate Billing Address")]
        [AddInParameterEditor(typeof(YesNoParameterEditor), "")]
        public bool ValidateBillingAddress { get; set; }
        [AddInParameter("Validate Shipping Address")]
        [AddInParameterEditor(typeof (YesNoParameterEditor), "")]
        public bool ValidateShippingAddress { get; set; }
        
        /// <summary>
        /// Pairs an address built from order fields with its address type. The type selects both
        /// the result's kind and the session cache key.
        /// </summary>
        private class ValidationAddress
        {
            public PostalAddressType Address;
            public AddressType Type;
            public ValidationAddress(AddressType type, PostalAddressType address)
            {
                Address = address;
                Type = type;
            }
        }

        public override void Validate(Order order)
        {
            List<ValidationAddress> validations = new List<ValidationAddress>();
            if (ValidateBillingAddress)
            {
                validations.Add(new ValidationAddress(AddressType.BillingAddress, GetAddress(order.CustomerAddress, order.CustomerAddress2, order.CustomerCity, order.CustomerRegion, order.CustomerZip, order.CustomerCountryCode)));
            }
            if (ValidateShippingAddress)
            {
                validations.Add(new ValidationAddress(AddressType.ShippingAddress, GetAddress(order.DeliveryAddress, order.DeliveryAddress2, order.DeliveryCity, order.DeliveryRegion, order.DeliveryZip, order.DeliveryCountryCode)));
            }

            foreach (var validation in validations)
            {
                AddressValidatorResult addressValidatorResult = new AddressValidatorResult(this.ValidatorId, validation.Type);
                try
                {
                    // The service is skipped only when both the postal code and the first street
                    // line are empty. For example, a blank street with a postal code still goes to
                    // lookup.
                    if (string.IsNullOrEmpty(validation.Address.PostalCode) && string.IsNullOrEmpty(validation.Address.StreetAddress1))
                    {
                        addressValidatorResult.IsError = true;
                        addressValidatorResult.ErrorMessage = "Insufficient address information";
                    }
                    else
                    {
                        // A null return means the lookup has already marked the result as an
                        // error, so field comparison is skipped.
                        var validAddress = GetValidAddress(validation, addressValidatorResult);
                        if (validAddress != null)
                        {
                            ValidateAddress(validation, validAddress, addressValidatorResult);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any exception from the service call, the response cast, indexing into the
                    // reply or session access is caught here and becomes the result's error
                    // message.
                    addressValidatorResult.IsError = true;
                    addressValidatorResult.ErrorMessage = "Vertex threw an exception while validating address: " + exc.Message;
                }
                // Results that are neither errors nor carry address fields are dropped, so the
                // order collects only addresses that need attention.
                if (addressValidatorResult.IsError || addressValidatorResult.AddressFields.Count > 0)
                {
                    order.AddressValidatorResults.Add(addressValidatorResult);
                }
            }
        }

        private PostalAddressType GetValidAddress(ValidationAddress validation, AddressValidatorResult addressValidatorResult)
        {
            // The cache holds the service's corrected address. A hit therefore needs the order
            // address to already equal that corrected form in all six fields, and an address the
            // service corrected differently is looked up again.
            var asd = CheckIsAddressCached(validation);
            if (asd == null)
            {
                asd = ExecuteLookupRequest(validation, addressValidatorResult);
                // The lookup result is stored even when it is null. That empties the slot, so a
                // failed address is retried on the next validation.
                CacheRateRequest(validation, asd);
            }
            return asd;
        }

        private PostalAddressType ExecuteLookupRequest(ValidationAddress validation, AddressValidatorResult addressValidatorResult)
        {
            var lookupRequest = new VertexEnvelope()
            {
                Item = new TaxAreaRequestType()
                {
                    TaxAreaLookup = new TaxAreaLookupType()
                    {
                        asOfDate = DateTime.Now.Date,
                        Item = validation.Address
                    }
                },
                Login = new LoginType
                {
                    TrustedId = TrustedId
                }
            };

            var lookupClient = new LookupTaxAreasWS70Client();
            // The envelope is passed by reference and read back as the reply, so its Item must be
            // a TaxAreaResponseType. Any other type fails the cast and is reported through
            // Validate's catch.
            lookupClient.LookupTaxAreas70(ref lookupRequest);

            return HandleLookupResponceRequest((TaxAreaResponseType)lookupRequest.Item, addressValidatorResult);
        }

        private PostalAddressType HandleLookupResponceRequest(TaxAreaResponseType responce, AddressValidatorResult addressValidatorResult)
        {
            // Only the first tax area result is read. Any cleansing message, of any type, counts
            // as failure even if a postal address came back.
            if (responce.TaxAreaResult[0].AddressCleansingResultMessage != null || responce.TaxAreaResult[0].PostalAddress == null)
            {
                string error = string.Empty;
                if (responce.TaxAreaResult[0].AddressCleansingResultMessage != null)
                {
                    error = "Validation failed with following errors -";
                    foreach (TaxAreaResultTypeAddressCleansingResultMessage resultMessage in responce.TaxAreaResult[0].AddressCleansingResultMessage)
                    {
                        // Only FAULT messages add text. If every message has another type, the
                        // error is just the prefix, with nothing after the dash.
                        if (resultMessage.type.Equals("FAULT", StringComparison.OrdinalIgnoreCase))
                        {
                            error = error + " " + resultMessage.code + ":" + resultMessage.Value + ";";
                        }
                    }
                }
                else
                {
                    error = "Validation failed. No valid address in responce.";
                }
                addressValidatorResult.IsError = true;
                addressValidatorResult.ErrorMessage = error;
            }
            else
            {
                // When the service offers several postal addresses, the first one is used as the
                // valid address.
                return responce.TaxAreaResult[0].PostalAddress[0];
            }
            return null;
        }

        private PostalAddressType GetAddress(string streetAddress, string streetAddress2, string city, string region, string postalCode, string country)
        {
            return new PostalAddressType()
            {
                StreetAddress1 = streetAddress,
                StreetAddress2 = streetAddress2,
                City = city,
                MainDivision = region,
                PostalCode = postalCode,
                Country = country
            };
        }

        /// <summary>
        /// Country is not compared here, although it takes part in cache matching.
        /// </summary>
        private void ValidateAddress(ValidationAddress addressToValidate, PostalAddressType validAddress, AddressValidatorResult addressValidatorResult)
        {
            addressValidatorResult.CheckAddressField(AddressFieldType.Address1, addressToValidate.Address.StreetAddress1, validAddress.StreetAddress1);
            // The second street line is compared only when at least one side has non-blank text.
            // When both are blank or whitespace, the check is skipped.
            if (!string.IsNullOrWhiteSpace(addressToValidate.Address.StreetAddress2) || !string.IsNullOrWhiteSpace(validAddress.StreetAddress2))
            {
                addressValidatorResult.CheckAddressField(AddressFieldType.Address2, addressToValidate.Address.StreetAddress2, validAddress.StreetAddress2);
            }
            addressValidatorResult.CheckAddressField(AddressFieldType.City, addressToValidate.Address.City, validAddress.City);
            addressValidatorResult.CheckAddressField(AddressFieldType.State, addressToValidate.Address.MainDivision, validAddress.MainDivision);
            addressValidatorResult.CheckAddressField(AddressFieldType.Zipcode, addressToValidate.Address.PostalCode, validAddress.PostalCode);
        }

        private static string AddressValidatorCacheKey(int validatorId, AddressType addressType)
        {
            // For example, validator 7 checking the billing address gets
            // AddressServiceRequest_7_BillingAddress, so billing and shipping entries never
            // overwrite each other.
            return $"AddressServiceRequest_{validatorId}_{addressType}";
        }

        private PostalAddressType CheckIsAddressCached(ValidationAddress address)
        {
            if (Context.Current.Session[AddressValidatorCacheKey(this.ValidatorId, address.Type)] != null)
            {
                var cachedAddress = (PostalAddressType)Context.Current.Session[AddressValidatorCacheKey(this.ValidatorId, address.Type)];
                // Comparison is exact, case-sensitive string equality, so a difference in case or
                // spacing forces a new lookup.
                if (address.Address.StreetAddress1 == cachedAddress.StreetAddress1 && address.Address.StreetAddress2 == cachedAddress.StreetAddress2
                    && address.Address.City == cachedAddress.City && address.Address.MainDivision == cachedAddress.MainDivision
                    && address.Address.Country == cachedAddress.Country && address.Address.PostalCode == cachedAddress.PostalCode)
                {
                    return cachedAddress;
                }
            }
            return null;
        }

        private void CacheRateRequest(ValidationAddress address, PostalAddressType validateResult)
        {
            Context.Current.Session[AddressValidatorCacheKey(this.ValidatorId, address.Type)] = validateResult;
        }
    }
}
