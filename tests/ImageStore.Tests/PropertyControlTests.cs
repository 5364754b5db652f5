using Xunit;

namespace ImageStore.Tests
{
    public class PropertyControlTests
    {
        private const string Handler = "/ImageStoreNET/QuasaRoHandler.aspx/id=";

        [Fact]
        public void PropertiesRenderTheirFilesOnPages()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                int file = site.Seed();
                site.Run("media", "gif", "<embed src=\"$URL$\" width=\"$WIDTH$\" loop=\"$LOOP$\" />");

                Assert.Contains("<img src=\"" + Handler + file + "\" alt=\"photo.gif\" />", site.Run("render", "ImageStoreNET.Developer.WebControls.PropertyQuasaRoFile", file.ToString()));
                // Unknown ids are left out of a file list.
                string list = site.Run("render", "ImageStoreNET.Developer.WebControls.PropertyQuasaRoFileList", file + ",999," + file);
                Assert.Equal(2, list.Split("<li>").Length - 1);
                Assert.Contains("<a href=\"http://example.org/a?b=1&amp;c=2\">MainImage</a>", site.Run("render", "ImageStoreNET.Developer.WebControls.PropertyQuasaRoURL", "http://example.org/a?b=1&c=2"));
                Assert.Contains("<span class=\"QuasaRoAlbum\">Products</span>", site.Run("render", "ImageStoreNET.Developer.WebControls.PropertyQuasaRoAlbum", "11"));
                Assert.Contains("<embed src=\"" + Handler + file + "\" width=\"320\" loop=\"&lt;b&gt;\" />", site.Run("render", "ImageStoreNET.Developer.WebControls.PropertyQuasaRoComplexMedia", file + ",320,240,<b>"));
                Assert.Contains("<img src=\"" + Handler + file + "/cft=4\" alt=\"Front\" />", site.Run("render", "ImageStoreNET.ImageType", Handler + file + "~" + file + "~Front"));
            }
        }

        [Fact]
        public void EditModesOfferTheStoresChoices()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                int file = site.Seed();
                string album = site.Run("render", "ImageStoreNET.Developer.WebControls.PropertyQuasaRoAlbum", "11", "edit");
                Assert.Contains("<option selected=\"selected\" value=\"11\">QuasaRo/Products</option>", album);
                string imageList = site.Run("render", "ImageStoreNET.PropertyImageList", "0", "edit");
                Assert.Contains("id=\"MainImageControl_tb_nrOfCols\"", imageList);
                string image = site.Run("render", "ImageStoreNET.ImageType", Handler + file + "~" + file + "~Front", "edit");
                Assert.Contains("new QuasaRoNet_ImageType(", image);
                Assert.Contains("value=\"Front\"", image);
            }
        }

        [Fact]
        public void AnImageTypeWithAnOutsideUrlOpensInEditMode()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                string image = site.Run("render", "ImageStoreNET.ImageType", "http://example.org/x.jpg~0~Alt", "edit");
                Assert.Contains("new QuasaRoNet_ImageType(", image);
                Assert.Contains("src=\"/ImageStoreNET/Images/noimage.gif\"", image);
            }
        }
    }
}
