// Stand-in for the Norrovia host API: save settings of the image editor.

namespace Norrovia.Imaging
{
    public class ImageEditorSettings
    {
        /// <summary>Unknown saves by the file's extension.</summary>
        public ImageType ImageType { get; set; }

        /// <summary>When set, edits are previews and no raw copy is kept beside the file.</summary>
        public bool ImagePreview { get; set; }

        /// <summary>0 means the encoder's default.</summary>
        public int ImageQuality { get; set; }

        /// <summary>GIF palette size; 0 keeps the colours.</summary>
        public int ImageColors { get; set; }

        /// <summary>PNG bit depth; 0 keeps the default.</summary>
        public int ImageBitDepth { get; set; }
    }
}
