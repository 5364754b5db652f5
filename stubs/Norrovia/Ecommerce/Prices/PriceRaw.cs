// Stand-in for the Norrovia host API: an amount in a currency.
using Norrovia.Ecommerce.International;

namespace Norrovia.Ecommerce.Prices
{
    public class PriceRaw
    {
        public PriceRaw(double price, Currency currency)
        {
            Price = price;
            Currency = currency;
        }

        public double Price { get; }

        public Currency Currency { get; }
    }
}
