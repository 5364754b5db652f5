// Stand-in for the Vertex O-Series 7.0 tax web services: runs it alone (trusted id, then STATE=RATE pairs),
// printing its base URL, until Enter is pressed.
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
            var rates = args.Skip(1).Select(arg => arg.Split('=')).ToDictionary(pair => pair[0], pair => decimal.Parse(pair[1], CultureInfo.InvariantCulture));
            await using (var server = new VertexStandInServer(args[0], rates, new TaxArea[0]))
            {
                await server.StartAsync();
                Console.WriteLine(server.BaseUrl);
                Console.ReadLine();
            }
        }
    }
}
