/*
 * Describes one image returned by the data service: ids, temporary and original file names,
 * category names, metadata and conversion formats. The three-argument constructor sets only
 * ImageID and the two file names, leaving the inherited Id at zero.
 */
using System.Collections.Generic;

namespace QuasaRoOfficeData
{
    [System.Serializable]
    public class ExternImageData : ExternDataBase
    {
        private ExternConversioFormatData[] _conversioFormats;

        /// <summary>
        /// A public field rather than a property, and left null by both constructors.
        /// </summary>
        public List<string> Categories;

        public ExternImageData()
        {
            
        }

        public ExternImageData(int imageID, string tempFilename, string originalFilename)
        {
            ImageID = imageID;
            TempFilename = tempFilename;
            OriginalFilename = originalFilename;
        }

        public int ImageID { get; set; }

        public string TempFilename { get; set; }

        public string OriginalFilename { get; set; }

        public ExternConversioFormatData[] ConversionFormats
        {
            get { return _conversioFormats; }
            set { _conversioFormats = value; }
        }

        /// <summary>
        /// Gets or sets the image metadata.
        /// </summary>
        /// <value>
        /// The image metadata.
        /// </value>
        public List<ExternMetaData> Metadata { get; set; }
    }
}
