using System.Text.RegularExpressions;
using Xunit;

namespace ImageStore.Tests
{
    public class CacheClientTests
    {
        [Fact]
        public void StoreChangeInvalidatesTheRemoteSitesCache()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                string output = site.Run("cache");
                string category = Regex.Match(output, @"category (\d+)").Groups[1].Value;
                Assert.Contains("remote removed 3/" + category + " at /ImageStoreNET/WS/CacheService.asmx", output);
                Assert.Contains("sender verified True", output);
            }
        }

        [Fact]
        public void ARemoteSiteNamedByHostNameIsAcceptedAsSender()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                string output = site.Run("cache", "localhost");
                string category = Regex.Match(output, @"category (\d+)").Groups[1].Value;
                Assert.Contains("remote removed 3/" + category + " at /ImageStoreNET/WS/CacheService.asmx", output);
                Assert.Contains("sender verified True", output);
            }
        }
    }
}
