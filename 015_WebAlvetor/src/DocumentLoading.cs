using System.IO;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Drives loading of input from a source into a document.
/// </summary>
internal static class DocumentLoading
{
  /// <summary>
  /// Drives a Load operation given the input and output objects.
  /// </summary>
  /// <typeparam name="DocProviderT">The type of document provider.</typeparam>
  /// <typeparam name="DocSourceT">The type of source.</typeparam>
  /// <param name="dp">The document provider.</param>
  /// <param name="ii">The source.</param>
  /// <param name="options">The output options for the new document.</param>
  /// <param name="error">Error return.</param>
  public static void Load<DocProviderT, DocSourceT>(ref DocProviderT dp, ref DocSourceT ii, OutputOptions options, out string error) where DocProviderT : struct, ILoadContext where DocSourceT : struct, ISource
  {
    // Stays false unless the commit completes, so every early return or exception makes Finish
    // report the output as discarded.
    bool success = false;
    ImageFormatDecoder doc = null;
    try
    {
      // The session is acquired inside the try so that Finish still runs if any later step fails.
      CallbackDelegates processor = dp.AcquireSession();

      // Create the document and allow the source to write to it.

      ii.Prepare(processor);
      doc = new ImageFormatDecoder(dp.GetWriter(), options);

      // A non-null error returns at once; the finally block still releases the source, disposes
      // the document and finishes with discard set.
      ii.Execute(processor, doc, out error);
      if (error != null)
        return;

      // Clean up the source before committing the document.

      ii.Release();
      // The source is released before the commit, so it gives up its buffers before the document
      // is written to the target. The finally block calls Release again, which must therefore
      // tolerate a second call.
      dp.Commit(doc);
      success = true;
    }
    finally
    {
      // Runs on every path, including after the earlier Release, so Release has to be repeatable.
      ii.Release();

      if (doc != null)
        doc.Dispose();
      // Passes true when the load failed or returned early, telling the provider to discard the
      // output.
      dp.Finish(!success);
    }
  }

  #region Supporting Types / Interfaces

  /// <summary>
  /// A source that obtains its input from a stream, buffering the stream
  /// when it is not already a native stream.
  /// </summary>
  internal struct StreamSource : ISource
  {
    // Instance data.
    public int Flags;
    /// <summary>
    /// Passed through to the processor unchanged for stream input.
    /// </summary>
    public string Password;
    public int Options;
    public Stream Stream;

    // Stream conversion data.
    NativeStream cacheStr1;
    /// <summary>
    /// Holds the native stream created for buffering, so Release can dispose it even if it was
    /// never assigned to cacheStr1.
    /// </summary>
    NativeStream cacheStr2;
    /// <summary>
    /// Pointer into the buffered native stream. Execute passes it by reference, and Release writes
    /// it back with SetPointer.
    /// </summary>
    nint ptr;
    byte[] data;
    /// <summary>
    /// Number of bytes actually read into data, which can be less than data.Length if the stream
    /// ends early.
    /// </summary>
    int dataLength;

    // ISource methods.

    public void Prepare(CallbackDelegates processor)
    {
      // Stays -1 for non-seekable streams, which tells the buffering path below to fetch the limit
      // itself.
      long length = -1;
      if (Stream.CanSeek)
      {
        // The remaining byte count is checked against the processor's limit before anything is
        // copied. The limit is stored in length so it is fetched only once.
        if (Stream.Length - Stream.Position > (length = processor.amei()))
          throw IGException.Create("Too many frames");
      }

      // Obtain an easily seekable stream if necessary.

      cacheStr1 = Stream as NativeStream;
      // A NativeStream is used directly; any other stream is copied, either into a small byte
      // array or into a native stream.
      if (cacheStr1 != null)
        ptr = cacheStr1.Pointer();
      else
      {
        // -1 means the remaining size is unknown because the stream cannot seek.
        long len = Stream.CanSeek ? (Stream.Length - Stream.Position) : -1;
        // Only seekable streams with at most 32768 remaining bytes take the byte-array path; a
        // length of zero gives an empty array.
        if (len >= 0 && len <= 32768)
        {
          // Convert to a byte array for efficiency.

          data = new byte[len];
          // Stream.Read may return fewer bytes than requested, so the loop keeps reading until the
          // array is full or a read returns zero.
          dataLength = Stream.Read(data, 0, data.Length);
          int actualRead = dataLength;
          while (dataLength < data.Length)
          {
            // A read of zero or less means end of stream; stopping here keeps dataLength at the
            // real byte count.
            if (actualRead <= 0)
              break;
            actualRead = Stream.Read(data, dataLength, data.Length - dataLength);
            dataLength += actualRead;
          }
        }
        else
        {
          // Convert to a native stream.

          cacheStr2 = new NativeStream(System.Math.Max(0, len));
          // Non-seekable streams skipped the earlier check, so the limit is fetched here before
          // the bounded copy.
          if (length < 0)
            length = processor.amei();
          // Copies at most length bytes. len is -1 when the size is unknown, and the initial
          // capacity is clamped to 0 for that case.
          FileUtilities.CopyStreamBounded(Stream, cacheStr2, len, length);
          // Rewinds so the processor reads from the start of the copied data.
          cacheStr2.Position = 0;
          ptr = cacheStr2.Pointer();
          cacheStr1 = cacheStr2;
        }
      }
    }

    /// <summary>
    /// Byte-array input goes through amhk with its actual length. Otherwise the native stream is
    /// used, with flag bit 2 added when that stream is a copy rather than the caller's stream.
    /// </summary>
    public void Execute(CallbackDelegates processor, ImageFormatDecoder doc, out string error)
    {
      if (data != null)
        processor.amhk(data, dataLength, Password, Flags, Options, doc.CreateReader(), out error);
      else
        processor.amhl(ref ptr, cacheStr1.Position, cacheStr1.Length, Password, (object)cacheStr1 != (object)Stream ? Flags | 2 : Flags, Options, doc.CreateReader(), out error);

    }

    public void Release()
    {
      // Clearing the fields makes a second Release call do nothing.
      data = null;
      if (cacheStr1 != null)
      {
        // Writes the pointer back before disposal. A caller-supplied NativeStream is not disposed,
        // because only copies are owned here.
        cacheStr1.SetPointer(ptr);
        if ((object)cacheStr1 != (object)Stream)
          cacheStr1.Dispose();
        cacheStr1 = null;
        cacheStr2 = null;
      }
      else if (cacheStr2 != null)
      {
        // Covers the case where cacheStr2 was created but never assigned to cacheStr1.
        cacheStr2.Dispose();
        cacheStr2 = null;
      }

    }
  }

  /// <summary>
  /// A source that obtains its input from a file.
  /// </summary>
  internal struct PathSource : ISource
  {
    // Instance data.
    public int Kind;
    public string Title;
    public int Flags;
    public string Location;

    // ISource methods.
    public void Prepare(CallbackDelegates processor) {}
    /// <summary>
    /// File input needs no preparation or cleanup; the path is handed to the processor as is.
    /// </summary>
    public void Execute(CallbackDelegates processor, ImageFormatDecoder doc, out string error) { processor.amhj(Location, Title, Kind, Flags, doc.CreateReader(), out error); }
    public void Release() {}
  }

  /// <summary>
  /// A source that obtains its input from a byte array.
  /// </summary>
  internal struct ByteArraySource : ISource
  {
    // Instance data.
    public int Kind;
    public string Title;
    public int Flags;
    public byte[] Data;

    // ISource methods.
    public void Prepare(CallbackDelegates processor) {}
    /// <summary>
    /// Passes -1 as the length, unlike StreamSource, which passes the number of bytes read.
    /// </summary>
    public void Execute(CallbackDelegates processor, ImageFormatDecoder doc, out string error) { processor.amhk(Data, -1, Title, Kind, Flags, doc.CreateReader(), out error); }
    public void Release() {}
  }

  /// <summary>
  /// Represents a document source.
  /// </summary>
  internal interface ISource
  {
    /// <summary>
    /// Initialize the source for a subsequent call to <see cref="Execute"/>.
    /// </summary>
    /// <param name="processor">The processor to send data to.</param>
    void Prepare(CallbackDelegates processor);

    /// <summary>
    /// Send the source's data to the processor for the given document.
    /// </summary>
    /// <param name="processor">The processor to send data to.</param>
    /// <param name="doc">The new document.</param>
    /// <param name="error">Error text.</param>
    void Execute(CallbackDelegates processor, ImageFormatDecoder doc, out string error);

    /// <summary>
    /// Un-initialize the source.
    /// </summary>
    void Release();
  }

  /// <summary>
  /// A utility interface for reducing duplicate code.
  /// </summary>
  internal interface ILoadContext
  {
    /// <summary>
    /// Obtain the processor that receives the source's data.
    /// </summary>
    /// <returns>The processor.</returns>
    CallbackDelegates AcquireSession();

    /// <summary>
    /// Obtain the document that the new document writes to.
    /// </summary>
    /// <returns>The document.</returns>
    Document3 GetWriter();

    /// <summary>
    /// Write the results of the Load to the target.
    /// </summary>
    /// <param name="fine">The document to write.</param>
    void Commit(ImageFormatDecoder fine);

    /// <summary>
    /// Finish the operation.
    /// </summary>
    /// <param name="c">If true, the output is being discarded.</param>
    void Finish(bool c);
  }
  #endregion // Supporting Types / Interfaces
}
