using ImageStoreNET.Classes.Util;

namespace ImageStoreNET.Classes.Handlers
{
    /// <summary>The mask the converter applies to images of the scopes in Scope.</summary>
    public class ImageMaskSettings
    {
        public ImageScopes Scope { get; set; }

        public ImageMaskOperations ImageMaskOperation { get; set; }

        public ImageMaskModes ImageMaskMode { get; set; }

        public string ImagePath { get; set; }
    }
}
