/*
 * Base class for PDF lexers built over a Document2, whose subclasses report their read position
 * and return indirect objects through TryReadObject. Static helpers classify PDF bytes and move a
 * position through raw native memory up to a limit, and others filter out null and reference
 * atoms. CreateCallback hands RunRoutine to native code, which decodes the native type arrays and
 * dispatches to this instance. The virtual On handlers receive the resulting events and by default
 * either ignore them or release the objects passed in.
 */
using System;
using System.Globalization;
using WebAlvetor.IG.Atoms;

internal abstract partial class PdfLexerBase : IDisposable {
    protected Document2 document;

    public abstract long
        GetPosition();

    public abstract bool
        TryReadObject(out int objectNumber,
            out int generation, out PdfLexerBase.ObjectKind kind);

    protected PdfLexerBase(Document2 document) {
        this.document = document;
    }

    public static CultureInfo GetInvariantCulture() {
        return CultureInfo.InvariantCulture;
    }

    public static NumberFormatInfo GetInvariantNumberFormat() {
        return NumberFormatInfo.InvariantInfo;
    }

    public static StringComparer GetOrdinalComparer() {
        return StringComparer.Ordinal;
    }

    /// <summary>
    /// ExcludeNullAtom maps an AtomNull to a C# null. The next helper also maps a ReferenceAtom2 to
    /// null and returns every other atom as is.
    /// </summary>
    public static Atom ExcludeNullAtom(Atom atom) {
        return atom is AtomNull ? null : atom;
    }

    public static Atom ExcludeNullOrReferenceAtom(Atom atom) {
        return !(atom is AtomNull) && !(atom is ReferenceAtom2)
            ? atom
            : null;
    }

    public static bool IsNullOrNullAtom(Atom atom) {
        return atom == null || atom is AtomNull;
    }

    /// <summary>
    /// With RejectReference set, only a C# null counts; without it, an AtomNull counts too.
    /// </summary>
    public static bool IsNullOrNullAtom(Atom atom, AtomFlag flags) {
        return atom == null ||
               (flags & AtomFlag.RejectReference) == 0 &&
               atom is AtomNull;
    }

    public static bool IsNullOrReferenceAtom(Atom atom) {
        return atom == null || atom is AtomNull || atom is ReferenceAtom2;
    }

    /// <summary>
    /// With RejectReference set, only a C# null returns true; otherwise AtomNull and ReferenceAtom2
    /// count as well.
    /// </summary>
    public static bool IsNullOrReferenceAtom(Atom atom, AtomFlag flags) {
        return atom == null ||
               ((flags & AtomFlag.RejectReference) == 0 &&
                (atom is AtomNull || atom is ReferenceAtom2));
    }

    /// <summary>
    /// These are the six PDF whitespace bytes: space, tab, line feed, carriage return, form feed
    /// and NUL.
    /// </summary>
    protected static bool IsWhitespace(byte value) {
        return value == 32 ||
               value == 9 ||
               value == 10 ||
               value == 13 ||
               value == 12 ||
               value == 0;
    }

    /// <summary>
    /// These are the ten PDF delimiter bytes: / ( ) &lt; &gt; [ ] { } and %.
    /// </summary>
    protected static bool IsDelimiter(byte value) {
        return value == 47 ||
               value == 40 ||
               value == 41 ||
               value == 60 ||
               value == 62 ||
               value == 91 ||
               value == 93 ||
               value == 123 ||
               value == 125 ||
               value == 37;
    }

    protected static bool IsRegular(byte value) {
        return !PdfLexerBase.IsWhitespace(value) && !PdfLexerBase.IsDelimiter(value);
    }

    /// <summary>
    /// Advances only while below the limit, then reports whether the new position is still below
    /// it. With limit 5, position 4 becomes 5 and the result is false, while position 5 stays 5.
    /// </summary>
    protected static bool AdvanceIfBelow(long limit, ref long position) {
        return position < limit && ++position < limit;
    }

    protected static byte ReadByteAt(IntPtr pointer, long offset) {
        // Offsets outside the int range go through the pointer-offset overload, because the
        // indexed read takes an int offset.
        return offset > int.MaxValue ||
               offset < int.MinValue
            ? NativeInterop.ReadByteAt(NumericHelper.OffsetPointer(pointer, offset))
            : NativeInterop.ReadByteAt(pointer, (int)offset);
    }

    protected static byte SkipWhitespace(IntPtr pointer, long limit,
        ref long position) {
        // Starting from a space means a position already at the limit returns a whitespace byte
        // without reading memory. Otherwise the result is the first non-whitespace byte, left
        // unconsumed, or the last whitespace byte read if the limit is reached.
        byte b;
        for (b = 32;
            position < limit && PdfLexerBase.IsWhitespace(b = PdfLexerBase.ReadByteAt(pointer, position));
            ++position) {
        }
        return b;
    }

    protected static byte SkipToken(IntPtr pointer, long limit,
        ref long position) {
        // The initial 48 is a regular byte, so a call at or past the limit reports a regular byte
        // without reading. A whitespace byte is returned without moving.
        byte b = 48;
        if (position >= limit ||
            PdfLexerBase.IsWhitespace(b = PdfLexerBase.ReadByteAt(pointer, position)))
            return b;
        // A single delimiter is consumed and returned.
        if (!PdfLexerBase.IsRegular(b)) {
            ++position;
            return b;
        }
        byte num;
        // A run of regular bytes is consumed. For "obj " at position 0, the position ends at 3 and
        // the space is returned unconsumed; if the run reaches the limit, the last regular byte
        // read is returned.
        do {
            ++position;
            if (position >= limit)
                break;
            num = PdfLexerBase.ReadByteAt(pointer, position);
            b = num;
        }
        while (PdfLexerBase.IsRegular(num));
        return b;
    }

    public virtual void Dispose() {
        GC.KeepAlive(this);
    }

    public Document2 GetContext() {
        return this.document;
    }

    public virtual NativeCallDispatcher.DispatchCallback
        CreateCallback() {
        return new NativeCallDispatcher.DispatchCallback(this.RunRoutine);
    }

    public int RunRoutine(NativeContext2 context, NativeSource source, IntPtr routine,
        IntPtr inputTypes, int inputCount, IntPtr output,
        IntPtr outputTypes, int outputCount) {
        // Both native type arrays are decoded before dispatch, and the dispatcher receives this
        // lexer, the routine pointer and the output buffer.
        NativeArray[] anInFilters =
            NativeCallDispatcher.ReadTypeArray(inputTypes, inputCount);
        NativeArray[] anOutFilters =
            NativeCallDispatcher.ReadTypeArray(outputTypes, outputCount);
        return MarshalDispatcher.Dispatch(this, routine, anInFilters, output,
            anOutFilters);
    }

    public virtual void
        OnBeginContent(
            IndirectObject obj) {
    }

    public virtual void
        OnSampleData(
            ulong position,
            int offset,
            int length,
            bool last) {
    }

    public virtual void
        OnStreamObject(
            IntPtr pointer,
            ulong position) {
    }

    public virtual void
        OnStreamEnd(
            IntPtr pointer,
            ulong position) {
    }

    public virtual void
        OnResourceRef(
            IntPtr pointer) {
    }

    public virtual void
        OnDictionaryBegin(
            ulong position,
            DictAtom dictionary,
            bool flag) {
        // The default handlers that receive a DictAtom, StreamObject or IndirectObject release or
        // dispose it. An override that skips the base call must release that object itself.
        if (dictionary == null) {
            return;
        }
        dictionary.Release();
    }

    public virtual void
        OnFontBegin(
            ulong position,
            StreamObject stream,
            bool flag) {
        if (stream == null) {
            return;
        }
        stream.Dispose();
    }

    public virtual void
        OnPairRef(
            IntPtr first,
            IntPtr second) {
    }

    public virtual void
        OnStreamData(
            IntPtr pointer,
            ulong position,
            int offset,
            int length) {
    }

    public virtual void
        OnNumbers(
            int objectNumber,
            int generation,
            IntPtr pointer,
            ulong position) {
    }

    public virtual void
        OnIndexedDictionary(
            int objectNumber,
            int generation,
            DictAtom dictionary,
            IntPtr pointer,
            ulong position) {
        if (dictionary == null) {
            return;
        }
        dictionary.Release();
    }

    public virtual void
        OnParseError(PdfLexerBase.ParseErrorKind errorKind,
            int objectNumber,
            int generation,
            PdfLexerBase.ObjectKind kind,
            ulong position,
            long length) {
    }

    public virtual void
        OnObjectRange(
            IndirectObject obj,
            ulong start,
            ulong end) {
        PdfLexerBase.DisposeObject(obj);
    }

    public virtual void
        OnOperator(
            IndirectObject obj,
            PdfObjectKind kind,
            string name) {
        PdfLexerBase.DisposeObject(obj);
    }

    public virtual void
        OnOperator(
            IndirectObject obj,
            PdfObjectKind kind,
            string name,
            string value) {
        PdfLexerBase.DisposeObject(obj);
    }

    public virtual void
        OnOperator(
            IndirectObject obj,
            PdfObjectKind kind,
            string name,
            int value) {
        PdfLexerBase.DisposeObject(obj);
    }

    public virtual void
        OnOperator(
            IndirectObject obj,
            PdfObjectKind kind,
            string name,
            double value) {
        PdfLexerBase.DisposeObject(obj);
    }

    public virtual void
        OnOperatorInvoked(
            IndirectObject obj,
            PdfObjectKind kind,
            string name,
            int first,
            int second) {
        PdfLexerBase.DisposeObject(obj);
    }

    /// <summary>
    /// Accepts null, so events may arrive without an object.
    /// </summary>
    private static void DisposeObject(IndirectObject obj) {
        if (obj == null) {
            return;
        }
        obj.Dispose();
    }

    /// <summary>
    /// By default the lexer never asks to stop.
    /// </summary>
    public virtual bool
        ShouldStop() {
        return false;
    }

    /// <summary>
    /// Every value is accepted unless an override decides otherwise.
    /// </summary>
    public virtual bool
        OnValueAccepted(ContentStreamParserBase parser,
            string name,
            double value) {
        return true;
    }

    public virtual void
        OnValueSet(ContentStreamParserBase parser,
            PdfLexerBase.ParseMessageKind kind,
            string value) {
    }

    public virtual void
        OnNameSet(ContentStreamParserBase parser,
            string name,
            string value) {
    }

    public virtual void
        OnNameRemoved(ContentStreamParserBase parser,
            string name) {
    }
}
