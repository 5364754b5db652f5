/*
 * Inflates a stored byte array. Inflate checks a big-endian two-byte header, decompresses the rest
 * with a deflate stream into a buffer of the requested size, and reports the bytes produced
 * through the ref length.
 */
using System.Buffers;
using System.IO;
using System.IO.Compression;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using Rectangle = System.Drawing.Rectangle;

#nullable enable

internal sealed partial class CompressedStreamReader {
	private byte[]? data;
	private byte[]? presetData;
	
	public CompressedStreamReader(byte[]? data) {
		this.data = data;
	}
	
	public byte[]? GetData() {
		return data;
	}
	
	public void SetData(byte[]? value) {
		data = value;
	}
	
	public byte[]? GetPresetData() {
		return presetData;
	}
	
	public void SetPresetData(byte[]? value) {
		presetData = value;
	}
	
	public byte[] Inflate(ref int length) {
		var header = BitStreamReader.GetUInt16BigEndian(data!, 0);
		// 30876 = 31 × 996 passes this test, while 30877 throws.
		if (header % 31 != 0) {
			throw new InvalidDataException(ManifestStrings.ResolveString(-42057874));
		}
		// When header & 3872 is 2048, both inner checks already hold. Otherwise bits under 3840
		// must equal 2048 and bit 32 must be clear, so 2080 passes the first inner test and throws
		// on the second.
		if ((header & 3872) != 2048) {
			if ((header & 3840) != 2048) {
				throw new InvalidDataException(ManifestStrings.ResolveString(-42057895));
			}
			if ((header & 32) != 0) {
				throw new InvalidDataException(ManifestStrings.ResolveString(-42057856));
			}
		}
		var buffer = new byte[length];
		
		// Skips the two header bytes. Reads until the buffer is full or the data ends.
		using (var stream = new CountingDeflateStream(new MemoryStream(data!, 2, data!.Length - 2), CompressionMode.Decompress)) {
			// length is overwritten with the count actually read, which is smaller than
			// buffer.Length when the data ends early. The array is not trimmed, so callers must
			// use length.
			length = stream.ReadAtLeast(buffer, length, false);
		}
		
		return buffer;
	}
}
