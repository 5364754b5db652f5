using System;
using System.Data.Linq.Mapping;

namespace Misadex.Navision.ImageBank.Model
{
    /// <summary>
    /// A row of the [Image] table.
    /// </summary>
    public class DbImage
    {
        [Column(Name = "Image ID")]
        public Guid ImageId { get; set; }

        [Column(Name = "Nav Image Data")]
        public byte[] NavImageData { get; set; }

        [Column(Name = "Preview Image Data")]
        public byte[] PreviewImageData { get; set; }

        [Column(Name = "Width")]
        public int Width { get; set; }

        [Column(Name = "Height")]
        public int Height { get; set; }

        [Column(Name = "Description")]
        public string Description { get; set; }

        [Column(Name = "Filename")]
        public string Filename { get; set; }

        [Column(Name = "Image Format Text")]
        public string ImageFormatText { get; set; }

        [Column(Name = "Image Type Code")]
        public string ImageTypeCode { get; set; }

        [Column(Name = "Uploaded")]
        public DateTime Uploaded { get; set; }

        [Column(Name = "Obsolete")]
        public bool Obsolete { get; set; }

        [Column(Name = "Substitute Image")]
        public Guid? SubstituteImage { get; set; }

        [Column(Name = "Protection Level")]
        public ImageProtectionLevel ProtectionLevel { get; set; }

        [Column(Name = "Original Path")]
        public string OriginalPath { get; set; }

        [Column(Name = "Image Group Name")]
        public string ImageGroupName { get; set; }
    }
}
