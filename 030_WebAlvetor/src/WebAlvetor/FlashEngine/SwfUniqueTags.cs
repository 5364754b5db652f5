/*
 * Holds a single shared slot for a JPEG tables tag.
 */
namespace WebAlvetor.FlashEngine
{
    sealed class SwfUniqueTags
    {
        public SwfJpegTablesTag JpegTablesTag;
    }
}
