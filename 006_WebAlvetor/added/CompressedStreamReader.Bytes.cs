internal sealed partial class CompressedStreamReader
{
	public byte[]? GetBytes() {
		return GetPresetData();
	}
}
