using System.IO;
using Xunit;

namespace ImageStore.Tests
{
    public class MirroringTests
    {
        [Fact]
        public void ExportCarriesImagesAndImportRewritesTheirIds()
        {
            using (EPiServerSite source = new EPiServerSite())
            using (EPiServerSite target = new EPiServerSite())
            {
                int file = source.Seed();
                string package = Path.Combine(source.Folder, "page.zip");
                string imageType = "/ImageStoreNET/QuasaRoHandler.aspx/id=" + file + "?v=1~" + file + "~Front";
                string exported = source.Run("export", package, "ImageStoreNET.Developer.WebControls.PropertyQuasaRoFile=" + file, "ImageStoreNET.ImageType=" + imageType, "ImageStoreNET.Developer.WebControls.PropertyQuasaRoAlbum=11");
                Assert.Matches(@"export Property0 " + file + @"~exp:/Global/Mirroring/\w+\.gif", exported);
                Assert.Contains("export Property2 exp:QuasaRo/Products", exported);

                target.Seed("Other");
                target.Seed("Other");
                string imported = target.Run("import", package);
                // The target's third object id goes to the imported file; the album path is found or made.
                Assert.Matches(@"import Property0 (\d+)", imported);
                string newId = System.Text.RegularExpressions.Regex.Match(imported, @"import Property0 (\d+)").Groups[1].Value;
                Assert.NotEqual(file.ToString(), newId);
                Assert.Contains("import Property1 /ImageStoreNET/QuasaRoHandler.aspx/id=" + newId + "?v=1~" + newId + "~Front", imported);
                Assert.DoesNotContain("exp:", imported);
                Assert.Equal(3, Directory.GetFiles(Path.Combine(target.Store, "Images")).Length);
            }
        }
    }
}
