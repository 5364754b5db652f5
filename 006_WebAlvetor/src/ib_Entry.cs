/*
 * Tokenizes a PDF-style content stream that is read byte by byte from native memory, collecting
 * operands until an operator keyword appears, then lets typed readers pull numbers, names,
 * strings, arrays and dictionaries from the most recent operands. ReadOperator clears the operand
 * store and loops over ReadNextToken, which scans with ScanToken and pushes each top-level operand
 * into a fixed ring of 33 slots. The Try... readers then address operands by counting back from
 * the newest one through ResolveIndex. Inline dictionaries and images are parsed by PageRef from
 * the cursor, and a small CachedInvoker wraps a reflected method call through a binder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

internal class PdfContentParser : ContentStreamParserBase
{
    /// <summary>
    /// Size of the operand ring; once more operands than this precede an operator, PushToken
    /// overwrites the oldest ones, so only the latest 33 stay readable.
    /// </summary>
    private const int OperandCapacity = 33;
    /// <summary>
    /// Accepts an optional sign, a decimal point and an exponent, so "-.5" and "1e3" parse;
    /// surrounding whitespace and thousands separators are rejected, and every parse uses the
    /// invariant culture.
    /// </summary>
    private const NumberStyles NumberStyle = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent;

    private IndirectObject _source;
    /// <summary>
    /// Base address of the byte buffer; every read goes through PointerAt with an index relative to
    /// it.
    /// </summary>
    private nint _data;
    private uint _length;
    /// <summary>
    /// Read cursor, advanced by ScanToken and by the dictionary and image readers; callers keep it
    /// at or below _length.
    /// </summary>
    private uint _position;
    private ObjectReference2[] _operands;
    /// <summary>
    /// Grows past the ring size once the ring wraps; Math.Min(_operands.Length, _operandCount)
    /// gives how many operands are held, and ResolveIndex maps a back-count to a slot using this
    /// value.
    /// </summary>
    private int _operandCount;
    /// <summary>
    /// Scratch buffer shared by both string decoders; it only grows, and each decode copies the
    /// used part into a new string.
    /// </summary>
    private char[] _charBuffer;

    /// <summary>
    /// Leaves the buffer unset, so Reset or RestoreState has to supply data before any token is
    /// read.
    /// </summary>
    public PdfContentParser()
    {
        _operands = new ObjectReference2[OperandCapacity];
    }

    public PdfContentParser(IndirectObject source, nint data, uint length)
    {
        _source = source;
        _data = data;
        _length = length;
        _operands = new ObjectReference2[OperandCapacity];
    }

    public override long GetPosition()
    {
        return _length;
    }

    public override long GetLength()
    {
        return _position;
    }

    public override int PeekChar()
    {
        return Math.Min(_operands.Length, _operandCount);
    }

    #region Byte access

    /// <summary>
    /// Captures the buffer pointer, length and cursor so a nested parse can be undone with
    /// RestoreState; the operand ring is not part of the saved state.
    /// </summary>
    public ObjectHandle SaveState()
    {
        return new ObjectHandle(_data, _length, _position);
    }

    public void RestoreState(ObjectHandle state)
    {
        _data = state.Pointer;
        _length = state.Index;
        _position = state.Slot;
    }

    public nint CurrentPointer()
    {
        return PointerAt(_position);
    }

    public char CurrentChar()
    {
        return CharAt(_position);
    }

    public nint PointerAt(uint index)
    {
        return NumericHelper.OffsetPointer(_data, index);
    }

    /// <summary>
    /// Each byte becomes a char with the same value from 0 to 255, so a byte is never decoded as
    /// part of a multi-byte sequence.
    /// </summary>
    public char CharAt(uint index)
    {
        return (char)NativeInterop.ReadByteAt(PointerAt(index));
    }

    public void SetPosition(uint position)
    {
        _position = position;
    }

    public void Reset(nint data, uint length, uint position)
    {
        _data = data;
        _length = length;
        _position = position;
    }

    #endregion

    #region Operand readers

    public override void Advance()
    {
        _position = 0u;
    }

    /// <summary>
    /// Hands back the source object together with the current cursor and buffer length.
    /// </summary>
    public override IndirectObject ReadStreamData(out long position, out long length)
    {
        position = _position;
        length = _length;
        return _source;
    }

    /// <summary>
    /// Backs up over the "&lt;&lt;" so PageRef parses the whole dictionary; on success the cursor
    /// moves to where PageRef stopped, clamped to _length, and on error it stays just after the
    /// "&lt;&lt;".
    /// </summary>
    private string ReadNestedDictionary(PageRef page, out DictAtom dict)
    {
        // the scanner has already consumed the opening "<<"
        uint pos = _position - 2u;
        string error = page.ParseDictionary(Listener, _data, _length, ref pos, out dict);

        if (error == null)
            _position = Math.Min(pos, _length);

        return error;
    }

    /// <summary>
    /// Parses an inline image from the cursor, then calls SkipToEndOfData whether or not parsing
    /// succeeded. The scan therefore resumes after the next standalone "EI" even when PageRef
    /// stopped early. A null return means success; otherwise the error text from PageRef is
    /// returned.
    /// </summary>
    public override string ReadObjectValue(PageRef page, bool decodeImage, out PixMap image)
    {
        uint pos = _position;
        string error = page.ParseInlineImage(Listener, false, decodeImage, _data, _length, ref pos, out image);

        if (error == null)
            _position = Math.Min(pos, _length);

        SkipToEndOfData();

        return error;
    }

    /// <summary>
    /// Same flow as ReadObjectValue but for a dictionary: the cursor advances only on success, and
    /// SkipToEndOfData always runs afterwards.
    /// </summary>
    public override string ReadDictionary(PageRef page, out DictAtom dict)
    {
        uint pos = _position;
        string error = page.ParseDictionary(Listener, false, _data, _length, ref pos, out dict);

        if (error == null)
            _position = Math.Min(pos, _length);

        SkipToEndOfData();

        return error;
    }

    /// <summary>
    /// The number passed to TryGetNumber counts back from the newest operand, so 1 is the operand
    /// just before the operator.
    /// </summary>
    public override bool TryReadNumber(out double val)
    {
        return TryGetNumber(1, out val);
    }

    /// <summary>
    /// Reads the older operand first: for operands "10 20", val is 10 (back 2) and val2 is 20 (back
    /// 1).
    /// </summary>
    public override bool TryReadNumber(out double val, out double val2)
    {
        if (!TryGetNumber(2, out val))
        {
            val2 = 0.0;
            return false;
        }

        return TryGetNumber(1, out val2);
    }

    /// <summary>
    /// Takes back 3, then delegates so the two-number overload reads backs 2 and 1; the larger
    /// overloads chain the same way.
    /// </summary>
    public override bool TryReadNumber(out double val, out double val2, out double val3)
    {
        if (!TryGetNumber(3, out val))
        {
            val2 = val3 = 0.0;
            return false;
        }

        return TryReadNumber(out val2, out val3);
    }

    public override bool TryReadNumber(out double val, out double val2, out double val3, out double val4)
    {
        if (!TryGetNumber(4, out val))
        {
            val2 = val3 = val4 = 0.0;
            return false;
        }

        return TryReadNumber(out val2, out val3, out val4);
    }

    /// <summary>
    /// Reads backs 6 and 5, then the four-number overload reads 4 down to 1, so "1 0 0 1 50 60"
    /// yields val to val6 in that order.
    /// </summary>
    public override bool TryReadNumber(out double val, out double val2, out double val3, out double val4, out double val5, out double val6)
    {
        val2 = 0.0;
        if (!TryGetNumber(6, out val) ||
            !TryGetNumber(5, out val2))
        {
            val3 = val4 = val5 = val6 = 0.0;
            return false;
        }

        return TryReadNumber(out val3, out val4, out val5, out val6);
    }

    /// <summary>
    /// Reads every held operand as a number, oldest first, reusing vec when its length already
    /// matches. With no operands it sets vec to null and succeeds. At the first non-number it
    /// returns false and leaves vec partly filled.
    /// </summary>
    public override bool TryReadNumbers(ref double[] vec)
    {
        int n = Math.Min(_operands.Length, _operandCount);
        if (n <= 0)
        {
            vec = null;
            return true;
        }

        if (vec == null || vec.Length != n)
            vec = new double[n];

        for (int i = 0; i < n; i++)
        {
            if (!TryGetNumber(n - i, out vec[i]))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Expects an array as the second-to-last operand and a number as the last: "[3 2] 0" gives vec
    /// {3, 2} and mid 0. An empty array leaves vec null. An array whose closing ']' is not reached
    /// counts as a failure.
    /// </summary>
    public override bool TryReadNumberArray(out double[] vec, out double mid)
    {
        vec = null;
        if (!TryGetNumber(1, out mid))
            return false;

        List<double> list = null;
        bool eof = false;

        if (!ReadNumberList(ref eof, 2, ref list) || eof)
            return false;

        if (list != null)
            vec = list.ToArray();

        return true;
    }

    public override bool TryReadName(out string nameVal)
    {
        return TryGetName(1, out nameVal);
    }

    /// <summary>
    /// The name must be the older of the two operands, e.g. "/F1 12" gives "F1" and 12.
    /// </summary>
    public override bool TryReadNameAndNumber(out string nameVal, out double val)
    {
        if (!TryGetName(2, out nameVal))
        {
            val = 0.0;
            return false;
        }

        return TryGetNumber(1, out val);
    }

    /// <summary>
    /// When the newest operand is a name it is excluded from the numbers: "0.5 0.2 /P1" gives vec
    /// {0.5, 0.2} and val "P1". Without a trailing name, val is null and all held operands must be
    /// numbers. With no operands at all, vec becomes an empty array and the call succeeds.
    /// </summary>
    public override bool TryReadNumbersName(ref double[] vec, out string val)
    {
        int n = Math.Min(_operands.Length, _operandCount);
        int k = TryGetName(1, out val) ? n - 1 : n;

        if (vec == null || vec.Length != k)
            vec = new double[k];

        for (int i = 0; i < k; i++)
        {
            if (!TryGetNumber(n - i, out vec[i]))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Needs a name as the second-to-last operand and either a name or an inline dictionary as the
    /// last. Exactly one of nameVal and dict is set on success. A returned dictionary still belongs
    /// to its operand slot, and ClearOperands releases it at the start of the next ReadOperator.
    /// </summary>
    public override bool TryReadNamesAndDictionary(out string tag, out string nameVal, out DictAtom dict)
    {
        nameVal = null;
        dict = null;

        if (!TryGetName(2, out tag))
            return false;

        // the last operand is either a name or an inline dictionary
        int index;
        if (!ResolveIndex(1, out index))
            return false;

        switch (_operands[index].Owner)
        {
            case TokenKind.Name:
                if (_operands[index].Length <= 1)
                    return false;
                // Skips the leading '/' byte before decoding.
                nameVal = DecodeName(NativeInterop.ReadAnsiString(PointerAt((uint)(_operands[index].Offset + 1L)), _operands[index].Length - 1));
                break;

            case TokenKind.DictionaryStart:
                dict = _operands[index].Flags;
                if (dict == null)
                    return false;
                break;

            default:
                return false;
        }

        return true;
    }

    public override bool TryReadString(out string val)
    {
        return TryGetString(1, out val);
    }

    /// <summary>
    /// Two numbers followed by a string, e.g. "0 0 (Hi)" gives 0, 0 and "Hi"; a literal or a hex
    /// string is accepted.
    /// </summary>
    public override bool TryReadNumberPairAndString(out double val, out double val2, out string text)
    {
        val2 = 0.0;
        if (!TryGetNumber(3, out val) || !TryGetNumber(2, out val2))
        {
            text = null;
            return false;
        }

        return TryGetString(1, out text);
    }

    /// <summary>
    /// Reads the newest operand as an array mixing numbers and strings, e.g. "[(A) -120 (B)]" gives
    /// vec {NaN, -120, NaN} and args {"A", "B"}. It fails on any other element kind or when the
    /// closing ']' is not reached.
    /// </summary>
    public override bool TryReadNumberAndNameLists(out List<double> vec, out List<string> args)
    {
        vec = null;
        args = null;

        bool eof = false;

        if (!ReadNumbersAndStrings(ref eof, 1, ref vec, ref args) || eof)
            return false;

        return true;
    }

    #endregion

    #region Tokenizer

    /// <summary>
    /// Releases every dictionary still attached to an operand slot and nulls it, so no DictAtom
    /// outlives the operator it belonged to; it then empties the ring.
    /// </summary>
    public void ClearOperands()
    {
        int count = Math.Min(_operandCount, _operands.Length);
        for (int i = 0; i < count; i++)
        {
            if (_operands[i].Flags != null)
            {
                _operands[i].Flags.Release();
                _operands[i].Flags = null;
            }
        }
        _operandCount = 0;
    }

    /// <summary>
    /// Moves the cursor past the next "EI" that stands alone, meaning it is followed by a
    /// non-regular character or by the end of data. It returns true with the cursor right after the
    /// "I". It returns false when the data runs out first. Runs of regular characters are skipped
    /// whole, so the "EI" inside "xEI" or "EIX" is not taken as the marker.
    /// </summary>
    public bool SkipToEndOfData()
    {
        while (_position < _length)
        {
            char ch = CharAt(_position);

            // Any other byte is consumed; when it is regular, the rest of its run follows, and the
            // first non-regular byte after the run is consumed as well.
            if (ch != 'E')
            {
                _position++;

                // skip the rest of a run of regular characters
                while (IsRegularCharacter(ch))
                {
                    if (_position >= _length)
                        return false;

                    ch = CharAt(_position);
                    _position++;
                }
                continue;
            }

            // A lone 'E' as the final byte cannot start the marker, so the loop ends and the
            // method returns false.
            if (_position + 1u >= _length)
                break;

            ch = CharAt(_position + 1u);
            _position += 2u;

            if (ch != 'I')
            {
                while (IsRegularCharacter(ch))
                {
                    if (_position >= _length)
                        return false;

                    ch = CharAt(_position);
                    _position++;
                }
            }
            else
            {
                // "EI" at the very end of the data still counts as the marker.
                if (_position >= _length)
                    return true;

                ch = CharAt(_position);
                if (!IsRegularCharacter(ch))
                    return true;

                _position++;

                // "EI" followed by more regular characters is not the end marker
                do
                {
                    if (_position >= _length)
                        return false;

                    ch = CharAt(_position);
                    _position++;
                } while (IsRegularCharacter(ch));
            }
        }

        return false;
    }

    /// <summary>
    /// ReadNextToken already stores ordinary operands, so tokens come back here only for a short
    /// top-level keyword, the end of data or an invalid byte. End and Error are returned as
    /// operators. A keyword that LookupOperator does not map to a known operator is pushed as an
    /// operand, and scanning goes on.
    /// </summary>
    public override ContentOperator ReadOperator(PageRef page, out string name)
    {
        ClearOperands();

        // Tracks array depth across tokens; its Length records where the outermost '[' or '<<'
        // began, so PushToken can store a whole array as one operand.
        Span2 nesting = default(Span2);
        while (true)
        {
            uint start;
            TokenKind kind = ReadNextToken(page, out name, ref nesting, out start);

            ContentOperator op = ClassifyOperator(name, kind);
            ReportParseMessage(op, name);

            if (op != ContentOperator.NotAnOperator && op != ContentOperator.Unknown)
                return op;

            PushToken(kind, ref nesting, start, null);
        }
    }

    /// <summary>
    /// Scans tokens until one needs the caller's attention: a top-level keyword of at most three
    /// bytes, the end of data, or an invalid token. Longer keywords and every other top-level token
    /// are pushed as operands. Tokens inside an array are not pushed on their own; the closing ']'
    /// that brings the depth back to zero pushes the whole array.
    /// </summary>
    public TokenKind ReadNextToken(PageRef page, out string text, ref Span2 nesting, out uint start)
    {
        while (_position < _length)
        {
            DictAtom dict = null;
            TokenKind kind = ScanToken(ref nesting, true, _length, ref _position, out start);

            switch (kind)
            {
                case TokenKind.Operator:
                    if (nesting.Index <= 0 && _position - start <= 3u)
                    {
                        text = NativeInterop.ReadAnsiString(PointerAt(start), (int)(_position - start));
                        return kind;
                    }
                    break;

                case TokenKind.UnexpectedEnd:
                case TokenKind.EndOfData:
                    text = null;
                    return kind;

                case TokenKind.DictionaryStart:
                    // The dictionary is parsed at once by PageRef; a non-null text is its error
                    // message.
                    text = ReadNestedDictionary(page, out dict);
                    if (text != null)
                        return TokenKind.Invalid;

                    if (dict == null)
                    {
                        text = ManifestStrings.ResolveString(-42207413);
                        return TokenKind.Invalid;
                    }

                    // A dictionary nested inside an array is not kept as an operand of its own, so
                    // it is released right away.
                    if (nesting.Index > 0)
                        dict.Release();
                    break;

                case TokenKind.Invalid:
                    // For an invalid token, the cursor is still at its first byte, and up to 32
                    // bytes from there become the error text.
                    text = NativeInterop.ReadAnsiString(CurrentPointer(), (int)(_length - _position > 32u ? 32u : _length - _position));
                    return kind;
            }

            if (nesting.Index <= 0)
                PushToken(kind, ref nesting, start, dict);
        }

        start = _length;
        text = null;
        return TokenKind.EndOfData;
    }

    /// <summary>
    /// The operand store is a ring of fixed size. Below capacity, slots fill in order. Once full,
    /// _operandCount stays between the capacity and twice the capacity minus one, and the slot is
    /// _operandCount minus the capacity. With 33 slots, count 33 writes slot 0 and becomes 34;
    /// count 65 writes slot 32 and wraps back to 33.
    /// </summary>
    public void PushToken(TokenKind kind, ref Span2 span, uint start, DictAtom dict)
    {
        int slot;

        // the operand store is a ring buffer that keeps the most recent operands
        if (_operandCount < _operands.Length)
        {
            slot = _operandCount;
            _operandCount++;
        }
        else
        {
            slot = _operandCount - _operands.Length;
            _operandCount++;
            if (_operandCount >= 2 * _operands.Length)
                _operandCount -= _operands.Length;
        }

        long offset;
        if (kind == TokenKind.ArrayEnd)
        {
            // a closed array is stored as one operand starting at its '['
            offset = span.Length;
            kind = TokenKind.ArrayStart;
        }
        else if (kind == TokenKind.DictionaryStart)
        {
            // A dictionary operand starts at its "<<", which ScanToken recorded in span.Length.
            offset = span.Length;
        }
        else
        {
            // nesting.Offset is a base added to buffer positions; the spans built in this parser
            // start it at zero.
            offset = span.Offset + start;
        }

        _operands[slot].Owner = kind;
        _operands[slot].Offset = offset;
        // The operand runs from its start to the current cursor, so a closed array covers
        // everything from '[' through ']'.
        _operands[slot].Length = (int)(span.Offset + _position - offset);
        _operands[slot].Flags = dict;
    }

    /// <summary>
    /// Skips whitespace and '%' comments, then classifies the token by its first byte. It advances
    /// pos past the token and returns its kind, with start set to the token's first byte. At top
    /// level, an unknown first byte or a ']' with no open array is reported as Invalid without
    /// consuming anything.
    /// </summary>
    private TokenKind ScanToken(ref Span2 nesting, bool topLevel, uint end, ref uint pos, out uint start)
    {
        char ch;

        // skip whitespace and comments
        for (;;)
        {
            ch = CharAt(pos);
            if (!IsWhitespace(ch))
            {
                if (ch != '%')
                    break;

                // A comment runs to the next CR or LF; the shared increment below then steps past
                // that line break.
                do
                {
                    if (++pos >= end)
                    {
                        start = pos;
                        return TokenKind.EndOfData;
                    }
                    ch = CharAt(pos);
                } while (ch != '\r' && ch != '\n');
            }

            if (++pos >= end)
            {
                start = pos;
                return TokenKind.EndOfData;
            }
        }

        start = pos;

        TokenKind kind;
        bool known = ClassifyToken(ch, out kind);
        if (topLevel && (!known || kind == TokenKind.ArrayEnd) && nesting.Index <= 0)
            return TokenKind.Invalid;

        switch (kind)
        {
            // Parentheses nest, so "(a(b)c)" is one token. A backslash causes the following byte
            // to be skipped, so an escaped ')' does not close the string. pos ends just after the
            // final ')'.
            case TokenKind.LiteralString:
                int depth = 1;
                while (true)
                {
                    if (++pos >= end)
                        return TokenKind.UnexpectedEnd;

                    ch = CharAt(pos);
                    if (ch == ')' && --depth <= 0)
                        break;

                    if (ch == '\\')
                    {
                        if (++pos >= end)
                            return TokenKind.UnexpectedEnd;
                        continue;
                    }

                    if (ch == '(')
                        depth++;
                }
                pos++;
                return kind;

            case TokenKind.HexString:
                if (++pos >= end)
                    return TokenKind.UnexpectedEnd;

                ch = CharAt(pos);
                // "<<" opens a dictionary rather than a hex string; its start is recorded in
                // nesting.Length when outside any array so PushToken can locate it.
                if (ch == '<')
                {
                    pos++;
                    if (nesting.Index <= 0)
                        nesting.Length = nesting.Offset + start;
                    return TokenKind.DictionaryStart;
                }

                while (ch != '>')
                {
                    if (++pos >= end)
                        return TokenKind.UnexpectedEnd;
                    ch = CharAt(pos);
                }
                pos++;
                return kind;

            // Only the outermost '[' records its start, so nested arrays stay inside one operand.
            case TokenKind.ArrayStart:
                pos++;
                if (nesting.Index <= 0)
                    nesting.Length = nesting.Offset + start;
                nesting.Index++;
                return kind;

            case TokenKind.ArrayEnd:
                pos++;
                nesting.Index--;
                return kind;

            // Numbers, names and keywords all run until the first non-regular byte.
            default:
                while (++pos < end && IsRegularCharacter(CharAt(pos)))
                {
                }
                return kind;
        }
    }

    internal bool TryGetOperand(int back, out ObjectReference2 operand)
    {
        int index;
        if (!ResolveIndex(back, out index))
        {
            operand = default(ObjectReference2);
            return false;
        }

        operand = _operands[index];
        return true;
    }

    /// <summary>
    /// back 1 is the newest operand. Without wrap, count 5 and back 2 give index 3. After wrapping,
    /// count 34 and back 1 give 34 - 1 = 33, which is not below 33, so the index becomes 0, the
    /// slot PushToken last wrote. Fails only when _operandCount is below back.
    /// </summary>
    internal bool ResolveIndex(int back, out int index)
    {
        if (_operandCount < back)
        {
            index = 0;
            return false;
        }

        index = _operandCount - back < _operands.Length ? _operandCount - back : _operandCount - back - _operands.Length;
        return true;
    }

    private bool TryGetNumber(int back, out double val)
    {
        int index;
        if (!ResolveIndex(back, out index) || _operands[index].Owner != TokenKind.Number)
        {
            val = 0.0;
            return false;
        }

        return double.TryParse(NativeInterop.ReadAnsiString(PointerAt((uint)_operands[index].Offset), _operands[index].Length), NumberStyle, NumberFormatInfo.InvariantInfo, out val);
    }

    private bool TryGetName(int back, out string nameVal)
    {
        int index;
        // A name must be longer than its '/' alone.
        if (!ResolveIndex(back, out index) || _operands[index].Owner != TokenKind.Name || _operands[index].Length <= 1)
        {
            nameVal = null;
            return false;
        }

        nameVal = DecodeName(NativeInterop.ReadAnsiString(PointerAt((uint)(_operands[index].Offset + 1L)), _operands[index].Length - 1));
        return true;
    }

    /// <summary>
    /// Strips the delimiters: "(" and ")" for literal strings, "&lt;" and "&gt;" for hex strings.
    /// Fewer than two bytes, or any other operand kind, fails.
    /// </summary>
    private bool TryGetString(int back, out string text)
    {
        int index;
        if (!ResolveIndex(back, out index) || _operands[index].Length < 2)
        {
            text = null;
            return false;
        }

        if (_operands[index].Owner == TokenKind.LiteralString)
            return DecodeLiteralString((uint)_operands[index].Offset + 1u, _operands[index].Length - 2, out text);

        if (_operands[index].Owner == TokenKind.HexString)
            return DecodeHexString((uint)_operands[index].Offset + 1u, _operands[index].Length - 2, out text);

        text = null;
        return false;
    }

    /// <summary>
    /// Decodes literal string escapes into _charBuffer, never producing more chars than input
    /// bytes. A bare CR or a CRLF becomes '\n'. A backslash before a line break joins the lines.
    /// "\101" gives 'A' (octal 101 = 65). An unknown escape such as "\q" drops both bytes, and a
    /// trailing lone backslash ends the text.
    /// </summary>
    private bool DecodeLiteralString(uint start, int count, out string text)
    {
        if (count <= 0)
        {
            text = string.Empty;
            return true;
        }

        if (_charBuffer == null || _charBuffer.Length < count)
            _charBuffer = new char[count];

        int used = 0;
        uint end = start + (uint)count;

        for (uint i = start; i < end; i++)
        {
            char ch = CharAt(i);

            if (ch == '\r')
            {
                // line ends are normalized to '\n'
                if (i + 1u < end && CharAt(i + 1u) == '\n')
                    i++;
                ch = '\n';
            }
            else if (ch == '\\')
            {
                if (++i >= end)
                    break;

                ch = CharAt(i);
                switch (ch)
                {
                    case 'n':
                        ch = '\n';
                        break;
                    case 'r':
                        ch = '\r';
                        break;
                    case 't':
                        ch = '\t';
                        break;
                    case 'b':
                        ch = '\b';
                        break;
                    case 'f':
                        ch = '\f';
                        break;
                    case '(':
                    case ')':
                    case '\\':
                        break;

                    case '\n':
                        continue;

                    case '\r':
                        if (i + 1u < end && CharAt(i + 1u) == '\n')
                            i++;
                        continue;

                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                        // up to three octal digits
                        int code = ch - '0';
                        for (int digits = 1; digits < 3 && i + 1u < end; digits++)
                        {
                            char next = CharAt(i + 1u);
                            if (next < '0' || next > '7')
                                break;

                            code = code * 8 + (next - '0');
                            i++;
                        }
                        ch = (char)code;
                        break;

                    default:
                        continue;
                }
            }

            _charBuffer[used++] = ch;
        }

        text = new string(_charBuffer, 0, used);
        return true;
    }

    /// <summary>
    /// Pairs hex digits into chars and ignores every non-hex byte, such as whitespace. Two digits
    /// per char means (count + 1) / 2 slots always suffice. For example "4F6" gives 0x4F = 79, and
    /// the lone 6 gives 0x60 = 96.
    /// </summary>
    private bool DecodeHexString(uint start, int count, out string text)
    {
        if (count <= 0)
        {
            text = string.Empty;
            return true;
        }

        int capacity = (count + 1) / 2;
        if (_charBuffer == null || _charBuffer.Length < capacity)
            _charBuffer = new char[capacity];

        int used = 0;
        bool high = false;
        int highValue = 0;

        for (uint i = start, end = start + (uint)count; i < end; i++)
        {
            char ch = CharAt(i);
            int digit;

            if (ch >= '0' && ch <= '9')
                digit = ch - '0';
            else if (ch >= 'A' && ch <= 'F')
                digit = ch - 'A' + 10;
            else if (ch >= 'a' && ch <= 'f')
                digit = ch - 'a' + 10;
            else
                continue;

            high = !high;
            if (high)
                highValue = 16 * digit;
            else
                _charBuffer[used++] = (char)(digit + highValue);
        }

        // an odd number of digits behaves as if followed by '0'
        if (high)
            _charBuffer[used++] = (char)highValue;

        text = new string(_charBuffer, 0, used);
        return true;
    }

    /// <summary>
    /// These overloads take an operand whose offset is measured from another origin; subtracting
    /// basis converts it into an index into the current buffer.
    /// </summary>
    internal bool TryParseNumber(long basis, ref ObjectReference2 operand, out double val)
    {
        return double.TryParse(NativeInterop.ReadAnsiString(PointerAt((uint)(operand.Offset - basis)), operand.Length), NumberStyle, NumberFormatInfo.InvariantInfo, out val);
    }

    internal bool TryParseName(long basis, ref ObjectReference2 operand, out string nameVal)
    {
        // Assumes a leading '/' and does not check the operand length, unlike TryGetName.
        nameVal = DecodeName(NativeInterop.ReadAnsiString(PointerAt((uint)(operand.Offset - basis + 1L)), operand.Length - 1));
        return true;
    }

    internal bool DecodeLiteralString(long basis, ref ObjectReference2 operand, out string text)
    {
        return DecodeLiteralString((uint)(operand.Offset - basis) + 1u, operand.Length - 2, out text);
    }

    internal bool DecodeHexString(long basis, ref ObjectReference2 operand, out string text)
    {
        return DecodeHexString((uint)(operand.Offset - basis) + 1u, operand.Length - 2, out text);
    }

    /// <summary>
    /// The operand must be a whole array as stored by PushToken.
    /// </summary>
    private bool ReadNumberList(ref bool eof, int back, ref List<double> list)
    {
        int index;
        if (!ResolveIndex(back, out index) || _operands[index].Owner != TokenKind.ArrayStart)
            return false;

        return ReadNumberList(0L, ref eof, ref _operands[index], ref list);
    }

    /// <summary>
    /// Scans from just after the '[' up to the operand's end, clamped to _length. When eof comes in
    /// true, scanning starts at buffer position 0 instead. eof comes back false when the closing
    /// ']' is found. It comes back true when the data ends first. Any element other than a number
    /// fails, so "[3 2]" gives {3, 2} but "[3 [2]]" fails.
    /// </summary>
    internal bool ReadNumberList(long basis, ref bool eof, ref ObjectReference2 operand, ref List<double> list)
    {
        uint pos = eof ? 0u : (uint)(operand.Offset - basis) + 1u;

        long stop = operand.Offset + operand.Length - basis;
        uint end = stop <= _length ? (uint)stop : _length;

        Span2 nesting = default(Span2);
        // Starting at depth 1 matches having already passed the opening '['.
        nesting.Index = 1;

        while (pos < end)
        {
            uint start;
            TokenKind kind = ScanToken(ref nesting, false, end, ref pos, out start);

            if (kind != TokenKind.Number)
            {
                if (kind == TokenKind.ArrayEnd)
                {
                    eof = false;
                    return true;
                }
                if (kind == TokenKind.EndOfData)
                {
                    eof = true;
                    return true;
                }
                return false;
            }

            double val;
            if (!double.TryParse(NativeInterop.ReadAnsiString(PointerAt(start), (int)(pos - start)), NumberStyle, NumberFormatInfo.InvariantInfo, out val))
                return false;

            if (list == null)
                list = new List<double>();
            list.Add(val);
        }

        eof = true;
        return true;
    }

    private bool ReadNumbersAndStrings(ref bool eof, int back, ref List<double> vec, ref List<string> args)
    {
        int index;
        if (!ResolveIndex(back, out index) || _operands[index].Owner != TokenKind.ArrayStart)
            return false;

        return ReadNumbersAndStrings(0L, ref eof, ref _operands[index], ref vec, ref args);
    }

    /// <summary>
    /// Same scan as ReadNumberList, but strings are allowed too. Each string is decoded into args
    /// and marked in vec by NaN, so vec keeps the element order while args keeps the texts in the
    /// same order.
    /// </summary>
    internal bool ReadNumbersAndStrings(long basis, ref bool eof, ref ObjectReference2 operand, ref List<double> vec, ref List<string> args)
    {
        uint pos = eof ? 0u : (uint)(operand.Offset - basis) + 1u;

        long stop = operand.Offset + operand.Length - basis;
        uint end = stop <= _length ? (uint)stop : _length;

        Span2 nesting = default(Span2);
        nesting.Index = 1;

        while (pos < end)
        {
            uint start;
            TokenKind kind = ScanToken(ref nesting, false, end, ref pos, out start);

            double val;
            string text;

            switch (kind)
            {
                case TokenKind.EndOfData:
                    eof = true;
                    return true;

                case TokenKind.Number:
                    text = NativeInterop.ReadAnsiString(PointerAt(start), (int)(pos - start));
                    if (!double.TryParse(text, NumberStyle, NumberFormatInfo.InvariantInfo, out val))
                        return false;
                    break;

                case TokenKind.LiteralString:
                    // A token shorter than two bytes cannot hold both delimiters and is treated as
                    // a failure.
                    if (pos < start + 2u || !DecodeLiteralString(start + 1u, (int)(pos - start) - 2, out text))
                        return false;

                    if (args == null)
                        args = new List<string>();
                    args.Add(text);

                    // strings are marked in the number list with NaN
                    val = double.NaN;
                    break;

                case TokenKind.HexString:
                    if (pos < start + 2u || !DecodeHexString(start + 1u, (int)(pos - start) - 2, out text))
                        return false;

                    if (args == null)
                        args = new List<string>();
                    args.Add(text);

                    val = double.NaN;
                    break;

                case TokenKind.ArrayEnd:
                    eof = false;
                    return true;

                default:
                    return false;
            }

            if (vec == null)
                vec = new List<double>();
            vec.Add(val);
        }

        eof = true;
        return true;
    }

    /// <summary>
    /// Maps a token kind to an operator: only keyword tokens are looked up by name, the end of data
    /// or an unclosed token becomes End, and an invalid token becomes Error.
    /// </summary>
    internal static ContentOperator ClassifyOperator(string name, TokenKind kind)
    {
        switch (kind)
        {
            case TokenKind.Operator:
                return LookupOperator(name);

            case TokenKind.UnexpectedEnd:
            case TokenKind.EndOfData:
                return ContentOperator.End;

            case TokenKind.Invalid:
                return ContentOperator.Error;

            default:
                return ContentOperator.NotAnOperator;
        }
    }

    #endregion
}

/// <summary>
/// Calls a reflected method on a fixed target through a binder, keeping the binding the binder
/// returns between calls.
/// </summary>
internal sealed class CachedInvoker
{
    internal readonly ProxyBase Binder;
    internal readonly object Target;
    internal readonly MethodInfo Method;

    private BindingCache _binding;

    public CachedInvoker(ProxyBase binder, object target, MethodInfo method)
    {
        Binder = binder;
        Target = target;
        Method = method;

        RefreshBinding();
    }

    /// <summary>
    /// Passes the previous binding back to InvokeOnce and stores whatever it returns, so the binder
    /// decides whether the binding is reused or rebuilt.
    /// </summary>
    private void RefreshBinding()
    {
        _binding = Binder.InvokeOnce(_binding, Target, Method, true);
    }

    /// <summary>
    /// Refreshes the binding, packs the three arguments into an object array and casts the result
    /// to TResult; the status returned by Execute is ignored. By C# rules, a result of another type
    /// throws on the cast, as does null when TResult is a value type.
    /// </summary>
    public TResult Invoke<T1, T2, T3, TResult>(T1 a, T2 b, T3 c)
    {
        RefreshBinding();

        int status;
        return (TResult)Binder.Execute(_binding, Target, Method, new object[] { a, b, c }, out status);
    }
}
