// Stand-in for the Leadtools toolkit (not served): save options of RasterCodecs.
namespace Leadtools.Codecs
{
    public class CodecsSaveOptions
    {
        /// <summary>EXIF/IPTC/XMP tags are written only when set.</summary>
        public bool Tags { get; set; }

        /// <summary>The image comment is written only when set.</summary>
        public bool Comments { get; set; }

        public bool InitAlpha { get; set; }
    }
}
