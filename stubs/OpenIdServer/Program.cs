// Stand-in for an OpenID Connect identity server: runs it alone (client id, then user:password:email pairs),
// printing its authority URL and certificate thumbprint, until Enter is pressed.
using System;
using System.Linq;
using System.Threading.Tasks;

namespace OpenIdServer
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var users = args.Skip(1).Select(arg => arg.Split(':')).Select(parts => new OpenIdUser { UserName = parts[0], Password = parts[1], Email = parts.ElementAtOrDefault(2), Groups = (parts.ElementAtOrDefault(3) ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries) });
            await using (var server = new OpenIdStandInServer(args[0], users))
            {
                await server.StartAsync();
                Console.WriteLine(server.Authority + " " + server.Certificate.Thumbprint);
                Console.ReadLine();
            }
        }
    }
}
