/*
 * Calculates sales tax for orders and catalog products by sending quotation and invoice requests
 * to an external tax web service, then turning its answers into tax order lines or product taxes.
 * AddTaxOrderLinesToOrder and AddTaxesToProducts build a quotation through PrepareTaxRequest, and
 * CommitTaxes builds an invoice through PrepareInvoiceRequest. Both request builders share
 * GetCustomer, GetLocation and CalculateTaxOrder, and every request goes out through
 * ExecuteTaxRequest. CalculateTaxOrder spreads order-level discounts across the taxable lines so
 * each line item carries its own share. Cancelable notifications let other code stop a calculation
 * or a commit, or supply the customer code, and saving the settings creates the customer system
 * fields and the transaction number series that invoices draw from.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections;
using Norrovia.Ecommerce.Common;
using Norrovia.Ecommerce.Orders;
using Norrovia.Ecommerce.Prices;
using Norrovia.Ecommerce.Products;
using Norrovia.Ecommerce.Products.Taxes;
using Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi;
using Norrovia.Extensibility;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Extensibility.Notifications;
using Norrovia.Security.UserManagement;
using Norrovia.Security.UserManagement.Common.SystemFields;
using QuotationResponseType = Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.QuotationResponseType;
using LocationType = Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.LocationType;
using Product = Norrovia.Ecommerce.Products.Product;
using ProductType = Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.Product;
using TaxesType = Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.TaxesType;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider
{
    /// <summary>
    /// Registered as an add-in: the AddInParameter properties below are the settings an
    /// administrator edits, and GetOptions supplies the entries for the two drop-down editors.
    /// </summary>
    [AddInName("Vertex tax provider")]
    public class VertexTaxProvider : Products.Taxes.TaxProvider, IDropDownOptions
    {
        
        #region Notifications
        /// <summary>
        /// Static so that the static VerifyFields checks for and creates system fields one caller
        /// at a time. Without the lock, two concurrent saves could both see a field as missing and
        /// both save it.
        /// </summary>
        private static object syncLock = new object();
        /// <summary>
        /// Raised at the start of AddTaxOrderLinesToOrder. A subscriber that sets Cancel stops the
        /// method before any request is built, so the order gets no tax lines.
        /// </summary>
        public class BeforeTaxCalculationArgs : CancelableNotificationArgs
        {
            public Order Order { get; set; }
        }
        /// <summary>
        /// This string is the key passed to NotificationManager.Notify, so subscribers must listen
        /// on exactly this value.
        /// </summary>
        public const string BeforeTaxCalculation = "Ecom7CartBeforeTaxCalculation";

        /// <summary>
        /// Raised by CommitTaxes before the order-complete check. Setting Cancel skips the invoice
        /// request and the debugging-info save.
        /// </summary>
        public class BeforeTaxCommitArgs : CancelableNotificationArgs
        {
            public Order Order { get; set; }
        }
        public const string BeforeTaxCommit = "Ecom7CartBeforeTaxCommit";

        /// <summary>
        /// A subscriber may fill CustomerCode. Any non-empty value wins over the
        /// GetCustomerCodeFrom setting and the access-user fallback in GetCustomerCode.
        /// </summary>
        public class OnGetCustomerCodeArgs : NotificationArgs
        {
            public Order Order { get; set; }
            public string CustomerCode { get; set; }
        }
        public const string OnGetCustomerCode = "Ecom7CartAvalaraOnGetCustomerCode";
        #endregion

        /// <summary>
        /// Names of the AccessUser system fields that VerifyFields creates and that GetCustomer and
        /// IsTaxableOrder read back. Creation and lookup both use these constants, so the names
        /// stay consistent.
        /// </summary>
        private const string ExemptionNumberFieldName = "ExemptionNumber";
        private const string ExemptionCertificateFieldName = "ExemptionCertificate";
        private const string CustomerClassCodeFieldName = "CustomerClassCode";

        /// <summary>
        /// Sent as the login credential in the envelope of every request made by ExecuteTaxRequest.
        /// </summary>
        [AddInParameter("TrustedId")]
        [AddInParameterEditor(typeof(TextParameterEditor), "size=80")]
        public string TrustedId { get; set; }

        /// <summary>
        /// Becomes the seller's Company on every quotation and invoice line.
        /// </summary>
        [AddInParameter("Company Code")]
        [AddInParameterEditor(typeof(TextParameterEditor), "size=80")]
        public string CompanyCode { get; set; }

        /// <summary>
        /// This field and the origination fields below it are combined by GetLocation into the
        /// seller's PhysicalOrigin.
        /// </summary>
        [AddInParameter("Origination Street Address")]
        [AddInParameterEditor(typeof(TextParameterEditor), "")]
        public string StreetAddress { get; set; }

        [AddInParameter("Origination Street Address 2")]
        [AddInParameterEditor(typeof(TextParameterEditor), "")]
        public string StreetAddress2 { get; set; }

        [AddInParameter("Origination City")]
        [AddInParameterEditor(typeof(TextParameterEditor), "")]
        public string City { get; set; }

        /// <summary>
        /// The drop-down entries come from GetOptions under the "Origination State" case, which
        /// must match this parameter label. The stored code becomes the origin's MainDivision.
        /// </summary>
        [AddInParameter("Origination State")]
        [AddInParameterEditor(typeof(DropDownParameterEditor), "SortBy=Value")]
        public string Region { get; set; }

        [AddInParameter("Origination Zip Code")]
        [AddInParameterEditor(typeof(TextParameterEditor), "")]
        public string PostalCode { get; set; }
        
        /// <summary>
        /// A plain field rather than an AddInParameter, so it is not editable in the settings UI.
        /// The seller's origin country stays "US" unless other code assigns it.
        /// </summary>
        public string Country = "US";

        /// <summary>
        /// GetCustomerCode compares the stored value with the CustomerCodeSource member names as
        /// strings. Renaming an enum member therefore also requires changing the matching case
        /// label there.
        /// </summary>
        [AddInParameter("Get customer code from")]
        [AddInParameterEditor(typeof(DropDownParameterEditor), "none=false; SortBy=Value")]
        public string GetCustomerCodeFrom { get; set; }

        /// <summary>
        /// When false, CommitTaxes sends nothing and records only "Commit is disabled" in the
        /// order's debugging info.
        /// </summary>
        [AddInParameter("Enable Commit")]
        [AddInParameterEditor(typeof(YesNoParameterEditor), "")]
        public bool EnableCommit { get; set; }

        /// <summary>
        /// When true, AddTaxesToProducts returns before building any temporary order or request.
        /// </summary>
        [AddInParameter("Don't use in product catalog")]
        [AddInParameterEditor(typeof(YesNoParameterEditor), "")]
        public bool DontUseInProductCatalog { get; set; }

        /// <summary>
        /// Used as the customer class code when a customer's own CustomerClassCode field is blank.
        /// GetCustomer also falls back to "Default" if this setting is blank.
        /// </summary>
        [AddInParameter("Default customer class code")]
        [AddInParameterEditor(typeof(TextParameterEditor), "DefaultValue=Default")]
        public string DefaultCustomerClassCode { get; set; } = "Default";

        /// <summary>
        /// When true, IsTaxableOrder treats an order as not taxable if its customer has a non-empty
        /// ExemptionNumber field, so neither calculation nor commit takes place.
        /// </summary>
        [AddInParameter("Don’t calculate taxes if {Exemption number} is set")]
        [AddInParameterEditor(typeof(YesNoParameterEditor), "")]
        public bool DontUseIfExemptionNumberIsSet { get; set; }

        /// <summary>
        /// Keys of the "Get customer code from" drop-down. Their names are what GetCustomerCode
        /// switches on.
        /// </summary>
        private enum CustomerCodeSource
        {
            OrderCustomerAccessUserId,
            OrderCustomerNumber,
            AccessUserExternalId
        }
        /// <summary>
        /// Returns value-to-label pairs for the drop-down whose parameter label is passed in. An
        /// unknown label yields an empty table.
        /// </summary>
        public Hashtable GetOptions(string dropdownName)
        {
            Hashtable table = new Hashtable();
            switch (dropdownName)
            {
                // Two-letter state codes mapped to display names. The code is the value stored in
                // Region.
                case "Origination State":
                    table.Add("AL", "Alabama");
                    table.Add("AK", "Alaska");
                    table.Add("AZ", "Arizona");
                    table.Add("AR", "Arkansas");
                    table.Add("CA", "California");
                    table.Add("CO", "Colorado");
                    table.Add("CT", "Connecticut");
                    table.Add("DE", "Delaware");
                    table.Add("DC", "District of Columbia");
                    table.Add("FL", "Florida");
                    table.Add("GA", "Georgia");
                    table.Add("HI", "Hawaii");
                    table.Add("ID", "Idaho");
                    table.Add("IL", "Illinois");
                    table.Add("IN", "Indiana");
                    table.Add("IA", "Iowa");
                    table.Add("KS", "Kansas");
                    table.Add("KY", "Kentucky");
                    table.Add("LA", "Louisiana");
                    table.Add("ME", "Maine");
                    table.Add("MD", "Maryland");
                    table.Add("MA", "Massachusetts");
                    table.Add("MI", "Michigan");
                    table.Add("MN", "Minnesota");
                    table.Add("MS", "Mississippi");
                    table.Add("MO", "Missouri");
                    table.Add("MT", "Montana");
                    table.Add("NE", "Nebraska");
                    table.Add("NV", "Nevada");
                    table.Add("NH", "New Hampshire");
                    table.Add("NJ", "New Jersey");
                    table.Add("NM", "New Mexico");
                    table.Add("NY", "New York");
                    table.Add("NC", "North Carolina");
                    table.Add("ND", "North Dakota");
                    table.Add("OH", "Ohio");
                    table.Add("OK", "Oklahoma");
                    table.Add("OR", "Oregon");
                    table.Add("PA", "Pennsylvania");
                    table.Add("RI", "Rhode Island");
                    table.Add("SC", "South Carolina");
                    table.Add("SD", "South Dakota");
                    table.Add("TN", "Tennessee");
                    table.Add("TX", "Texas");
                    table.Add("UT", "Utah");
                    table.Add("VT", "Vermont");
                    table.Add("VA", "Virginia");
                    table.Add("WA", "Washington");
                    table.Add("WV", "West Virginia");
                    table.Add("WI", "Wisconsin");
                    table.Add("WY", "Wyoming");
                    break;
                case "Get customer code from":
                    // Keys are enum values here, while GetCustomerCode reads the stored setting
                    // back as a string name.
                    table.Add(CustomerCodeSource.OrderCustomerAccessUserId, "Access User ID");
                    table.Add(CustomerCodeSource.OrderCustomerNumber, "Customer Number");
                    table.Add(CustomerCodeSource.AccessUserExternalId, "External ID");
                    break;
            }

            return table;
        }

        /// <summary>
        /// Steps run in a fixed order: the notification, the taxable check, then the quotation
        /// request, and finally appending tax lines. Failures are recorded in
        /// order.TaxProviderErrors rather than thrown, so checkout continues without tax lines.
        /// </summary>
        public override void AddTaxOrderLinesToOrder(Order order)
        {
            var args = new BeforeTaxCalculationArgs { Order = order };
            NotificationManager.Notify(BeforeTaxCalculation, args);
            if (args.Cancel) return;

            // Skips the web call when no line is taxable or the customer is exempt under
            // DontUseIfExemptionNumberIsSet.
            if (!IsTaxableOrder(order))
                return;

            try
            {
                // ExecuteTaxRequest returns the envelope's Item as an object. A quotation request
                // is expected to come back as a QuotationResponseType; any other type makes the
                // cast throw, and the catch below records the error.
                var taxResult = (QuotationResponseType)ExecuteTaxRequest(PrepareTaxRequest(order), order);

                // Null means ExecuteTaxRequest already recorded its own error on the order.
                if (taxResult != null)
                {
                    GetOrderLinesFromTaxResult(order, taxResult);
                }
            }
            catch (Exception e)
            {
                order.TaxProviderErrors.Add(e.Message);
            }
        }

        /// <summary>
        /// Builds a temporary order from the cart or the current user, with one line per product,
        /// quotes it, and attaches each returned tax to the matching catalog product. Any exception
        /// is caught, so product listing continues without taxes.
        /// </summary>
        public override void AddTaxesToProducts(IEnumerable<Product> products)
        {
            try
            {
                if (DontUseInProductCatalog)
                {
                    return;
                }
                // PrepareOrder returns null when neither a cart with a postal code nor a logged-in
                // user is available. In that case no request is made.
                Order order = PrepareOrder(products);
                if (order != null && IsTaxableOrder(order))
                {
                    var taxResult = (QuotationResponseType)ExecuteTaxRequest(PrepareTaxRequest(order), order);

                    // Taxes are attached only when the quoted total is positive.
                    if (taxResult.TotalTax > 0)
                    {
                        foreach (var taxLine in taxResult.LineItem)
                        {
                            foreach (var taxDetail in taxLine.Taxes)
                            {
                                // PrepareOrderDetails numbers the lines "0", "1" and so on, and
                                // GetTaxLine sends those ids as lineItemId. Response line "1"
                                // therefore maps back to the second product's line.
                                OrderLine mappedLine = order.OrderLines.FirstOrDefault(line => line.Id == taxLine.lineItemId);
                                // The tax goes into the TaxCollection of the product fetched by
                                // product id and variant id. The cast to Collection<Tax> exposes
                                // Add on that collection.
                                if (mappedLine != null)
                                {
                                    ((Collection<Tax>)Services.Products.GetProductById(mappedLine.ProductId, mappedLine.ProductVariantId, false).TaxCollection).Add(GetTax(mappedLine.Product, taxDetail));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Sends a final invoice for a completed order and stores the returned transaction id. The
        /// outcome message is always written to the order's debugging info unless an exception
        /// occurs first.
        /// </summary>
        public override void CommitTaxes(Order order)
        {
            var args = new BeforeTaxCommitArgs { Order = order };
            NotificationManager.Notify(BeforeTaxCommit, args);
            if (args.Cancel) return;

            // Only completed orders are committed. Carts and unfinished orders return here after
            // the notification has already fired.
            if (!order.Complete)
                return;
            if (!IsTaxableOrder(order))
                return;

            try
            {
                string message = string.Empty;

                if (EnableCommit)
                {
                    // The invoice response carries the transactionId that this method stores on
                    // the order.
                    var taxResult = (InvoiceResponseType)ExecuteTaxRequest(PrepareInvoiceRequest(order), order);

                    if (taxResult != null)
                    {
                        message += "Commited; TransactionId #" + taxResult.transactionId;
                        // Storing the id on the order and saving it keeps the invoice reference
                        // with the order record.
                        order.TaxTransactionNumber = taxResult.transactionId;
                        Services.Orders.Save(order);
                    }
                    else
                    {
                        // A null result means ExecuteTaxRequest added the exception message to
                        // TaxProviderErrors. All collected errors are joined with ";" into the
                        // debug message.
                        message += string.Join(";", order.TaxProviderErrors);

                    }
                }
                else
                {
                    message = string.Format("Commit is disabled");
                }
                // Records the commit message, success or failure, against the order under the
                // provider's debug tag.
                OrderDebuggingInfo.Save(order, message, "VertexTax");
            }
            catch (Exception ex)
            {
                // Exceptions thrown outside the web call, for example while building the invoice
                // or saving the order, are logged here rather than added to the order's errors.
                SaveLog(ex.Message);
            }
        }

        /// <summary>
        /// Wraps the request in an envelope with the TrustedId login and calls the service with a
        /// new client each time. The service hands its response back through the same envelope. On
        /// failure the message is added to order.TaxProviderErrors and null is returned, so callers
        /// must check for null.
        /// </summary>
        private object ExecuteTaxRequest(TaxTransactionRequestType taxRequest, Order order)
        {
            try
            {
                var envelope = new VertexEnvelope();
                envelope.Item = taxRequest;
                envelope.Login = new LoginType { TrustedId = this.TrustedId };

                var client = new CalculateTaxWS70Client();
                // The envelope is passed by ref, so after the call its Item holds the response
                // object rather than the request.
                client.calculateTax70(ref envelope);

                return envelope.Item;
            }
            catch (Exception e)
            {
                order.TaxProviderErrors.Add(e.Message);
            }
            return null;
        }

        

        /// <summary>
        /// Builds the quotation. The seller and customer objects are attached to each line item,
        /// and taxable lines come from CalculateTaxOrder along with their share of the order
        /// discount. A shipping line is appended when shipping has a price.
        /// </summary>
        private QuotationRequestType PrepareTaxRequest(Order order)
        {
            var quote = new QuotationRequest();
            quote.Currency = new CurrencyType { isoCurrencyCodeAlpha = order.CurrencyCode };
            quote.documentDate = order.Date;
            // documentDate keeps the order's own date, while postingDate is the moment the request
            // is built.
            quote.postingDate = DateTime.Now;
            quote.transactionType = SaleTransactionType.SALE;
            quote.documentNumber = order.Id;

            var seller = new SellerType
            {
                Company = this.CompanyCode,
                PhysicalOrigin = GetLocation(this.StreetAddress, this.StreetAddress2, this.City, this.Region, this.PostalCode, this.Country)
            };

            var customer = GetCustomer(order);

            // Selects the taxable lines and computes the per-line order-discount shares that
            // GetTaxLine subtracts.
            var orderTax = CalculateTaxOrder(order.OrderLines);

            var lineItemCounter = 0;

            List<LineItemQSI> lineItems = new List<LineItemQSI>();

            // lineItemCounter gives each line a sequential index, starting at 0. The index becomes
            // lineItemNumber, and also lineItemId when the order line has no Id.
            foreach (OrderLine line in orderTax.TaxableLines)
            {
                var lineDiscount = Decimal.Zero;
                // Lines without an entry keep a discount of zero, because TryGetValue sets the out
                // value to default on a miss.
                orderTax.OrderDiscountsPerLine.TryGetValue(line.Id, out lineDiscount);
                lineItems.Add(GetTaxLine(line, lineItemCounter++, customer, seller, lineDiscount));
            }
            
            // The total order discount is also sent at document level, but only when it is
            // positive.
            if (orderTax.OrderDiscount > Decimal.Zero)
            {
                quote.Discount = new WebApi.Discount()
                {
                    Item = orderTax.OrderDiscount
                };
            }

            // The shipping line is always built but only sent when the shipping fee before VAT is
            // above zero. With free shipping (fee 0), no freight line appears and no shipping tax
            // comes back.
            var shipping = this.GetShippingTaxLine(order, customer, seller);
            if (Convert.ToDecimal(order.ShippingFee.PriceWithoutVAT) > 0)
            {
                lineItems.Add(shipping);
            }
            quote.LineItems = lineItems.ToArray();

            return quote;
        }

        /// <summary>
        /// Mirrors PrepareTaxRequest with invoice types, so the two must be changed together. It
        /// also draws a new transactionId from the counter series and sets the seller at document
        /// level.
        /// </summary>
        private InvoiceRequestType PrepareInvoiceRequest(Order order)
        {
            var quote = new InvoiceRequest();
            quote.Currency = new CurrencyType { isoCurrencyCodeAlpha = order.CurrencyCode };
            // GetOrCreateTransactionCounter ensures the number series exists before NewNumber
            // draws the next value from it.
            quote.transactionId = GetOrCreateTransactionCounter().NewNumber();
            quote.documentDate = order.Date;
            quote.postingDate = DateTime.Now;
            quote.transactionType = SaleTransactionType.SALE;
            quote.documentNumber = order.Id;

            var seller = new SellerType
            {
                Company = this.CompanyCode,
                PhysicalOrigin = GetLocation(this.StreetAddress, this.StreetAddress2, this.City, this.Region, this.PostalCode, this.Country)
            };
            quote.Seller = seller;
            var customer = GetCustomer(order);

            var orderTax = CalculateTaxOrder(order.OrderLines);

            var lineItemCounter = 0;

            List<LineItemISI> lineItems = new List<LineItemISI>();

            foreach (OrderLine line in orderTax.TaxableLines)
            {
                var lineDiscount = Decimal.Zero;
                orderTax.OrderDiscountsPerLine.TryGetValue(line.Id, out lineDiscount);
                lineItems.Add(GetInvoiceTaxLine(line, lineItemCounter++, customer, seller, lineDiscount));
            }
            if (orderTax.OrderDiscount > Decimal.Zero)
            {
                quote.Discount = new WebApi.Discount()
                {
                    Item = orderTax.OrderDiscount
                };
            }

            var shipping = this.GetShippingInvoiceTaxLine(order, customer, seller);
            if (Convert.ToDecimal(order.ShippingFee.PriceWithoutVAT) > 0)
            {
                lineItems.Add(shipping);
            }
            quote.LineItems = lineItems.ToArray();

            return quote;
        }

        /// <summary>
        /// Builds the customer from the configured class code and the customer code, then applies
        /// any overrides found in the customer's system fields.
        /// </summary>
        private CustomerType GetCustomer(Order order)
        {
            var customer = new CustomerType
            {
                CustomerCode = new CustomerCodeType
                {
                    Value = GetCustomerCode(order),
                    classCode = string.IsNullOrWhiteSpace(this.DefaultCustomerClassCode) ? "Default" : this.DefaultCustomerClassCode
                },
                Destination =
                    !string.IsNullOrEmpty(order.DeliveryZip)
                        ? GetLocation(order.DeliveryAddress, order.DeliveryAddress2, order.DeliveryCity,
                            order.DeliveryRegion, order.DeliveryZip, order.DeliveryCountryCode)
                        : GetLocation(order.CustomerAddress, order.CustomerAddress2, order.CustomerCity,
                            order.CustomerRegion, order.CustomerZip, order.CustomerCountryCode)
            };

            // Anonymous orders, with CustomerAccessUserId 0, skip the system-field lookup and keep
            // the default class code and no exemption data.
            if (order.CustomerAccessUserId != 0)
            {
                List<SystemFieldValue> systemFields = User.GetUserByID(order.CustomerAccessUserId).SystemFieldValues;
                foreach (var systemField in systemFields)
                {
                    // Only non-blank field values override anything. An empty ExemptionNumber
                    // leaves exemptionReasonCode unset.
                    if (systemField.Value != null && !string.IsNullOrWhiteSpace(systemField.Value.ToString()))
                    {
                        if (systemField.SystemField.Name == ExemptionNumberFieldName)
                        {
                            customer.exemptionReasonCode = systemField.Value.ToString();
                        }
                        else if(systemField.SystemField.Name == ExemptionCertificateFieldName)
                        {
                            customer.ExemptionCertificate = new WebApi.ExemptionCertificate()
                            {
                                Value = systemField.Value.ToString()
                            };
                        } 
                        else if (systemField.SystemField.Name == CustomerClassCodeFieldName)
                        {
                            // A customer's own class code replaces the default set above.
                            customer.CustomerCode.classCode = systemField.Value.ToString();
                        }
                    }
                }
            }

            return customer;
        }

        /// <summary>
        /// Maps an address onto the service's location type, with the region sent as MainDivision.
        /// </summary>
        private LocationType GetLocation(string streetAddress, string streetAddress2, string city, string region, string postalCode, string country)
        {
            return new LocationType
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
        /// Order of precedence: a code supplied by a notification subscriber, then the configured
        /// source, then the access user id as text. With no subscriber, an empty setting and user
        /// id 42, the result is "42".
        /// </summary>
        private string GetCustomerCode(Order order)
        {
            var args = new OnGetCustomerCodeArgs { Order = order };
            NotificationManager.Notify(OnGetCustomerCode, args);

            if (!string.IsNullOrEmpty(args.CustomerCode))
            {
                return args.CustomerCode;
            }

            if (!string.IsNullOrEmpty(this.GetCustomerCodeFrom))
            {
                switch (this.GetCustomerCodeFrom)
                {
                    case "OrderCustomerAccessUserId":
                        return order.CustomerAccessUserId.ToString();
                    case "OrderCustomerNumber":
                        return order.CustomerNumber;
                    case "AccessUserExternalId":
                        // Anonymous orders, and users that cannot be found, give an empty customer
                        // code rather than an error.
                        if (order.CustomerAccessUserId > 0)
                        {
                            var user = User.GetUserByID(order.CustomerAccessUserId);
                            return user != null ? user.ExternalID : string.Empty;
                        }
                        return string.Empty;
                    default:
                        // A stored value that matches none of the enum names throws. Callers
                        // building the request inside a try record this as a tax provider error.
                        throw new Exception("Unsupported option: " + this.GetCustomerCodeFrom);
                }
            }

            return order.CustomerAccessUserId.ToString();
        }

        /// <summary>
        /// Builds one quotation line. Point products are priced at their catalog price and other
        /// lines at their price without discounts. Example: price 100, order-discount share 10 and
        /// own line discount 5 give TotalPrice 90 and Discount 15.
        /// </summary>
        private LineItemQSI GetTaxLine(OrderLine orderLine, int index, CustomerType customer, SellerType seller, decimal discount)
        {
            var taxLine = new LineItemQSI();
            var price = orderLine.HasType(OrderLineType.PointProduct) ? orderLine.Product.GetPrice(orderLine.Order.Currency?.Code, orderLine.Order.VatCountry?.Code2) : GetProductPriceWithoutDiscounts(orderLine);

            taxLine.Quantity = new MeasureType { Value = Convert.ToDecimal(orderLine.Quantity) };
            taxLine.Price = Convert.ToDecimal(orderLine.UnitPrice.PriceWithoutVAT);
            taxLine.TotalPrice = Convert.ToDecimal(price.PriceWithoutVAT) - discount;
            taxLine.Discount = new WebApi.Discount { Item = Convert.ToDecimal(orderLine.TotalDiscount.PriceWithoutVAT) + discount };
            // Product names longer than 40 characters are cut to their first 40.
            taxLine.Product = new ProductType() { productClass = "Product", Value = orderLine.ProductName.Length <= 40 ? orderLine.ProductName : orderLine.ProductName.Substring(0, 40) };
            taxLine.Customer = customer;
            taxLine.Seller = seller;
            // Falls back to the sequential index when the order line has no Id, so every line item
            // still has an id that response taxes can point back to.
            taxLine.lineItemId = String.IsNullOrEmpty(orderLine.Id) ? index.ToString() : orderLine.Id;
            taxLine.lineItemNumber = index.ToString();
            return taxLine;
        }

        /// <summary>
        /// Same computation as GetTaxLine but producing an invoice line type. Keeping the two
        /// identical keeps the committed amounts equal to the quoted ones.
        /// </summary>
        private LineItemISI GetInvoiceTaxLine(OrderLine orderLine, int index, CustomerType customer, SellerType seller, decimal discount)
        {
            var taxLine = new LineItemISI();

            var price = orderLine.HasType(OrderLineType.PointProduct) ? orderLine.Product.GetPrice(orderLine.Order.Currency?.Code, orderLine.Order.VatCountry?.Code2) : GetProductPriceWithoutDiscounts(orderLine);

            taxLine.Quantity = new MeasureType { Value = Convert.ToDecimal(orderLine.Quantity) };
            taxLine.Price = Convert.ToDecimal(orderLine.UnitPrice.PriceWithoutVAT);
            taxLine.TotalPrice = Convert.ToDecimal(price.PriceWithoutVAT) - discount;
            taxLine.Discount = new WebApi.Discount { Item = Convert.ToDecimal(orderLine.TotalDiscount.PriceWithoutVAT) + discount };
            taxLine.Product = new ProductType() { productClass = "Product", Value = orderLine.ProductName.Length <= 40 ? orderLine.ProductName : orderLine.ProductName.Substring(0, 40) };
            taxLine.Customer = customer;
            taxLine.Seller = seller;
            taxLine.lineItemId = String.IsNullOrEmpty(orderLine.Id) ? index.ToString() : orderLine.Id;
            taxLine.lineItemNumber = index.ToString();

            return taxLine;
        }

        /// <summary>
        /// The shipping fee is sent as a single freight item, with quantity 1 and both price and
        /// total equal to the fee before VAT. lineItemId is ShippingCode, so the resulting tax
        /// lines get ShippingCode as their parent id.
        /// </summary>
        private LineItemQSI GetShippingTaxLine(Order order, CustomerType customer, SellerType seller)
        {
            var shippingTaxLine = new LineItemQSI();

            shippingTaxLine.Quantity = new MeasureType { Value = Convert.ToDecimal(1) };
            shippingTaxLine.Price = Convert.ToDecimal(order.ShippingFee.PriceWithoutVAT);
            shippingTaxLine.TotalPrice = Convert.ToDecimal(order.ShippingFee.PriceWithoutVAT);
            shippingTaxLine.Product = new ProductType() { productClass = "FREIGHT", Value = "SHIPPINGFEE" };
            shippingTaxLine.Customer = customer;
            shippingTaxLine.Seller = seller;
            shippingTaxLine.lineItemId = ShippingCode;

            return shippingTaxLine;
        }

        /// <summary>
        /// Invoice counterpart of GetShippingTaxLine, with the same values.
        /// </summary>
        private LineItemISI GetShippingInvoiceTaxLine(Order order, CustomerType customer, SellerType seller)
        {
            var shippingTaxLine = new LineItemISI();

            shippingTaxLine.Quantity = new MeasureType { Value = Convert.ToDecimal(1) };
            shippingTaxLine.Price = Convert.ToDecimal(order.ShippingFee.PriceWithoutVAT);
            shippingTaxLine.TotalPrice = Convert.ToDecimal(order.ShippingFee.PriceWithoutVAT);
            shippingTaxLine.Product = new ProductType() { productClass = "FREIGHT", Value = "SHIPPINGFEE" };
            shippingTaxLine.lineItemId = ShippingCode;
            shippingTaxLine.Customer = customer;
            shippingTaxLine.Seller = seller;

            return shippingTaxLine;
        }

        /// <summary>
        /// Turns every non-zero tax detail in the quotation response into a separate Tax order
        /// line. Each line has quantity 1, the tax amount as its unit price, and ParentLineId set
        /// to the response line item it belongs to. Lines are collected first and then appended to
        /// the order.
        /// </summary>
        private void GetOrderLinesFromTaxResult(Order order, QuotationResponseType taxResult)
        {
            List<OrderLine> taxLines = new List<OrderLine>();

            // A zero total tax adds nothing, so a fully exempt quote leaves the order unchanged.
            if (taxResult.TotalTax != 0)
            {
                foreach (var taxLine in taxResult.LineItem)
                {
                    foreach (var taxDetail in taxLine.Taxes)
                    {
                        if (taxDetail.CalculatedTax != 0)
                        {
                            var taxOrderLine = new OrderLine(order);

                            taxOrderLine.Date = DateTime.Now;
                            taxOrderLine.Modified = DateTime.Now;
                            // ProductNumber carries the tax rule id and ProductName the imposition
                            // name, which lets separate jurisdictions appear as separate lines.
                            taxOrderLine.ProductNumber = String.Format("Tax rule Id# {0}", taxDetail.TaxRuleId.Value);
                            taxOrderLine.ProductName = taxDetail.Imposition.Value;
                            taxOrderLine.ProductVariantText = this.Name;
                            taxOrderLine.Order = order;
                            taxOrderLine.OrderId = order.Id;
                            taxOrderLine.Quantity = 1;
                            Services.OrderLines.SetUnitPrice(taxOrderLine, Convert.ToDouble(taxDetail.CalculatedTax), false);
                            // When the order is not set to calculate, the unit price is set again
                            // with the flag true, reusing the value just assigned.
                            if (!order.Calculate)
                            {
                                Services.OrderLines.SetUnitPrice(taxOrderLine, taxOrderLine.UnitPrice, true);
                            }
                            taxOrderLine.OrderLineType = OrderLineType.Tax;
                            taxOrderLine.ParentLineId = taxLine.lineItemId;

                            taxLines.Add(taxOrderLine);
                        }
                    }
                }
            }

            foreach (var taxOrderLine in taxLines)
            {
                // The tax lines are appended only after the whole response has been read.
                order.OrderLines.Add(taxOrderLine, false);
            }
        }

        /// <summary>
        /// Finds the taxable lines and spreads the order-level discount across them in proportion
        /// to each line's price before VAT. The last line takes the remainder so the shares add up
        /// exactly to the total. Example: a discount of 30 over lines of 100 and 200 gives
        /// 30*100/300 = 10 to the first line and 30-10 = 20 to the last.
        /// </summary>
        private TaxOrder CalculateTaxOrder(IEnumerable<OrderLine> orderlines)
        {
            var orderTax = 0m;
            var taxableAmount = 0m;
            var miVariants = new List<OrderLine>();
            var orderDiscountsPerLine = new Dictionary<string, decimal>();

            foreach (OrderLine ol in orderlines)
            {
                if (IsTaxableType(ol) || ol.HasType(OrderLineType.PointProduct))
                {
                    if (ol.Product != null)
                    {
                        // A point product's catalog price counts toward the order discount, with a
                        // negative sign, while the line itself is still sent as taxable.
                        if (ol.HasType(OrderLineType.PointProduct))
                        {
                            orderTax += -Convert.ToDecimal(ol.Product.GetPrice(ol.Order.Currency?.Code, ol.Order.VatCountry?.Code2).PriceWithoutVAT);
                        }
                        miVariants.Add(ol);
                        taxableAmount += Convert.ToDecimal(ol.Price.PriceWithoutVAT);
                    }
                }
                else if (ol.HasType(OrderLineType.Discount) && String.IsNullOrEmpty(ol.GiftCardCode))
                {
                    orderTax += Convert.ToDecimal(ol.Price.PriceWithoutVAT);
                }
            }

            // Math.Abs makes the summed discount non-negative, so the shares below can be
            // subtracted from line totals.
            orderTax = Math.Abs(orderTax);

            var variantCount = miVariants.Count;
            var remainingOrderTax = orderTax;

            for (int index = 0; index < variantCount; index++)
            {
                OrderLine taxableLine = miVariants[index];
                decimal lineDiscount;
                // Giving the last line the remainder absorbs the rounding left by the proportional
                // division.
                if (index == variantCount - 1)
                {
                    lineDiscount = remainingOrderTax;
                    remainingOrderTax = Decimal.Zero;
                }
                else
                {
                    decimal lineWeight = orderTax * Convert.ToDecimal(taxableLine.Price.PriceWithoutVAT) / taxableAmount;
                    lineDiscount = lineWeight;
                    remainingOrderTax -= lineWeight;
                }
                // Order line ids must be unique, because Dictionary.Add throws on a repeated key.
                orderDiscountsPerLine.Add(taxableLine.Id, lineDiscount);
            }

            var result = new Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.TaxOrder(miVariants, orderTax,
                orderDiscountsPerLine);

            return result;
        }

        /// <summary>
        /// An order is taxable when at least one taxable-type or point-product line has a product.
        /// The exemption setting can then turn the result off for a customer with an
        /// ExemptionNumber value.
        /// </summary>
        private bool IsTaxableOrder(Order order)
        {
            var result = order.OrderLines.Any(ol => (IsTaxableType(ol) || ol.HasType(OrderLineType.PointProduct)) && ol.Product != null);
            if (result && this.DontUseIfExemptionNumberIsSet && order.CustomerAccessUserId != 0)
            {
                SystemFieldValue exemptionNumber = User.GetUserByID(order.CustomerAccessUserId).SystemFieldValues.FirstOrDefault(f => f.SystemField.Name == ExemptionNumberFieldName);
                if (exemptionNumber != null && exemptionNumber.Value != null && !String.IsNullOrEmpty(exemptionNumber.Value.ToString()))
                    result = false;
            }
            return result;
        }

        /// <summary>
        /// Wraps one tax detail as a product Tax. The amount is expressed in the application's
        /// default currency, and CalculateVat is set to true.
        /// </summary>
        private Tax GetTax(Product product, TaxesType taxDetail)
        {
            return new Tax
            {
                Name = taxDetail.Imposition.Value,
                Product = product,
                Amount = new PriceRaw(Convert.ToDouble(taxDetail.CalculatedTax), Norrovia.Ecommerce.Common.Application.DefaultCurrency),
                CalculateVat = true
            };
        }

        /// <summary>
        /// Builds an unsaved cart-like order to quote catalog products. It copies addresses from
        /// the current cart when that cart has a billing or delivery postal code, otherwise it uses
        /// the logged-in user's default address or profile. It returns null when neither is
        /// available.
        /// </summary>
        private Order PrepareOrder(IEnumerable<Product> products)
        {
            Order order = null;
            var cartOrder = Norrovia.Ecommerce.Common.Context.Cart;
            // && binds tighter than ||, so this reads as: a cart exists and has a customer postal
            // code, or a cart exists and has a delivery postal code.
            if (cartOrder != null && !String.IsNullOrEmpty(cartOrder.CustomerZip) || cartOrder != null && !string.IsNullOrEmpty(cartOrder.DeliveryZip))
            {
                order = new Order(cartOrder.Currency, cartOrder.VatCountry, cartOrder.Language);
                // The id becomes the quotation's documentNumber. "C" and "U" distinguish the
                // cart-based order from the user-based one.
                order.Id = "ProductTaxesC";
                order.Complete = false;
                order.IsCart = true;
                order.CurrencyCode = cartOrder.CurrencyCode;
                order.CustomerAccessUserId = cartOrder.CustomerAccessUserId;

                order.DeliveryAddress = cartOrder.DeliveryAddress;
                order.DeliveryAddress2 = cartOrder.DeliveryAddress2;
                order.DeliveryCity = cartOrder.DeliveryCity;
                order.DeliveryRegion = cartOrder.DeliveryRegion;
                order.DeliveryZip = cartOrder.DeliveryZip;
                order.DeliveryCountryCode = cartOrder.DeliveryCountryCode;
                order.CustomerAddress = cartOrder.CustomerAddress;
                order.CustomerAddress2 = cartOrder.CustomerAddress2;
                order.CustomerCity = cartOrder.CustomerCity;
                order.CustomerRegion = cartOrder.CustomerRegion;
                order.CustomerZip = cartOrder.CustomerZip;
                order.CustomerCountryCode = cartOrder.CustomerCountryCode;
            }
            else
            {
                // The current user is looked up at read permission level. Anonymous visitors
                // without a cart postal code get no order and no product taxes.
                var user = User.GetCurrentUser(PagePermissionLevels.Read);

                if (user != null)
                {
                    order = new Order(Norrovia.Ecommerce.Common.Context.Currency, Norrovia.Ecommerce.Common.Context.Country, Norrovia.Ecommerce.Common.Context.Language);
                    order.Id = "ProductTaxesU";
                    order.Complete = false;
                    order.IsCart = true;
                    order.CurrencyCode = Norrovia.Ecommerce.Common.Context.Currency.Code;
                    order.CustomerCountryCode = Norrovia.Ecommerce.Common.Context.Country.Code2;
                    order.CustomerAccessUserId = user.ID;
                    order.CustomerAccessUserUserName = user.UserName;

                    // The user's default address takes priority. The address fields stored on the
                    // user profile are used only when no default address exists.
                    UserAddress address = UserAddress.GetUserDefaultAddress(user.ID);
                    if (address != null)
                    {
                        order.CustomerAddress = address.Address;
                        order.CustomerAddress2 = address.Address2;
                        order.CustomerZip = address.Zip;
                        order.CustomerRegion = address.State;
                        order.CustomerCity = address.City;
                    }
                    else
                    {
                        order.CustomerAddress = user.Address;
                        order.CustomerAddress2 = user.Address2;
                        order.CustomerZip = user.Zip;
                        order.CustomerRegion = user.State;
                        order.CustomerCity = user.City;
                    }
                }
            }

            PrepareOrderDetails(order, products);
            return order;
        }

        /// <summary>
        /// Creates one order line of quantity 1 for each product on the temporary order. Ids are
        /// assigned in product order, "0", "1" and so on, which is what lets AddTaxesToProducts
        /// match response lines back to products.
        /// </summary>
        private void PrepareOrderDetails(Order order, IEnumerable<Product> products)
        {
            if (order != null)
            {
                var lineCounter = 0;
                foreach (Product product in products)
                {
                    OrderLine orderLine = Services.OrderLines.Create(order, product, 1);
                    orderLine.Id = (lineCounter++).ToString();
                }
            }
        }

        /// <summary>
        /// Runs after settings are saved, so that the system fields and the transaction number
        /// series exist before any commit needs them.
        /// </summary>
        public override void OnAfterSettingsSaved()
        {
            VerifyFields();
            GetOrCreateTransactionCounter();
        }

        /// <summary>
        /// Creates any of the three text system fields on AccessUser that are not already present.
        /// Fields that already exist are left untouched, so repeated calls have no further effect.
        /// </summary>
        public static void VerifyFields()
        {
            lock (syncLock)
            {
                var systemFieldName = "AccessUser";

                SystemFieldCollection systemFieldCollection = SystemField.GetSystemFields(systemFieldName);

                SystemField exemptionNumberField = new SystemField(ExemptionNumberFieldName, systemFieldName, Norrovia.Security.UserManagement.Common.CustomFields.Types.Text, ExemptionNumberFieldName);
                if (!systemFieldCollection.ContainsSystemField(exemptionNumberField))
                {
                    exemptionNumberField.Save();
                }

                SystemField certificateField = new SystemField(ExemptionCertificateFieldName, systemFieldName, Norrovia.Security.UserManagement.Common.CustomFields.Types.Text, ExemptionCertificateFieldName);
                if (!systemFieldCollection.ContainsSystemField(certificateField))
                {
                    certificateField.Save();
                }

                SystemField customerClassCodeField = new SystemField(CustomerClassCodeFieldName, systemFieldName, Norrovia.Security.UserManagement.Common.CustomFields.Types.Text, CustomerClassCodeFieldName);
                if (!systemFieldCollection.ContainsSystemField(customerClassCodeField))
                {
                    customerClassCodeField.Save();
                }
            }
        }

        /// <summary>
        /// Looks up the transaction number series by id and creates it with prefix "TR" and step 1
        /// if it is missing. It is called both when settings are saved and for every invoice
        /// request.
        /// </summary>
        public Number GetOrCreateTransactionCounter()
        {
            var number = Number.GetNumberById("VERTEXTRANSACT");
            if (number == null)
            {
                number = new Number();
                number.ID = "VERTEXTRANSACT";
                number.Type = "VERTEXTRANSACT";
                number.Description = "Vertex Transaction number";
                number.Prefix = "TR";
                number.PostFix = String.Empty;
                number.Add = 1;
                number.Editable = true;
                number.Save();
            }
            return number;
        }
    
    }
}
