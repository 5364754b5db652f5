/*
 * Describes one button record: its flag byte, the visual character it shows, its depth and its
 * placement matrix.
 */
namespace WebAlvetor.FlashEngine
{
	internal class SwfButtonRecord
	{
		public SwfButtonRecordFlags RecordFlags;
		public SwfVisualTag Character;
		public ushort Depth;
		public SwfMatrix Matrix;
	}
}
