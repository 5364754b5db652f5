using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// A named output format for images: type, size (0 = the source's), dpi, quality, aspect ratio
    /// to crop to (0 = none), ICC profile, sharpening and custom effects. Formats are equal when
    /// their ids are; Selected tells whether an album offers the format.
    /// </summary>
    [Serializable]
    public class ConversionFormat
    {
        public ConversionFormat() { }

        public ConversionFormat(int conversionFormatId, string name, ConversionFormatTypes conversionFormatType, int height, int width, int dpi, bool keepAspectRatio, bool unsharpMask, bool selected, string iccProfile, int compressionQuality, decimal aspectRatio)
        {
            ConversionFormatId = conversionFormatId;
            Name = name;
            ConversionFormatType = conversionFormatType;
            Height = height;
            Width = width;
            DPI = dpi;
            KeepAspectRatio = keepAspectRatio;
            UnsharpMask = unsharpMask;
            Selected = selected;
            ICCProfile = iccProfile;
            CompressionQuality = compressionQuality;
            AspectRatio = aspectRatio;
        }

        public int ConversionFormatId { get; set; }

        public string Name { get; set; }

        public ConversionFormatTypes ConversionFormatType { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }

        public int DPI { get; set; }

        public bool KeepAspectRatio { get; set; }

        public bool UnsharpMask { get; set; }

        public bool Selected { get; set; }

        public string ICCProfile { get; set; }

        public int CompressionQuality { get; set; }

        public decimal AspectRatio { get; set; }

        /// <summary>System formats (thumbnails, original) are not the users' own.</summary>
        public bool IsSystemFormat { get; set; }

        /// <summary>Custom effects the converter applies to the output; not kept in the store.</summary>
        [XmlIgnore]
        public List<ImageEffect> ImageEffects { get; set; }

        /// <summary>The name in the current user-interface language.</summary>
        [XmlIgnore]
        public string TranslatedName
        {
            get { return TranslateClass.Translate("/ImageStoreEPi/ConversionFormats/" + Name, Name); }
        }

        public ConversionFormat Copy()
        {
            return (ConversionFormat)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            ConversionFormat other = obj as ConversionFormat;
            return other != null && other.ConversionFormatId == ConversionFormatId;
        }

        public override int GetHashCode()
        {
            return ConversionFormatId;
        }
    }
}
