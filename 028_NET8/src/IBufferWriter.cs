/// <summary>
/// A validatable writer that accepts either a managed byte range or a native pointer with a length.
/// </summary>
internal interface IBufferWriter : IWriterBase, IValidatable
{
	void Write(byte[] buffer, int offset, int count, ref bool handled);

	void Write(nint data, int length);
}
