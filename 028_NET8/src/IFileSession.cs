using System;
using System.IO;

/// <summary>
/// A disposable session offering writer, reader and error-reader streams, a handle, a position and
/// a read count, plus rewind, commit and discard.
/// </summary>
internal interface IFileSession : IDisposable
{
	StreamWriter GetWriter();

	StreamReader GetReader();

	StreamReader GetErrorReader();

	int GetReadCount();

	bool IsOpen();

	nint GetHandle();

	int GetPosition();

	void Rewind();

	void Commit();

	void Discard();
}
