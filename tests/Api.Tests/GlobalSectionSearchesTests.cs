using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Api.Tests
{
    public class GlobalSectionSearchesTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;

        public GlobalSectionSearchesTests(ApiFixture api) => _api = api;

        [Fact]
        public async Task Searches_are_created_read_updated_and_deleted()
        {
            string token = _api.Token();
            var created = await _api.SendAsync(HttpMethod.Post, "globalSectionSearches", new { Name = "Red chairs", SectionId = 3, Query = "<Query/>" }, token);
            Assert.Equal(200, created.Status);
            int id = (int)created.Body["Id"];
            Assert.Equal("Test User", (string)created.Body["ModifiedBy"]);

            var updated = await _api.SendAsync(new HttpMethod("PATCH"), "globalSectionSearches", new { Id = id, Name = "Blue chairs", SectionId = 3, Query = "<Query/>" }, token);
            Assert.Equal(200, updated.Status);
            Assert.Equal("Blue chairs", (string)(await _api.SendAsync(HttpMethod.Get, $"globalSectionSearches/{id}", token: token)).Body["Name"]);
            Assert.Single((await _api.SendAsync(HttpMethod.Get, "globalSectionSearches", token: token)).Body);

            Assert.Equal(200, (await _api.SendAsync(HttpMethod.Delete, $"globalSectionSearches/{id}", token: token)).Status);
            Assert.Empty((await _api.SendAsync(HttpMethod.Get, "globalSectionSearches", token: token)).Body);
        }
    }
}
