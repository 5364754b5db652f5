using System.Collections.Generic;
using ImageStoreNET.Classes.Util;

namespace ImageStoreNET.Classes.Handlers
{
    /// <summary>The image masks, one per group of scopes.</summary>
    public class ImageMaskSettingsCollection : List<ImageMaskSettings>
    {
        /// <summary>The first mask whose scopes include one of scope's, or null.</summary>
        public ImageMaskSettings GetSettingsForScope(ImageScopes scope)
        {
            return Find(s => (s.Scope & scope) != ImageScopes.None);
        }
    }
}
