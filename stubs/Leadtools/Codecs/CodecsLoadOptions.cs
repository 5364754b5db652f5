// Stand-in for the Leadtools toolkit (not served): load options of RasterCodecs.
namespace Leadtools.Codecs
{
    public class CodecsLoadOptions
    {
        public bool Tags { get; set; }

        public bool Comments { get; set; }

        /// <summary>A colour image loaded without an alpha channel gets a fully opaque one (32 bits per pixel).</summary>
        public bool InitAlpha { get; set; }
    }
}
