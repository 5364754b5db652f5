// Stand-in for the Vertex O-Series 7.0 tax web services: one address of the stand-in's address list.
namespace VertexTaxService
{
    public class TaxArea
    {
        public string TaxAreaId { get; set; }

        public string StreetAddress1 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; } = "USA";
    }
}
