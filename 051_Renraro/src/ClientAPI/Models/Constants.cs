using System.Drawing;

namespace Renraro.ClientAPI.Models
{
    /// <summary>
    /// Shared, mutable static value; a change here affects every reader.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Maximum allowed thumbnail size
        /// </summary>
        public static Size ThumbnailSize = new Size(512, 512);
    }
}
