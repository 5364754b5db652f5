using System.IO;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Util;

namespace ImageStoreNET.Classes.Handlers
{
    /// <summary>
    /// Resolves image URLs to the stored files: a store file by id (its converted copy for a
    /// conversion format when one is stored, else the original), an edited file by name.
    /// </summary>
    public static class ImageHandler
    {
        public static ImageHandlerResult ParseUrlAndGetImage(string url)
        {
            ImageHandlerResult result = new ImageHandlerResult();
            UrlBuilder builder = UrlBuilder.ParseUrl(url);
            result.UrlBuilder = builder;
            if (builder == null)
                return result;

            DataFactory factory = DataFactory.Instance;
            ConversionFormat format = factory.AllConversionFormats.GetConversionFormatByConversionFormatId(builder.ConversionFormatId);
            bool converted = builder.ConversionFormatId > 0 && !factory.IsOriginalConversionFormat(format);

            if (builder.StorageType != ImageStorageTypes.Database && builder.StorageType != ImageStorageTypes.Original)
            {
                if (string.IsNullOrEmpty(builder.Filename))
                    return result;
                string folder = converted ? Path.Combine(factory.EditedConversionFormatImageFolder, builder.ConversionFormatId.ToString()) : factory.EditedImageFolder.FullName;
                result.File = new FileInfo(Path.Combine(folder, builder.Filename));
                return result;
            }

            DataObject dataObject;
            factory.GetDataObject(builder.Id, out dataObject);
            result.DataObject = dataObject;
            if (dataObject == null)
                return result;
            result.File = dataObject.File;
            if (converted)
            {
                FileInfo copy = new FileInfo(Path.Combine(Path.Combine(Path.Combine(factory.ImageFolder.FullName, "ConversionFormats"), builder.ConversionFormatId.ToString()), dataObject.Filename));
                if (copy.Exists)
                    result.File = copy;
            }
            return result;
        }
    }
}
