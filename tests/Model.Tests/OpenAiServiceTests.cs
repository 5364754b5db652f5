using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using OpenAiStandIn;
using Renraro.Ai.OpenAi.Models;
using Renraro.Ai.OpenAi.Services;
using Renraro.Model;
using Renraro.Model.ImporterStandardItems;
using Xunit;

namespace Model.Tests
{
    public class OpenAiServiceTests : IDisposable
    {
        private readonly OpenAiStandInServer server = new OpenAiStandInServer();

        public void Dispose() => server.Dispose();

        private OpenAiService service() => new OpenAiService(new OpenAiSettings(server.BaseUrl, "gpt-4o", "test-key"));

        [Fact]
        public async Task ValueGeneration_UploadsImagesAndFiles_AndReturnsTheResponseText()
        {
            var prompt = new AiIntegrationPromptValue { PromptValue = "Describe the red chair" };
            prompt.Images.Add(new AiIntegrationFile { FileName = "chair.png", FileData = new byte[] { 1, 2, 3 } });
            prompt.Files.Add(new AiIntegrationFile { FileName = "spec.pdf", FileData = Encoding.UTF8.GetBytes("spec") });

            string text = await service().GetValueGenerationAsync(prompt);

            Assert.Equal("Describe the red chair Based on image chair.png (3 bytes), file spec.pdf (4 bytes).", text);
            Assert.Equal(new[] { "vision", "assistants" }, server.Files.OrderBy(f => f.Id).Select(f => f.Purpose));
            Assert.All(prompt.Images.Concat(prompt.Files), f => Assert.StartsWith("file-", f.OpenAiFileId));
            Assert.Equal(0, server.StoredResponseCount); // the response is deleted after reading
        }

        [Fact]
        public async Task Mapping_FillsOnlyUnmappedHeaders_EachFieldOnce()
        {
            var mappings = new ImportMappings(new[]
            {
                new ImportMapping("Item no", "ItemNo"),
                new ImportMapping("Product name da", null),
                new ImportMapping("Product Name", null),
                new ImportMapping("Colour", null),
                new ImportMapping("Something else", null),
            });
            var fields = new List<FeatureModel>
            {
                new FeatureModel { FieldName = "ItemNo", FieldCaption = "Item number" },
                new FeatureModel { FieldName = "ProductName", FieldCaption = "Product name", IncludeLanguageCode = true },
                new FeatureModel { FieldName = "Color", FieldCaption = "Colour" },
            };

            var result = await service().GetMapping(mappings, fields, new List<string> { "en", "da" });

            var byHeader = result.ToDictionary(m => m.ExcelHeader);
            Assert.Equal("ItemNo", byHeader["Item no"].FeatureNameOrId);
            Assert.Equal(("ProductName", "da", true), (byHeader["Product name da"].FeatureNameOrId, byHeader["Product name da"].Language, byHeader["Product name da"].DoImport));
            Assert.Equal("", byHeader["Product Name"].FeatureNameOrId); // ProductName is taken
            Assert.Equal("Color", byHeader["Colour"].FeatureNameOrId);
            Assert.Equal("", byHeader["Something else"].FeatureNameOrId);
        }

        [Fact]
        public void Service_WithoutApiKey_IsRefused()
        {
            Assert.Throws<ArgumentException>(() => new OpenAiService(new OpenAiSettings(server.BaseUrl, "gpt-4o", " ")));
            // Fabric passes no settings, so it is refused the same way.
            Assert.Throws<ArgumentException>(() => OpenAiService.Fabric());
        }
    }
}
