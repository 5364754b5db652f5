// Stand-in for the Vertex O-Series 7.0 tax web services: runs it alone (trusted id, then STATE=RATE pairs and
// known addresses as TAXAREAID=street;city;state;postal code[;country]), printing its base URL, until Enter is pressed.
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace VertexTaxService
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var pairs = args.Skip(1).Select(arg => arg.Split(new[] { '=' }, 2)).ToList();
            var rates = pairs.Where(pair => !pair[1].Contains(';')).ToDictionary(pair => pair[0], pair => decimal.Parse(pair[1], CultureInfo.InvariantCulture));
            var addresses = pairs.Where(pair => pair[1].Contains(';')).Select(pair => (Id: pair[0], Fields: pair[1].Split(';'))).Select(address => new TaxArea
            {
                TaxAreaId = address.Id, StreetAddress1 = address.Fields[0], City = address.Fields[1], State = address.Fields[2], PostalCode = address.Fields[3],
                Country = address.Fields.Length > 4 ? address.Fields[4] : "USA"
            }).ToList();
            await using (var server = new VertexStandInServer(args[0], rates, addresses))
            {
                await server.StartAsync();
                Console.WriteLine(server.BaseUrl);
                Console.ReadLine();
            }
        }
    }
}
