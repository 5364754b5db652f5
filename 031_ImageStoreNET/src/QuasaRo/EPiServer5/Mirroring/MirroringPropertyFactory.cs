using EPiServer.Core;

namespace QuasaRo.EPiServer5.Mirroring
{
    /// <summary>
    /// Picks the mirroring handler for an exported or imported property by its type name; null
    /// for types that have none.
    /// </summary>
    internal static class MirroringPropertyFactory
    {
        public static IMirroringProperty GetProperty(RawProperty rawProperty)
        {
            if (rawProperty == null || rawProperty.TypeName == null || rawProperty.Value == null)
                return null;
            switch (rawProperty.TypeName)
            {
                case "ImageStoreNET.Developer.WebControls.PropertyQuasaRoFile":
                    return new MirroringPropertyQuasaRoFile();
                case "ImageStoreNET.Developer.WebControls.PropertyQuasaRoFileList":
                    return new MirroringPropertyQuasaRoFileList();
                case "ImageStoreNET.Developer.WebControls.PropertyQuasaRoURL":
                    return new MirroringPropertyURL();
                case "ImageStoreNET.Developer.WebControls.PropertyQuasaRoAlbum":
                    return new MirroringPropertyAlbum();
                case "ImageStoreNET.ImageType":
                    return new MirroringPropertyImageType();
            }
            return null;
        }
    }
}
