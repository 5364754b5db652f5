// Stand-in for the Leadtools toolkit (not served): options of RasterCodecs.
namespace Leadtools.Codecs
{
    public class CodecsOptions
    {
        public CodecsLoadOptions Load { get; } = new CodecsLoadOptions();

        public CodecsSaveOptions Save { get; } = new CodecsSaveOptions();
    }
}
