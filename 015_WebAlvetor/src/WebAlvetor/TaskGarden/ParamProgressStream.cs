/*
 * Sink that accepts writes through each interface it implements and discards the data; it reports
 * that it cannot be read, and Flush does nothing.
 */
using System;

namespace WebAlvetor.TaskGarden {
	namespace Core {
		[Serializable]
		sealed class ParamProgressStream : IBufferWriter, IByteSink, IReadable {
			public ParamProgressStream() {
			}

			bool IReadable.CanRead {
				get { return false; }
			}

			void IByteSink.Flush() {
			}

			void IByteSink.Write(byte[] buffer, int offset, int count) {
			}

			void IBufferWriter.Write(byte[] buffer, int offset, int count, ref bool owned) {
			}

			void IBufferWriter.Write(IntPtr data, int len) {
			}
		}
	}
}
