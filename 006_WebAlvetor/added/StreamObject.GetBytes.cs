// Restored for the build: StreamObject.GetBytes(), the plain copy GetBytes(bool) returns when the data is not to be
// released (8 callers). The stream's data is the native property NativeHandle6.SetBytes writes (LookupKey063);
// NativeHandle6.GetBytesValue reads that property (ImageGlueHelpers2 reads a stream's raw data with it). The older
// copy (030, ABCpdf8 StreamObject.GetData) reads the data property the same way and keeps the object alive after.
internal partial class StreamObject
{
	/// <summary>
	///  Returns a copy of all stream data in the stream.
	/// </summary>
	public byte[] GetBytes()
	{
		byte[] data = this.GetHandle().GetBytesValue();
		System.GC.KeepAlive(this);
		return data;
	}
}
