// Restored for the build: the record's bytes, a field the class no longer declares. RecordParser.ReadBits stores
// the DefineBits tag's bytes after the id as `bits.Data` (as it does for the other JPEG records); OpenStream reads
// the same bytes as `this.jnn` (scanned for the image range into BufferOffset/BufferLength, then decoded or
// wrapped in a MemoryStream over that range).
internal sealed partial class ContentStreamSource
{
	public byte[] Data;

	private byte[] jnn { get { return Data; } }
}
