/*
 * Reports Position as the number of bytes read since construction or the last ResetPosition,
 * because DeflateStream itself does not support Position.
 */
namespace WebAlvetor.FlashEngine {
	using System.IO;
	using System.IO.Compression;

	internal sealed class PositionDeflateStream : DeflateStream {
		private long _pos;

		public PositionDeflateStream(Stream stream, CompressionMode mode)
			: base(stream, mode) {
		}

		public PositionDeflateStream(Stream stream, CompressionMode mode, bool leaveOpen)
			: base(stream, mode, leaveOpen) {
		}

		public override long Position {
			get { return _pos; }
		}

		public void ResetPosition(long v) {
			_pos = v;
		}

		public override int Read(byte[] array, int offset, int count) {
			int amt = base.Read(array, offset, count);
			// Only the bytes actually returned are added; e.g. asking for 4096 bytes and getting
			// 100 adds 100.
			_pos += amt;
			return amt;
		}
	}
}
