internal abstract partial class TokenReaderBase : System.IDisposable {
  /// <summary>
  /// The document this reader was built for, returned unchanged by GetSource.
  /// </summary>
  protected Document3 source;
  public abstract long GetLength();
  public abstract bool TryReadToken(out int start, out int length, out TokenReaderBase.wz kind);
  protected TokenReaderBase(Document3 document) { source = document; }
  public static System.Globalization.CultureInfo GetInvariantCulture() => System.Globalization.CultureInfo.InvariantCulture;
  public static System.Globalization.NumberFormatInfo GetInvariantNumberFormat() => System.Globalization.NumberFormatInfo.InvariantInfo;
  public static System.StringComparer GetOrdinalComparer() => System.StringComparer.Ordinal;
  /// <summary>
  /// Returns null for a NullAtom; any other atom, including null, passes through.
  /// </summary>
  public static WebAlvetor.IG.Atoms.Atom NotBlankAtom(WebAlvetor.IG.Atoms.Atom atom) => atom is not NullAtom ? atom : null;
  public static WebAlvetor.IG.Atoms.Atom NotSpecialAtom(WebAlvetor.IG.Atoms.Atom atom) => atom is not (NullAtom or ReferenceAtom) ? atom : null;
  public static bool IsMissingAtom(WebAlvetor.IG.Atoms.Atom atom) => atom == null || atom is NullAtom;
  /// <summary>
  /// &amp;&amp; binds tighter than ||, so a null atom is always missing, while a NullAtom counts as
  /// missing only when DoNotTransform is clear.
  /// </summary>
  public static bool IsMissingAtomFlagged(WebAlvetor.IG.Atoms.Atom atom, Options2 options) => atom == null || (options & Options2.DoNotTransform) == 0 && atom is NullAtom;
  public static bool IsEndAtom(WebAlvetor.IG.Atoms.Atom atom) => atom == null || atom is NullAtom or ReferenceAtom;
  /// <summary>
  /// "NullAtom or ReferenceAtom" is one pattern. With DoNotTransform set, only null counts; with it
  /// clear, NullAtom and ReferenceAtom also count.
  /// </summary>
  public static bool IsEndAtomFlagged(WebAlvetor.IG.Atoms.Atom atom, Options2 options) => atom == null || (options & Options2.DoNotTransform) == 0 && atom is NullAtom or ReferenceAtom;
  /// <summary>
  /// Treats space, tab, LF, CR, form feed and NUL as whitespace.
  /// </summary>
  protected static bool IsWhiteSpace(byte value) => value == 32 || value == 9 || value == 10 || value == 13 || value == 12 || value == 0;
  /// <summary>
  /// Treats / ( ) &lt; &gt; [ ] { } and % as delimiters.
  /// </summary>
  protected static bool IsDelimiter(byte value) => value == 47 || value == 40 || value == 41 || value == 60 || value == 62 || value == 91 || value == 93 || value == 123 || value == 125 || value == 37;
  protected static bool IsWordByte(byte value) => !IsWhiteSpace(value) && !IsDelimiter(value);
  /// <summary>
  /// Moves one step when before end and reports whether the new position is still inside; for
  /// example, end 5 and position 4 moves to 5 and returns false.
  /// </summary>
  protected static bool AdvanceCursor(long end, ref long position) { if (position < end) { position++; return position < end; } else return false; }
  /// <summary>
  /// Offsets that fit in int use the indexed read; other offsets compute the address first through
  /// MathHelper.aekh.
  /// </summary>
  protected static byte ReadByteAt(System.IntPtr data, long offset) => offset is >= (-2147483648) and <= 2147483647 ? NativeMemory.ymu(data, (int)offset) : NativeMemory.ymu(MathHelper.aekh(data, offset));
  /// <summary>
  /// Leaves position on the first non-whitespace byte and returns it. It returns 32 if already at
  /// end, or the last whitespace byte read if end is reached.
  /// </summary>
  protected static byte SkipWhiteSpace(System.IntPtr data, long end, ref long position) { byte current = 32; while (position < end && IsWhiteSpace(current = ReadByteAt(data, position))) position++; return current; }
  /// <summary>
  /// At end it returns 48 without moving, and on whitespace it returns that byte without moving. A
  /// delimiter is consumed alone. Otherwise it advances past the word and returns the byte that
  /// stopped it, or the last word byte when end is hit; for example, starting at 'a' in "ab/" it
  /// stops on '/' and returns '/'.
  /// </summary>
  protected static byte ReadWord(System.IntPtr data, long end, ref long position) { byte current = 48; if (position >= end || IsWhiteSpace(current = ReadByteAt(data, position))) return current; if (!IsWordByte(current)) { position++; return current; } else while (true) { position++; if (position >= end) break; current = ReadByteAt(data, position); if (!IsWordByte(current)) break; } return current; }
  /// <summary>
  /// KeepAlive keeps this object reachable until Dispose returns.
  /// </summary>
  public virtual void Dispose() => System.GC.KeepAlive(this);
  public Document3 GetSource() => source;
  /// <summary>
  /// Wraps ReadChunk in the delegate type so native callers can reach it.
  /// </summary>
  public virtual dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd.dje_zFSEDBSPD_ejd CreateReader() => new dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd.dje_zFSEDBSPD_ejd(ReadChunk);
  /// <summary>
  /// Converts both native argument blocks with amcj and forwards them to
  /// CallDispatcher.InvokeDirect with this reader as the receiver.
  /// </summary>
  public int ReadChunk(ckq caller, byu site, System.IntPtr target, System.IntPtr args, int argCount, System.IntPtr extra, System.IntPtr extraArgs, int extraCount) { var arguments = dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd.amcj(args, argCount); var extraArguments = dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd.amcj(extraArgs, extraCount); return CallDispatcher.InvokeDirect(this, target, arguments, extra, extraArguments); }
  public virtual void OnStart(ParseContext context) { }
  public virtual void OnValue(ulong id, int start, int length, bool flag) { }
  public virtual void OnBegin(System.IntPtr data, ulong id) { }
  public virtual void OnEnd(System.IntPtr data, ulong id) { }
  public virtual void OnReset(System.IntPtr data) { }
  /// <summary>
  /// Default handlers that receive a dictionary, stream or context pass it to albp or Dispose, so
  /// the handler owns that argument; an override that keeps it must not call the base.
  /// </summary>
  public virtual void OnObject(ulong id, AtomDictionary dictionary, bool flag) { if (dictionary != null) dictionary.albp(); }
  public virtual void OnStream(ulong id, ContentStream stream, bool flag) { if (stream != null) stream.Dispose(); }
  public virtual void OnRange(System.IntPtr start, System.IntPtr end) { }
  public virtual void OnSpan(System.IntPtr data, ulong id, int start, int length) { }
  public virtual void OnNestedSpan(int start, int length, System.IntPtr data, ulong id) { }
  public virtual void OnNestedObject(int start, int length, AtomDictionary dictionary, System.IntPtr data, ulong id) { if (dictionary != null) dictionary.albp(); }
  public virtual void OnToken(TokenReaderBase.wy state, int start, int length, TokenReaderBase.wz kind, ulong id, long position) { }
  public virtual void OnData(ParseContext context, ulong start, ulong length) => DisposeContext(context);
  public virtual void OnNamedText(ParseContext context, KnownNames names, string name) => DisposeContext(context);
  public virtual void OnNamedText(ParseContext context, KnownNames names, string name, string value) => DisposeContext(context);
  public virtual void OnNamedText(ParseContext context, KnownNames names, string name, int value) => DisposeContext(context);
  public virtual void OnNamedText(ParseContext context, KnownNames names, string name, double value) => DisposeContext(context);
  public virtual void OnNamedPoint(ParseContext context, KnownNames names, string name, int x, int y) => DisposeContext(context);
  /// <summary>
  /// Shared by the context callbacks; a null context is ignored.
  /// </summary>
  private static void DisposeContext(ParseContext context) { if (context != null) context.Dispose(); }
  /// <summary>
  /// By default the reader never reports that it is at its end.
  /// </summary>
  public virtual bool IsAtEnd() => false;
  public virtual bool OnNumber(ContentSource contentSource, string name, double value) => true;
  public virtual void OnMarker(ContentSource contentSource, wx marker, string text) { }
  public virtual void OnAttribute(ContentSource contentSource, string name, string value) { }
  public virtual void OnComment(ContentSource contentSource, string text) { } }
