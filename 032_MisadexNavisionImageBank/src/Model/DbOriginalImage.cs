using System;
using System.Data.Linq.Mapping;

namespace Misadex.Navision.ImageBank.Model
{
    /// <summary>
    /// A row of [imgbnk].[OriginalImage]: the original file an image was made from.
    /// </summary>
    public class DbOriginalImage
    {
        [Column(Name = "ImageId")]
        public Guid ImageId { get; set; }

        [Column(Name = "ImageTypeFormat")]
        public string ImageTypeFormat { get; set; }

        [Column(Name = "ImageData")]
        public byte[] ImageData { get; set; }

        [Column(Name = "Inserted")]
        public DateTime Inserted { get; set; }
    }
}
