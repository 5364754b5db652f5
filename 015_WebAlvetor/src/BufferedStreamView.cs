using System.IO;

/// <summary>
/// A view over part of a byte buffer, which may be preceded by bytes held by the reader.
/// </summary>
internal sealed class BufferedStreamView : cyo
{
    /// <summary>
    /// Offset is a 0-based count
    /// </summary>
    public int offset;

    /// <summary>
    /// Length 0-Based count
    /// </summary>
    public int bufferLength;

    public cpa reader;

    [System.Runtime.CompilerServices.SpecialName]
    public override AtomKind GetKind()
    {
        return AtomKind.Bytes;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetPosition()
    {
        return this.offset;
    }

    /// <summary>
    /// Create a stream from the offset and length properties.
    /// </summary>
    /// <returns>Stream</returns>
    public Stream OpenStream()
    {
        if (this.reader == null)
        {
            return null;
        }

        // A length of zero means the reader's bytes are not loaded yet, and -1 records a failed
        // load so it is not tried again.
        if (this.reader.aeaq <= 0)
        {
            if (this.reader.aeaq < 0)
            {
                return null;
            }

            if (this.reader.aeao.Length != 0 &&
                !cyo.agmm(this.reader.aeao, 0, ref this.reader.aeap, ref this.reader.aeaq))
            {
                this.reader.aeaq = -1;
                return null;
            }
        }

        // The buffer range is loaded lazily in the same way, with -1 marking a failure.
        if (this.bufferLength <= 0)
        {
            if (this.bufferLength < 0)
            {
                return null;
            }

            if (!cyo.agmm(agml, 0, ref this.offset, ref this.bufferLength))
            {
                this.bufferLength = -1;
                return null;
            }
        }

        // if the reader holds bytes, combine them with the buffer
        if (this.reader.aeaq > 0)
        {
            return new cyo.cyp(this.reader.aeao, this.reader.aeap, this.reader.aeaq, agml, this.offset, this.bufferLength);
        }

        // The length handed to the stream is bufferLength minus offset, so bufferLength works as
        // an end position here; the stream is read-only and its buffer can be read.
        return new System.IO.MemoryStream(agml, this.offset, this.bufferLength - this.offset, false, true);
    }
}
