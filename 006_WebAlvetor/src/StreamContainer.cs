/*
 * Pairs a stream with a file name; Dispose disposes the stream when one is set.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class StreamContainer : IDisposable
{
	public System.IO.Stream Stream;
	public string FileName;

	public StreamContainer()
	{
	}

	public void Dispose()
	{
		if (this.Stream != null)
			this.Stream.Dispose();
	}

}
