// Stand-in for the Norrovia host API: a price with and without VAT.

namespace Norrovia.Ecommerce.Prices
{
    public class PriceInfo
    {
        public PriceInfo()
        {
        }

        public PriceInfo(double priceWithoutVat, double priceWithVat)
        {
            PriceWithoutVAT = priceWithoutVat;
            PriceWithVAT = priceWithVat;
        }

        public double PriceWithoutVAT { get; set; }

        public double PriceWithVAT { get; set; }
    }
}
