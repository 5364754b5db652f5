using Xunit;

namespace ImageStore.Tests
{
    public class EditorPlugInTests
    {
        [Fact]
        public void ImageCssPlugInAddsTheClassDropDownToTheEditor()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                string output = site.Run("editor", "MainBody", "-", "editor");
                Assert.Contains("tool ImageCssPlugin: <script type=\"text/javascript\" src=\"/ImageStoreNet/Scripts/ImageCss.js\"", output);
                Assert.Contains("menu insertCssDropdown('MainBody', MainBody_tool0);", output);
                Assert.Contains("menu AddFormattingOptionIV('Remove Formatting', 'REMOVEFORMAT', 'MainBody');", output);
                Assert.Contains("tool QuasaRoEditorPlugin", output);
                Assert.Contains("tool MeridiumEPiServerLinkEditorPlugin", output);
            }
        }

        [Fact]
        public void HidePropertiesRemoveToolbarButtonsButAdministratorsKeepQuasaRo()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                string editor = site.Run("editor", "MainBody", "MainBodyHideQuasaRo,MainBodyHideMeridiumLinkEditor", "editor");
                Assert.DoesNotContain("tool QuasaRoEditorPlugin", editor);
                Assert.DoesNotContain("tool MeridiumEPiServerLinkEditorPlugin", editor);
                Assert.Contains("tool ImageCssPlugin", editor);

                string admin = site.Run("editor", "MainBody", "MainBodyHideQuasaRo,MainBodyHideMeridiumLinkEditor", "admin");
                Assert.Contains("tool QuasaRoEditorPlugin", admin);
                Assert.DoesNotContain("tool MeridiumEPiServerLinkEditorPlugin", admin);
            }
        }
    }
}
