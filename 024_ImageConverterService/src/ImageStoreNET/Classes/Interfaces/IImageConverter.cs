// ImageStoreNET type that only the converter service uses (the shared core is ImageStoreNET.Core): the image conversion backend that ImageConverter implements.
using ImageStoreNET.CMS.Data;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Util;
using Beldavia.Xml.Serialization;

namespace ImageStoreNET.Classes.Interfaces
{
    /// <summary>
    /// The image conversion backend the image store calls: format information, IPTC/EXIF, effects,
    /// manipulations and conversions of image files.
    /// </summary>
    public interface IImageConverter
    {
        VersionData GetImageGlueVersion();

        VersionData GetQuickTimeVersion();

        DataObjectFormatInformation LoadDataObjectFormatInformation(string fullFilename);

        XMLSerializableDictionary GetImageIPTCandExifData(string fullFilename);

        bool UpdateImageIPTCData(string fullFilename, XMLSerializableDictionary keyValueList);

        string GetImageGlueFormat(string fullFilename);

        string ApplyImageEffect(string effect, string settings, string fullFilename, string tempFilename);

        string ImageManipulation(string effect, string parameters, string fullFilename, string tempFilename, ImageScopes scope);

        string ConvertImage(ConversionFormat format, string inputFilename, string tempFilename, ImageScopes scope);

        string ApplyImageMask(string fullFilename, string tempFilename, ImageScopes scope);

        string ReduceImageColors(string fullFilename, string tempFilename, string palette, int numberOfColors);

        ImageTypes GetImageType(string fullFilename);

        ImageTypes GetImageType(string type, string extension);

        bool IsTransparencySupported(string imageType, string fullFilename);

        bool IsTransparencySupported(ImageTypes imageType, string fullFilename);

        bool IsIptcSupported(ImageTypes imageType);

        bool IsIptcFieldSupported(string fieldName);
    }
}
