/*
 * Pairs a stream with a name. Dispose disposes the stream when one is set.
 */
using System.IO;

internal sealed class StreamHolder : System.IDisposable
{
    public System.IO.Stream Stream;
    public string Name;

    public StreamHolder()
    {

    }

    public void Dispose()
    {
        if (this.Stream != null)
            this.Stream.Dispose();
    }
}
