/*
 * Tag holding a JPEG byte buffer, plus start and end indexes that mark the table stream inside it.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfJpegTablesTag : SwfTag {
		// used for DefineBits and DefineBitsJPEG3
		public byte[] JpegData;
		public int TableStreamStartIndex;
		public int TableStreamEndIndex;
		public override SwfTagType TagType { get { return SwfTagType.JpegTables; } }
	}
}
