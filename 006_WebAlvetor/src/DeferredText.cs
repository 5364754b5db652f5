/// <summary>
/// Keeps a piece of text either as an ordinary string or, once it is long enough, as UTF-8 bytes
/// passed through a StreamConverter, and turns it back into text on demand. TryEncodeToBytes swaps
/// a string of at least 32768 chars for bytes and keeps only a weak reference to the string.
/// GetText and TryDecodeText reuse that string while it is still alive; otherwise DecodeBytes
/// rebuilds the text, and OpenReader streams it through DecodingStream without building a string.
/// TextAccumulator builds instances from UTF-16 blocks and switches from a StringBuilder to encoded
/// bytes past a size threshold. A failed conversion sets a flag that makes TryEncodeToBytes,
/// TryDecodeText and DecodeBytes give up from then on.
/// </summary>
internal sealed class DeferredText
{
    /// <summary>
    /// Strong reference to the text. It is null while the content lives only in bytes, or when the
    /// instance was constructed with null.
    /// </summary>
    private string text;

    /// <summary>
    /// Number of UTF-16 chars in the full text. A weakly held string is compared against it to tell
    /// the full text from a shorter decoded preview.
    /// </summary>
    private long length;

    /// <summary>
    /// Weak reference to the last full or preview string. A string dropped by TryEncodeToBytes or
    /// decoded by GetText can be reused through it until the garbage collector reclaims it.
    /// </summary>
    private System.WeakReference cachedText;

    /// <summary>
    /// Converted UTF-8 data. Only the first byteCount bytes are valid, because the array may come
    /// from MemoryStream.GetBuffer with unused capacity at its end.
    /// </summary>
    private byte[] bytes;

    private int byteCount;

    /// <summary>
    /// Sticky flag, set when a conversion fails or throws. After that, TryEncodeToBytes,
    /// TryDecodeText and DecodeBytes return at once.
    /// </summary>
    private bool failed;

    /// <summary>
    /// A null value leaves length at 0, and ToString and OpenReader then return null.
    /// </summary>
    public DeferredText(string value)
    {
        text = value;
        if (value != null) {
            length = value.Length;
        }
    }

    /// <summary>
    /// Used by TextAccumulator.BuildText for content that is already encoded and converted.
    /// textLength is the char count of the original text, which the bytes alone do not record.
    /// </summary>
    private DeferredText(long textLength, byte[] data, int dataLength)
    {
        length = textLength;
        bytes = data;
        byteCount = dataLength;
    }

    public bool HasBytes()
    {
        return bytes != null;
    }

    public long GetLength()
    {
        return length;
    }

    /// <summary>
    /// Caps decoding at roughly 32768 chars, but returns the whole text when the string is held.
    /// Decoding stops only after the block that reaches the cap, so a preview can be somewhat
    /// longer.
    /// </summary>
    public string GetPreview()
    {
        return GetText(32768);
    }

    /// <summary>
    /// Decodes everything when needed. Returns null if decoding fails or if no content was ever
    /// given.
    /// </summary>
    public override string ToString()
    {
        return GetText(int.MaxValue);
    }

    /// <summary>
    /// Returns true only when the string was replaced by bytes. Strings under 32768 chars, content
    /// already in bytes, a null string and a failed instance are all left alone. Text is fed in
    /// 8192-char slices to a stateful UTF-8 encoder, so a surrogate pair split across slices is
    /// still encoded correctly. Each slice's bytes go through WriteEncoded into a MemoryStream.
    /// </summary>
    public bool TryEncodeToBytes()
    {
        if (bytes != null || text == null || text.Length < 32768 || failed) {
            return false;
        }
        System.IO.MemoryStream stream;

        byte[] buffer;

        int position, count;

        char[] chars;

        bool last;

        int chunk;

        System.Text.Encoder encoder;

        StreamConverter converter;
        converter = default(StreamConverter);
        stream = null;
        try {
            // If IsSatisfied reports true straight after creation, no usable converter was
            // obtained. The instance is then marked failed so later calls do not try again.
            converter = CreateEncoder();
            if (converter.IsSatisfied()) {
                failed = true;
                return false;
            }
            encoder = System.Text.Encoding.UTF8.GetEncoder();
            // The initial capacity assumes about one byte of output per five chars, with a floor
            // of 8192. For example, a 100000-char string starts at 20000 bytes.
            stream = new System.IO.MemoryStream(System.Math.Max(text.Length / 5, 8192));
            chars = new char[8192];
            buffer = null;
            position = 0;
            while (position < text.Length) {
                // last is set when the remaining chars fit in one slice. For a 40000-char string,
                // four slices of 8192 chars are taken and the fifth, of 7232 chars, is last; only
                // that call flushes the encoder.
                last = chars.Length >= text.Length - position;
                chunk = last ? text.Length - position : chars.Length;
                text.CopyTo(position, chars, 0, chunk);
                // The byte count is needed first to size the buffer. The extra 8192 bytes beyond
                // it are the room WriteEncoded gives the converter for its output, placed just
                // after the encoded bytes.
                count = encoder.GetByteCount(chars, 0, chunk, last);
                if (buffer == null) {
                    buffer = new byte[System.Math.Max(8192, count) + 8192];
                } else if (buffer.Length < count + 8192) {
                    buffer = new byte[count + 8192];
                }
                count = encoder.GetBytes(chars, 0, chunk, buffer, 0, last);
                // Because | binds tighter than &&, WriteEncoded runs when the slice produced bytes
                // or when it is the last slice. So the converter always gets its final call, even
                // if that slice encodes to nothing.
                if (count > 0 | last && !WriteEncoded(converter, stream, encoder, buffer, 0, count, last)) {
                    failed = true;
                    return false;
                }
                position += chunk;
            }
            // GetBuffer returns the stream's own array without copying, and that array may be
            // longer than the data. byteCount keeps the real length, and TrimBuffer drops large
            // slack.
            bytes = stream.GetBuffer();
            byteCount = (int)stream.Length;
            TrimBuffer();
        }
        catch {
            failed = true;
            throw;
        }
        finally {
            if (stream != null) {
                stream.Dispose();
            }
            if (!converter.IsSatisfied()) {
                converter.Commit();
            }
        }
        // The strong reference is dropped only after success. The weak reference lets GetText and
        // TryDecodeText reuse the string while it is still reachable, instead of decoding.
        if (cachedText == null) {
            cachedText = new System.WeakReference(text);
        } else {
            cachedText.Target = text;
        }
        text = null;
        return true;
    }

    private void TrimBuffer()
    {
        // Copies only when the array is at least 64 bytes and more than one eighth larger than the
        // data. With 800 bytes of data, a 1024-byte array (above 900) is trimmed to 800, while an
        // 880-byte array is kept.
        if (bytes.Length >= 64 && bytes.Length > byteCount + byteCount / 8) {
            byte[] trimmed = new byte[byteCount];
            System.Array.Copy(bytes, trimmed, byteCount);
            bytes = trimmed;
        }
    }

    /// <summary>
    /// The encoder and decoder factories pass the same first and last arguments and differ only in
    /// the second and third. The encoder side is used by TryEncodeToBytes and TextAccumulator, the
    /// decoder side by DecodeBytes and DecodingStream.
    /// </summary>
    private static StreamConverter CreateEncoder()
    {
        return StreamConverter.Create(2053925218, -983039, 2, null);
    }

    /// <summary>
    /// Paired with CreateEncoder: bytes stored through the encoder side are read back through this
    /// one.
    /// </summary>
    private static StreamConverter CreateDecoder()
    {
        return StreamConverter.Create(2053925218, -983040, 3, null);
    }

    /// <summary>
    /// Feeds buffer[offset..offset+count) to the converter, which writes its output into the same
    /// buffer right after that input. Since offset grows by exactly what count shrinks, the output
    /// position stays fixed for the whole loop. Output is appended to the stream.
    /// </summary>
    private static bool WriteEncoded(StreamConverter converter, System.IO.Stream output, System.Text.Encoder encoder, byte[] buffer, int offset, int count, bool final)
    {
        int consumed;
        // Non-final calls loop until all input is consumed. On the final call the loop continues,
        // even with no input left, until the converter returns a negative value, so it can emit
        // its trailing output.
        do {
            int produced;
            int outputOffset = offset + count;
            consumed = converter.Convert(final ? 1 : 0, buffer, offset, count, buffer, outputOffset, buffer.Length - outputOffset, out produced);
            // A negative result is valid only as ~count, meaning all remaining input was taken.
            // Any other negative value, or a count above what was given, makes the method return
            // false.
            if (consumed > count || consumed < 0 && consumed != ~count) {
                return false;
            }
            if (produced > 0) {
                output.Write(buffer, outputOffset, produced);
            }
            // ~consumed recovers the count from the complemented form. For example, with count 100
            // the converter returns 60, leaving 40; it then returns ~40, step is 40 and count
            // reaches 0.
            int step = consumed >= 0 ? consumed : ~consumed;
            offset += step;
            count -= step;
        } while (count > 0 || final && consumed >= 0);
        return true;
    }

    /// <summary>
    /// Returns true only when it actually decoded the bytes. If the weakly held full string is
    /// still alive, the bytes are dropped, the string is reused, and the result is false. A capped
    /// preview is not reused.
    /// </summary>
    public bool TryDecodeText()
    {
        // There is nothing to decode without bytes, and a failed instance reports false without
        // changing state.
        if (bytes == null || failed) {
            return false;
        }
        // The weak reference is consumed here whether or not its target survives. Either text now
        // holds the string strongly, or the decoding below produces a fresh one.
        if (text == null && cachedText != null) {
            text = cachedText.Target as string;
            if (text != null && text.Length < length) {
                text = null;
            }
            cachedText = null;
        }
        if (text != null) {
            bytes = null;
            byteCount = 0;
            return false;
        }
        // A null result leaves the bytes in place and text null, so the instance keeps its byte
        // form and reports false.
        text = DecodeBytes(int.MaxValue);
        if (text == null) {
            return false;
        }
        bytes = null;
        byteCount = 0;
        return true;
    }

    /// <summary>
    /// Prefers the held string. Otherwise it decodes lazily through DecodingStream, whose output
    /// StreamReader reads as UTF-8 by default, so the full string is never built. Returns null when
    /// there is neither a string nor bytes.
    /// </summary>
    public System.IO.TextReader OpenReader()
    {
        if (text != null) {
            return new System.IO.StringReader(text);
        }
        if (bytes != null) {
            return new System.IO.StreamReader(new DecodingStream(bytes, byteCount));
        }
        return null;
    }

    /// <summary>
    /// Tries, in order: the held string, a weakly held string whose length reaches length, and
    /// decoding about maxChars chars from the bytes. Any decoded result, full or preview, goes into
    /// the weak reference. The length check keeps a cached preview from later being returned as the
    /// full text.
    /// </summary>
    private string GetText(int maxChars)
    {
        if (text != null) {
            return text;
        }
        string cached = cachedText != null ? cachedText.Target as string : null;
        if (cached != null && cached.Length >= length) {
            return cached;
        }
        if (bytes != null) {
            cached = DecodeBytes(maxChars);
            if (cached != null) {
                if (cachedText == null) {
                    cachedText = new System.WeakReference(cached);
                } else {
                    cachedText.Target = cached;
                }
            }
        }
        return cached;
    }

    /// <summary>
    /// Reverses the converter stage in 8192-byte output blocks and decodes them with a stateful
    /// UTF-8 decoder into a StringBuilder. A maxChars of int.MaxValue decodes everything; any other
    /// value stops after the first block that brings the total to maxChars or more. Returns null if
    /// the instance already failed, no converter is available, or the converter's counts are
    /// inconsistent.
    /// </summary>
    private string DecodeBytes(int maxChars)
    {
        if (failed) {
            return null;
        }
        int consumed, remaining;

        char[] chars;

        byte[] buffer;

        int charCount;

        System.Text.StringBuilder builder;

        int position, produced;

        System.Text.Decoder decoder;

        int step;

        StreamConverter converter;
        converter = default(StreamConverter);
        try {
            converter = CreateDecoder();
            if (converter.IsSatisfied()) {
                failed = true;
                return null;
            }
            decoder = System.Text.Encoding.UTF8.GetDecoder();
            builder = new System.Text.StringBuilder();
            buffer = new byte[8192];
            chars = null;
            position = 0;
            remaining = byteCount;
            do {
                // The converter's input is the unread part of bytes. A return of ~remaining means
                // all of it was taken; once remaining reaches 0, that complemented form ends the
                // loop.
                consumed = converter.Convert(0, bytes, position, remaining, buffer, 0, buffer.Length, out produced);
                if (consumed > remaining || consumed < 0 && consumed != ~remaining) {
                    failed = true;
                    return null;
                }
                step = consumed >= 0 ? consumed : ~consumed;
                position += step;
                remaining -= step;
                if (produced > 0) {
                    // The decoder can hold bytes of a multi-byte character from the previous
                    // block. The char count may therefore exceed the current array length, and the
                    // array grows when it does.
                    charCount = decoder.GetCharCount(buffer, 0, produced);
                    if (chars == null) {
                        chars = new char[System.Math.Max(8192, produced)];
                    } else if (chars.Length < charCount) {
                        chars = new char[charCount];
                    }
                    // The decoder is flushed only on the block from the converter's final,
                    // complemented return with no input left. Any bytes it still holds are turned
                    // into chars only at the end.
                    charCount = decoder.GetChars(buffer, 0, produced, chars, 0, remaining <= 0 && consumed < 0);
                    builder.Append(chars, 0, charCount);
                    // A full decode never stops early. A capped one can overshoot by up to one
                    // block: 32000 chars plus an 8192-byte block of ASCII gives 40192.
                    if (maxChars != int.MaxValue && builder.Length >= maxChars) {
                        break;
                    }
                }
            } while (remaining > 0 || consumed >= 0);
            return builder.ToString();
        }
        catch {
            failed = true;
            throw;
        }
        finally {
            if (!converter.IsSatisfied()) {
                converter.Commit();
            }
        }
    }

    /// <summary>
    /// Read-only, forward-only stream that runs the stored bytes back through the decoder-side
    /// converter on demand. The converter is created on the first non-empty read and committed on
    /// Dispose. Output that does not fit a small read is kept in buffer for the next one.
    /// </summary>
    private sealed class DecodingStream : System.IO.Stream
    {
        private byte[] source;

        private int sourcePosition;

        private int sourceLength;

        /// <summary>
        /// Holds the default value until the first read. IsSatisfied being true is taken to mean it
        /// is not yet created, and Dispose resets it to default after committing.
        /// </summary>
        private StreamConverter converter;

        /// <summary>
        /// Holds converter output for reads under 8192 bytes. bufferOffset and bufferCount mark the
        /// part not yet handed out.
        /// </summary>
        private byte[] buffer;

        private int bufferOffset;

        private int bufferCount;

        /// <summary>
        /// Set once all source bytes are consumed and the converter has returned its complemented
        /// count. Later reads only drain buffer.
        /// </summary>
        private bool endOfInput;

        /// <summary>
        /// Once this is set, every later non-empty read throws IOException.
        /// </summary>
        private bool failed;

        public DecodingStream(byte[] data, int dataLength)
        {
            source = data;
            sourceLength = dataLength;
        }

        /// <summary>
        /// Length, Position, Seek, SetLength and Write all throw NotSupportedException, consistent
        /// with CanSeek and CanWrite being false.
        /// </summary>
        public override long Length {
            get {
                throw new System.NotSupportedException();
            }
        }

        public override long Position {
            get {
                throw new System.NotSupportedException();
            }

            set {
                throw new System.NotSupportedException();
            }
        }

        public override bool CanRead {
            get {
                return true;
            }
        }

        public override bool CanWrite {
            get {
                return false;
            }
        }

        public override bool CanSeek {
            get {
                return false;
            }
        }

        /// <summary>
        /// Commits the converter only if one was created. Resetting it to default makes a second
        /// Dispose do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!converter.IsSatisfied()) {
                converter.Commit();
                converter = default(StreamConverter);
            }
        }

        public override void SetLength(long value)
        {
            throw new System.NotSupportedException();
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            throw new System.NotSupportedException();
        }

        public override void Write(byte[] data, int offset, int count)
        {
            throw new System.NotSupportedException();
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// Checks the arguments the Stream contract requires, then hands the range to the span
        /// overload.
        /// </summary>
        public override int Read(byte[] data, int offset, int count)
        {
            if (data == null) {
                throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42175139));
            }
            if (offset < 0) {
                throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42175064));
            }
            if (count < 0) {
                throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42175065));
            }
            if (offset + count > data.Length) {
                throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42057957));
            }
            return Read(new System.Span<byte>(data, offset, count));
        }

        /// <summary>
        /// Reads into a one-byte span over a local. Returns -1 when Read yields nothing, that is,
        /// at the end of the data.
        /// </summary>
        public override int ReadByte()
        {
            byte value = 0;
            if (Read(new System.Span<byte>(ref value)) != 0) {
                return value;
            }
            return -1;
        }

        /// <summary>
        /// Fills destination first from leftover buffered output. Unless the input is exhausted, it
        /// then calls the converter repeatedly until the request is met or the converter signals
        /// the end. It returns fewer bytes than asked only at the end of the data, and 0 once
        /// everything has been read.
        /// </summary>
        public override int Read(System.Span<byte> destination)
        {
            int copied;

            int wanted = destination.Length;
            if (wanted <= 0) {
                return 0;
            }
            if (failed) {
                throw new System.IO.IOException(ManifestStrings.ResolveString(-42175054));
            }
            // The first read creates the converter. If none can be obtained, the stream fails
            // permanently.
            if (converter.IsSatisfied()) {
                converter = DeferredText.CreateDecoder();
                if (converter.IsSatisfied()) {
                    failed = true;
                    throw new System.IO.IOException(ManifestStrings.ResolveString(-42175085));
                }
            }
            int total = 0;
            if (bufferCount > 0) {
                copied = System.Math.Min(wanted, bufferCount);
                System.MemoryExtensions.AsSpan<byte>(buffer, bufferOffset, copied).CopyTo(destination);
                bufferCount -= copied;
                // When the leftovers cover the whole request, the offset advances past what was
                // copied. When they fall short, the buffer is fully drained, bufferCount is
                // already 0 and the offset no longer matters.
                if (copied >= wanted) {
                    bufferOffset += copied;
                    return copied;
                }
                total += copied;
                wanted -= copied;
            }
            if (endOfInput) {
                return total;
            }
            int consumed;

            int available = sourceLength - sourcePosition;
            int produced, step;
            do {
                // Small requests convert into the 8192-byte buffer, so the converter always has a
                // full block of room and any surplus is kept. Requests of 8192 bytes or more
                // convert straight into destination. As wanted shrinks inside the loop, a large
                // request can switch to the buffered path for its tail.
                if (wanted < 8192) {
                    if (buffer == null) {
                        buffer = new byte[8192];
                    }
                    consumed = converter.Convert(0, source, sourcePosition, available, buffer, 0, buffer.Length, out produced);
                } else {
                    consumed = converter.Convert(0, new System.ReadOnlySpan<byte>(source, sourcePosition, available), destination.Slice(total), out produced);
                }
                // Uses the same consistency rule as WriteEncoded: only a count within range, or
                // the exact complement of the available input, is accepted.
                if (consumed > available || consumed < 0 && consumed != ~available) {
                    failed = true;
                    throw new System.IO.IOException(ManifestStrings.ResolveString(-42175054));
                }
                step = consumed >= 0 ? consumed : ~consumed;
                sourcePosition += step;
                available -= step;
                // The complemented return with no input left marks the end, and the loop stops
                // after this pass.
                if (available <= 0 && consumed < 0) {
                    endOfInput = true;
                }
                if (produced > 0) {
                    if (wanted < 8192) {
                        copied = System.Math.Min(wanted, produced);
                        System.MemoryExtensions.AsSpan<byte>(buffer, 0, copied).CopyTo(destination.Slice(total));
                        if (copied >= wanted) {
                            // For example, with wanted 100 and produced 3000, 100 bytes go out,
                            // bufferOffset becomes 100 and bufferCount 2900 for the next read.
                            bufferOffset = copied;
                            bufferCount = produced - copied;
                            return total + copied;
                        }
                    } else if (produced >= wanted) {
                        return total + produced;
                    }
                    total += produced;
                    wanted -= produced;
                }
            } while (!endOfInput);
            return total;
        }
    }

    /// <summary>
    /// Collects text delivered as raw UTF-16 byte blocks through WriteRaw and turns it into a
    /// DeferredText in BuildText. The first block must begin with the U+FEFF mark, which is
    /// dropped. Chars are staged in an 8192-char array and flushed into a StringBuilder. Once the
    /// estimated char count reaches the threshold, the builder's contents and all later chars are
    /// UTF-8 encoded and converted into a MemoryStream instead. Finish must run before BuildText so
    /// staged chars and the encoder's final state are flushed.
    /// </summary>
    internal sealed class TextAccumulator : System.IDisposable
    {
        private System.Text.StringBuilder builder;

        private StreamConverter converter;

        private System.IO.MemoryStream stream;

        /// <summary>
        /// Counts chars already flushed to the builder or the encoder. Chars still staged in chars
        /// are not included.
        /// </summary>
        private long charCount;

        private System.Text.Encoder encoder;

        /// <summary>
        /// Staging array of 8192 chars; charIndex is how many of them hold data.
        /// </summary>
        private char[] chars;

        /// <summary>
        /// The first pendingBytes bytes hold the first half of a UTF-16 unit split across blocks.
        /// Once encoding starts, the same array also receives UTF-8 output after that prefix.
        /// </summary>
        private byte[] bytes;

        private int charIndex;

        private int pendingBytes;

        /// <summary>
        /// Input bytes held but not yet flushed, that is, staged chars times two plus pendingBytes.
        /// It decides when to flush and feeds the estimate of the char total.
        /// </summary>
        private int bufferedBytes;

        /// <summary>
        /// Char count at which builder storage switches to encoded bytes. It is at least 32768, and
        /// int.MaxValue turns the switch off.
        /// </summary>
        private int threshold;

        private bool failed;

        public TextAccumulator(int minimumThreshold)
        {
            threshold = System.Math.Max(32768, minimumThreshold);
        }

        /// <summary>
        /// The finalizer commits only the converter; the managed stream is disposed only through
        /// Dispose.
        /// </summary>
        ~TextAccumulator()
        {
            Release(false);
        }

        public void Dispose()
        {
            Release(true);
            System.GC.SuppressFinalize(this);
        }

        private void Release(bool disposing)
        {
            if (disposing && stream != null) {
                stream.Dispose();
            }
            if (!converter.IsSatisfied()) {
                converter.Commit();
                converter = default(StreamConverter);
            }
        }

        /// <summary>
        /// Builder mode gives a string-backed result, and stream mode a byte-backed one whose
        /// length is charCount. With no input at all the result is empty. GetBuffer shares the
        /// stream's array, which is trimmed only if it has large slack.
        /// </summary>
        public DeferredText BuildText()
        {
            if (builder != null) {
                return new DeferredText(builder.ToString());
            }
            if (stream != null) {
                DeferredText result = new DeferredText(charCount, stream.GetBuffer(), (int)stream.Length);
                result.TrimBuffer();
                return result;
            }
            return new DeferredText(string.Empty);
        }

        /// <summary>
        /// Makes a zero-length final append that flushes staged chars with the encoder's flush flag
        /// set. It does nothing if no chars were ever collected.
        /// </summary>
        public void Finish()
        {
            Append(System.IntPtr.Zero, 0L, true);
        }

        /// <summary>
        /// Callback entry point. Only blocks with status 0 are appended, context is unused and the
        /// result is always 0. Exceptions from Append propagate to the caller.
        /// </summary>
        public int WriteRaw(nint data, long byteLength, int status, nint context)
        {
            if (status == 0) {
                Append(data, byteLength, false);
            }
            return 0;
        }

        private void Append(nint data, long byteLength, bool final)
        {
            // Returns at once for empty non-final blocks, for a final call when no chars were ever
            // collected, and after any earlier failure.
            if (byteLength <= 0L && (!final || charCount + charIndex == 0L) || failed) {
                return;
            }
            try {
                int count, size, offset;

                long remaining;
                if (stream == null) {
                    if (builder == null) {
                        // The very first block must hold at least two bytes beginning with U+FEFF.
                        // Otherwise chars stays null or holds another char, and the accumulator
                        // throws and is marked failed. The mark itself is skipped and not counted.
                        if (byteLength >= 2L) {
                            chars = new char[8192];
                            NativeInterop.CopyArray(data, chars, 0, 1);
                        }
                        if (chars == null || chars[0] != '\uFEFF') {
                            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42175031));
                        }
                        data = System.IntPtr.Add(data, 2);
                        byteLength -= 2L;
                    }
                    // Estimates the final size as flushed chars plus half the held and incoming
                    // bytes. For example, charCount 30000, bufferedBytes 4000 and byteLength 2000
                    // give 33000, which reaches the default 32768 and starts encoding. The switch
                    // happens only once, because stream is non-null afterwards.
                    if (threshold != int.MaxValue && charCount + (bufferedBytes + byteLength) / 2L >= threshold) {
                        converter = DeferredText.CreateEncoder();
                        if (converter.IsSatisfied()) {
                            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42058013));
                        }
                        encoder = System.Text.Encoding.UTF8.GetEncoder();
                        stream = new System.IO.MemoryStream();
                        if (builder != null && builder.Length > 0) {
                            int savedIndex;

                            char[] saved = null;
                            savedIndex = 0;
                            // Chars already staged come after the builder's text. They are set
                            // aside and restored once the builder text has been encoded, which
                            // keeps the order.
                            if (charIndex > 0) {
                                saved = chars;
                                savedIndex = charIndex;
                                chars = new char[8192];
                                charIndex = 0;
                            }
                            // lastChunk means this final call brings no further complete char and
                            // nothing was staged, so the builder text ends the input and its last
                            // piece must flush the encoder. In every other case, each piece is
                            // flushed immediately without the flush flag.
                            bool lastChunk = final && pendingBytes + byteLength < 2L && !(savedIndex > 0);
                            bool flushAll = !lastChunk || savedIndex > 0;
                            // FlushChars adds each flushed count back to charCount, so the
                            // builder's length is subtracted first to avoid counting it twice.
                            charCount -= builder.Length;
                            offset = 0;
                            while (offset < builder.Length) {
                                count = System.Math.Min(builder.Length - offset, chars.Length - charIndex);
                                builder.CopyTo(offset, chars, charIndex, count);
                                charIndex += count;
                                bufferedBytes += count * 2;
                                // With lastChunk set, a piece that does not fill the array stays
                                // staged. The final flush further down then encodes it with the
                                // flush flag.
                                if (!flushAll && charIndex < chars.Length) {
                                    break;
                                }
                                FlushChars(lastChunk && !(offset + count < builder.Length));
                                offset += count;
                            }
                            if (savedIndex > 0) {
                                chars = saved;
                                charIndex = savedIndex;
                            }
                        }
                        builder = null;
                    } else if (builder == null) {
                        builder = new System.Text.StringBuilder();
                    }
                }
                // Completes a UTF-16 unit whose first byte ended the previous block. For example,
                // with one byte pending and a new 5-byte block, one byte is taken,
                // BitConverter.ToChar joins the two in machine byte order, and 4 bytes remain.
                // Both bytes are already counted in bufferedBytes, and the new char keeps them
                // counted.
                if (pendingBytes > 0 && byteLength > 0L) {
                    count = 2 - pendingBytes;
                    if (count > byteLength) {
                        count = (int)byteLength;
                    }
                    NativeInterop.CopyArray(data, bytes, pendingBytes, count);
                    data = System.IntPtr.Add(data, count);
                    byteLength -= count;
                    bufferedBytes += count;
                    pendingBytes += count;
                    if (pendingBytes >= 2) {
                        chars[charIndex] = System.BitConverter.ToChar(bytes, 0);
                        pendingBytes -= 2;
                        charIndex++;
                    }
                }
                // Non-final blocks that keep the held total under 16384 bytes, the size of the
                // staging array, are only copied in. For example, 10000 held bytes plus a
                // 5001-byte block copies 2500 chars and leaves one byte for the pending slot.
                if (!final && bufferedBytes + byteLength < 16384L) {
                    count = (int)byteLength / 2;
                    NativeInterop.CopyArray(data, chars, charIndex, count);
                    charIndex += count;
                    size = count * 2;
                    bufferedBytes += size;
                    data = System.IntPtr.Add(data, size);
                    byteLength -= size;
                } else {
                    // Otherwise staged chars are flushed first, with the flush flag set only when
                    // this is the final call and no whole char follows. The rest is then copied
                    // and flushed in array-sized pieces.
                    if (charIndex > 0 || final && byteLength < 2L) {
                        FlushChars(final && byteLength < 2L);
                    }
                    if (byteLength >= 2L) {
                        remaining = byteLength / 2L;
                        do {
                            count = chars.Length - charIndex;
                            if (count > remaining) {
                                count = (int)remaining;
                            }
                            NativeInterop.CopyArray(data, chars, charIndex, count);
                            charIndex += count;
                            size = count * 2;
                            bufferedBytes += size;
                            data = System.IntPtr.Add(data, size);
                            byteLength -= size;
                            // A non-final block leaves a partly filled array staged for later
                            // blocks. On the final call every piece is flushed, and only the last
                            // one sets the flush flag.
                            if (!final && charIndex < chars.Length) {
                                break;
                            }
                            remaining -= count;
                            FlushChars(final && !(remaining > 0L));
                        } while (remaining > 0L);
                    }
                }
                // At most one odd byte is left at this point. It is kept in bytes as the pending
                // half of the next char.
                if (byteLength > 0L) {
                    count = (int)byteLength;
                    if (bytes == null) {
                        bytes = new byte[2];
                    }
                    NativeInterop.CopyArray(data, bytes, pendingBytes, count);
                    bufferedBytes += count;
                    pendingBytes += count;
                }
            } catch {
                failed = true;
                throw;
            }
        }

        /// <summary>
        /// In builder mode the staged chars are appended as they are. In stream mode they are UTF-8
        /// encoded into bytes after the pending prefix, with 8192 bytes left after the encoded data
        /// for WriteEncoded's converter output. The extra 1 byte covers the prefix, which is never
        /// more than one byte. Either way the chars move from staged to counted.
        /// </summary>
        private void FlushChars(bool final)
        {
            if (stream == null) {
                builder.Append(chars, 0, charIndex);
            } else {
                int count = encoder.GetByteCount(chars, 0, charIndex, final);
                if (count > 0) {
                    if (bytes == null) {
                        bytes = new byte[1 + System.Math.Max(8192, count) + 8192];
                    } else if (bytes.Length < 1 + count + 8192) {
                        byte[] larger = new byte[1 + count + 8192];
                        // Growing the array keeps the pending byte, so a split char survives the
                        // reallocation.
                        if (pendingBytes > 0) {
                            System.Array.Copy(bytes, larger, pendingBytes);
                        }
                        bytes = larger;
                    }
                    count = encoder.GetBytes(chars, 0, charIndex, bytes, pendingBytes, final);
                }
                // As in TryEncodeToBytes, the converter is also called on a final flush that
                // encoded nothing, so it can emit its trailing output. A false result throws.
                if (count > 0 | final && !DeferredText.WriteEncoded(converter, stream, encoder, bytes, pendingBytes, count, final)) {
                    throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42058021));
                }
            }
            charCount += charIndex;
            bufferedBytes -= charIndex * 2;
            charIndex = 0;
        }
    }
}
