using System.IO;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Util;

namespace ImageStoreNET.Classes.Handlers
{
    /// <summary>
    /// The file an image URL resolves to; File is null when there is none.
    /// </summary>
    public class ImageHandlerResult
    {
        public UrlBuilder UrlBuilder { get; set; }

        public DataObject DataObject { get; set; }

        public FileInfo File { get; set; }
    }
}
