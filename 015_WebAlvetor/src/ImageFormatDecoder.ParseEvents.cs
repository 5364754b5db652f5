/*
 * Checks the events a token reader raises while it walks a document (header, first and last
 * buffers, indirect objects, streams, tokens, real numbers, markers and expected dictionary
 * entries) and records what it finds as errors or warnings. How strict it is depends on `format`,
 * through the ErrorReporter predicates, and on IsConformanceCheck. Many checks run only in the
 * strict kinds or in conformance mode, and they report under a strict or plain reporter to match.
 * AddError and AddWarning append to dirtyEntries and pendingTiles, which CopyErrorsTo and
 * CopyWarningsTo hand to callers, and nothing is recorded while isEnabled is true. OnHeader stores
 * the version in origin and may rebuild allowedFlags from it, and most handlers pass the event on
 * to the base reader after their own checks.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;

internal sealed partial class ImageFormatDecoder : TokenReaderBase
{
    public bool IsFirstKind()
    {
        return ErrorReporter.IsFirst(format);
    }

    public bool IsSecondKind()
    {
        return ErrorReporter.IsSecond(format);
    }

    /// <summary>
    /// True when `format` passes either the first or the second ErrorReporter test. Most of the
    /// strict-only checks below use this to pick a strict reporter over a plain one.
    /// </summary>
    public bool IsAnyKind()
    {
        return ErrorReporter.IsFirst(format) || ErrorReporter.IsSecond(format);
    }

    public bool IsThirdKind()
    {
        return ErrorReporter.IsThirdA(format) || ErrorReporter.IsThirdB(format);
    }

    public bool IsFourthKind()
    {
        return ErrorReporter.IsFourthA(format) || ErrorReporter.IsFourthB(format);
    }

    /// <summary>
    /// Returns isEnabled. While it is true, AddError, AddWarning and their formatted variants all
    /// return without recording anything.
    /// </summary>
    protected bool IsMuted()
    {
        return isEnabled;
    }

    protected void SetMuted(bool value)
    {
        isEnabled = value;
    }

    /// <summary>
    /// Returns hasAlpha, which OnData sets when the declared version entry is at least 1.0 and
    /// below 2.0.
    /// </summary>
    protected bool IsFlagged()
    {
        return hasAlpha;
    }

    protected void SetFlagged(bool value)
    {
        hasAlpha = value;
    }

    /// <summary>
    /// Adds width-specific limit flags to the general ones asked for, based on the header version
    /// in origin. For version 1.4 with RealLimits it adds FixedRealLimits, for 1.5
    /// SingleRealLimits, and for 1.6 or 2.x SingleRealLimits, plus WideIntegerLimits when
    /// IntegerLimits is set.
    /// </summary>
    private LimitFlags AdjustFlags(LimitFlags flags)
    {
        // When a format is chosen, or the stored major version is below 1, the flags come back
        // unchanged.
        if (format != OutputOptions.None || origin.Major < 1)
        {
            return flags;
        }

        // From version 1.6 on, and for any major above 1, only the real and integer flags get
        // widened, and the string and name flags are left as they are.
        if (origin.Major > 1 || origin.Minor >= 6)
        {
            if ((flags & LimitFlags.RealLimits) != 0)
            {
                flags |= LimitFlags.SingleRealLimits;
            }

            if ((flags & LimitFlags.IntegerLimits) != 0)
            {
                flags |= LimitFlags.WideIntegerLimits;
            }
        }
        else
        {
            if ((flags & LimitFlags.RealLimits) != 0)
            {
                // Before minor 5 the real limits are fixed-range, and from minor 5 they are single
                // precision. For example, origin 1.4 gives FixedRealLimits and 1.5 gives
                // SingleRealLimits.
                flags = flags | (origin.Minor >= 5 ? LimitFlags.SingleRealLimits : LimitFlags.FixedRealLimits);
            }

            if ((flags & LimitFlags.IntegerLimits) != 0)
            {
                // Versions below 1.6 also get narrow integer, short string and short name limits,
                // each added only when its general flag was asked for.
                flags |= LimitFlags.NarrowIntegerLimits;
            }

            if ((flags & LimitFlags.StringLimits) != 0)
            {
                flags |= LimitFlags.ShortStringLimits;
            }

            if ((flags & LimitFlags.NameLimits) != 0)
            {
                flags |= LimitFlags.ShortNameLimits;
            }
        }

        return flags;
    }

    protected int GetPendingCount()
    {
        return frameQueue.Count;
    }

    protected void ClearPending()
    {
        frameQueue.Clear();
    }

    protected CacheEntry PeekPending()
    {
        return frameQueue.Peek();
    }

    protected CacheEntry DequeuePending()
    {
        return frameQueue.Dequeue();
    }

    /// <summary>
    /// Skips an entry that is already queued. Contains scans the whole queue, so each call costs
    /// time in line with the queue length.
    /// </summary>
    protected void EnqueuePending(CacheEntry entry)
    {
        if (!frameQueue.Contains(entry))
        {
            frameQueue.Enqueue(entry);
        }
    }

    /// <summary>
    /// With allowDuplicate true the entry is always enqueued, even when the queue already holds it.
    /// </summary>
    protected void EnqueuePending(CacheEntry entry, bool allowDuplicate)
    {
        if (allowDuplicate || !frameQueue.Contains(entry))
        {
            frameQueue.Enqueue(entry);
        }
    }

    /// <summary>
    /// Appends the Text of each recorded error, in the order recorded, after what target already
    /// holds. Capacity grows at most once, before the loop, so the adds do not reallocate.
    /// </summary>
    public void CopyErrorsTo(List<string> target)
    {
        if (target.Capacity < target.Count + dirtyEntries.Count)
        {
            target.Capacity = target.Count + dirtyEntries.Count;
        }

        for (int index = 0; index < dirtyEntries.Count; index++)
        {
            target.Add(dirtyEntries[index].Text);
        }
    }

    /// <summary>
    /// Same as CopyErrorsTo, but it reads the warning list pendingTiles.
    /// </summary>
    public void CopyWarningsTo(List<string> target)
    {
        if (target.Capacity < target.Count + pendingTiles.Count)
        {
            target.Capacity = target.Count + pendingTiles.Count;
        }

        for (int index = 0; index < pendingTiles.Count; index++)
        {
            target.Add(pendingTiles[index].Text);
        }
    }

    /// <summary>
    /// Wraps the record's table in an AtomTable bound to this decoder, so lookups through the
    /// reader can reach back to the decoder.
    /// </summary>
    protected IAtomTable CreateReader(ChangeRecord record)
    {
        return new AtomTable(this, record.GetTable());
    }

    /// <summary>
    /// Formats with the provider from GetInvariantCulture rather than the current culture.
    /// </summary>
    private static string FormatMessage(string format, params object[] args)
    {
        return String.Format(GetInvariantCulture(), format, args);
    }

    private static string FormatNumber(double value)
    {
        return value.ToString(GetInvariantNumberFormat());
    }

    /// <summary>
    /// Maps the reporter's level to a prefix string, and returns null for any other level so that
    /// callers add no prefix. Level-2 reporters share the level-3 string when IsSecondKind holds,
    /// and otherwise get a string of their own.
    /// </summary>
    private string GetPrefixFor(ErrorReporter reporter)
    {
        switch (reporter.Level)
        {
            case OutputOptions.Level1A:
            case OutputOptions.Level1B:
                return StringTable.Get(1990297662);
            case OutputOptions.Level2A:
            case OutputOptions.Level2B:
            case OutputOptions.Level2U:
                return IsSecondKind() ? StringTable.Get(1990297692) : StringTable.Get(1990297677);
            case OutputOptions.Level3A:
            case OutputOptions.Level3B:
            case OutputOptions.Level3U:
                return StringTable.Get(1990297692);
        }

        return null;
    }

    private string ComposeMessage(ErrorReporter reporter, string message)
    {
        // A null prefix means the message is returned as it is, with no clause attached.
        string text = GetPrefixFor(reporter);
        if (text != null)
        {
            return text + reporter.Clause + StringTable.Get(1990520718) + message;
        }

        return message;
    }

    /// <summary>
    /// Builds the item from the raw text first, then reuses `message` to hold the prefix. That
    /// prefix is the label alone, the level prefix alone, or label + separator + level prefix. With
    /// label "A" and level prefix "P" it becomes "A", separator, "P", and AddPrefix attaches it
    /// together with the reporter's clause.
    /// </summary>
    private void AddError(ErrorReporter reporter, string message)
    {
        if (!isEnabled)
        {
            ConfigTables.CacheItem item = ConfigTables.CreateItem(message);
            message = GetPrefixFor(reporter);
            if (label != null)
            {
                message = ((message == null) ? label : (label + StringTable.Get(1990201348) + message));
            }

            // When there is neither a label nor a level prefix, the item is stored without a
            // prefix.
            if (message != null)
            {
                ConfigTables.AddPrefix(ref item, message, reporter.Clause, StringTable.Get(1990201348));
            }

            dirtyEntries.Add(item);
        }
    }

    internal void AddFormattedError(ErrorReporter reporter, string format, params object[] args)
    {
        // The muted test comes before formatting, so no format work is done while recording is
        // off.
        if (!isEnabled)
        {
            AddError(reporter, FormatMessage(format, args));
        }
    }

    /// <summary>
    /// Warnings carry only the label as a prefix and pass a null clause, because they have no
    /// reporter.
    /// </summary>
    private void AddWarning(string message)
    {
        if (!isEnabled)
        {
            ConfigTables.CacheItem item = ConfigTables.CreateItem(message);
            if (label != null)
            {
                ConfigTables.AddPrefix(ref item, label, null, StringTable.Get(1990201348));
            }

            pendingTiles.Add(item);
        }
    }

    internal void AddFormattedWarning(string format, params object[] args)
    {
        if (!isEnabled)
        {
            AddWarning(FormatMessage(format, args));
        }
    }

    private void ReportBadObject(ParseContext context, string detail)
    {
        // The separator string is passed only when detail is non-empty, and a null detail becomes
        // an empty string. The format therefore always receives four arguments: number,
        // generation, separator and detail.
        AddFormattedError(ErrorReporter.General(), StringTable.Get(1990297699), context.Number, context.Generation, string.IsNullOrEmpty(detail) ? string.Empty : StringTable.Get(1990514570), detail ?? string.Empty);
    }

    public override void ReportBadObject(ParseContext context)
    {
        ReportBadObject(context, null);
    }

    /// <summary>
    /// Checks the header values in a fixed order. The version checks form one else-if chain, so at
    /// most one version message is recorded per call.
    /// </summary>
    public override void OnHeader(ulong hcID, int vers, int cmlt, bool versionChecked)
    {
        // For a ulong this test matches only ulong.MaxValue.
        if (hcID >= ulong.MaxValue)
        {
            AddFormattedError(ErrorReporter.General(), StringTable.Get(1990297753));
        }
        else if (hcID != 0L && (IsAnyKind() || IsConformanceCheck()))
        {
            // A non-zero hcID is reported only in a strict kind or in conformance mode, and under
            // the strict header reporter when a strict kind is active.
            AddFormattedError(IsAnyKind() ? ErrorReporter.StrictHeader() : ErrorReporter.Header(), StringTable.Get(1990297787), hcID);
        }

        // Major 1 is always accepted, and major 2 only outside the strict kinds. Any other major
        // is reported with a message chosen by which part is negative. For example, 3.0 reports
        // both numbers, and a negative vers reports neither.
        if (vers != 1 && (vers != 2 || IsAnyKind()))
        {
            if (vers < 0)
            {
                AddError(IsAnyKind() ? ErrorReporter.StrictHeader() : ErrorReporter.General(), StringTable.Get(1990299513));
            }
            else if (cmlt < 0)
            {
                AddError(IsAnyKind() ? ErrorReporter.StrictHeader() : ErrorReporter.General(), String.Format(GetInvariantNumberFormat(), StringTable.Get(1990299449), vers));
            }
            else
            {
                AddError(IsAnyKind() ? ErrorReporter.StrictHeader() : ErrorReporter.General(), String.Format(GetInvariantNumberFormat(), StringTable.Get(1990297854), vers, cmlt));
            }
        }
        else if (cmlt < 0)
        {
            // A negative minor with an accepted major is always reported, whatever the strictness.
            AddError(IsAnyKind() ? ErrorReporter.StrictHeader() : ErrorReporter.General(), StringTable.Get(1990299568));
        }
        else if (cmlt > 7 && IsAnyKind())
        {
            // In the strict kinds a minor above 7 is reported even for an accepted major, so 1.8
            // fails there while 1.7 passes.
            AddError(ErrorReporter.StrictHeader(), String.Format(GetInvariantNumberFormat(), StringTable.Get(1990299637), vers, cmlt));
        }
        else if (!versionChecked && IsAnyKind())
        {
            // A version that was not checked is flagged only in the strict kinds, and only when no
            // earlier version message fired.
            AddError(ErrorReporter.StrictHeader(), StringTable.Get(1990299190));
        }

        // origin is stored even after a version error, with -1 as its third part. AdjustFlags
        // reads origin just below, so this assignment has to come first.
        origin = new ObjectId(vers, cmlt, -1);
        if (format == OutputOptions.None)
        {
            // The flags are rebuilt from initialFlags each time rather than added to, so a second
            // header does not stack widened flags.
            allowedFlags = (long)AdjustFlags((LimitFlags)initialFlags);
        }
    }

    public override void OnBegin(IntPtr buf, ulong bufLen)
    {
        // The start-buffer checks run only in a strict kind or in conformance mode, and each check
        // is skipped once an earlier one fails.
        if (IsAnyKind() || IsConformanceCheck())
        {
            if (buf == IntPtr.Zero)
            {
                AddError(IsAnyKind() ? ErrorReporter.StrictHeader() : ErrorReporter.Header(), StringTable.Get(1990299266));
            }
            else if (bufLen < 5uL)
            {
                // At least five bytes are needed: one fixed byte followed by the four bytes tested
                // below.
                AddFormattedError(IsAnyKind() ? ErrorReporter.StrictHeader() : ErrorReporter.Header(), StringTable.Get(1990299320), bufLen);
            }
            else if (NativeMemory.ReadByte(buf) != 37)
            {
                AddError(IsAnyKind() ? ErrorReporter.StrictHeader() : ErrorReporter.Header(), StringTable.Get(1990298902));
            }
            else if ((NativeMemory.ReadUInt32(buf, 1) & 0x80808080L) != 2155905152L)
            {
                AddError(IsAnyKind() ? ErrorReporter.StrictHeader() : ErrorReporter.Header(), StringTable.Get(1990298982));
            }
        }
    }

    /// <summary>
    /// Checks the final buffer: it must not be null, must hold at least five bytes and must start
    /// with five fixed bytes. These three failures are always errors, whatever the strictness.
    /// </summary>
    public override void OnFinish(IntPtr buf, ulong bufLen)
    {
        if (buf == IntPtr.Zero)
        {
            AddError(ErrorReporter.General(), StringTable.Get(1990299089));
        }
        else if (bufLen < 5uL)
        {
            AddError(ErrorReporter.General(), StringTable.Get(1990298638));
        }
        else if (NativeMemory.ReadByte(buf) != 37 || NativeMemory.ReadByte(buf, 1) != 37 || NativeMemory.ReadByte(buf, 2) != 69 || NativeMemory.ReadByte(buf, 3) != 79 || NativeMemory.ReadByte(buf, 4) != 70)
        {
            AddError(ErrorReporter.General(), StringTable.Get(1990298687));
        }
        else if (bufLen > 7 || (bufLen > 5 && NativeMemory.ReadByte(buf, 5) != 10 && (NativeMemory.ReadByte(buf, 5) != 13 || (bufLen > 6 && NativeMemory.ReadByte(buf, 6) != 10))))
        {
            // The same trailing issue is a strict error, a conformance error or only a warning,
            // tested in that order, with the first match returning.
            if (IsAnyKind())
            {
                AddError(ErrorReporter.StrictTrailer(), StringTable.Get(1990298733));
                return;
            }

            if (IsConformanceCheck())
            {
                AddError(ErrorReporter.Trailer(), StringTable.Get(1990298733));
                return;
            }

            AddWarning(StringTable.Get(1990298733));
        }
    }

    public override void OnReset(IntPtr buffer)
    {
        // The buffer must start with nine fixed bytes, and the tenth must not be a word byte, so a
        // longer word that merely begins with the keyword fails. The buffer's length is not
        // checked here.
        if (NativeMemory.ReadByte(buffer) != 115 || NativeMemory.ReadByte(buffer, 1) != 116 || NativeMemory.ReadByte(buffer, 2) != 97 || NativeMemory.ReadByte(buffer, 3) != 114 || NativeMemory.ReadByte(buffer, 4) != 116 || NativeMemory.ReadByte(buffer, 5) != 120 || NativeMemory.ReadByte(buffer, 6) != 114 || NativeMemory.ReadByte(buffer, 7) != 101 || NativeMemory.ReadByte(buffer, 8) != 102 || IsWordByte(NativeMemory.ReadByte(buffer, 9)))
        {
            AddError(ErrorReporter.General(), StringTable.Get(1990298819));
        }
    }

    public override void OnObject(ulong iend, AtomDictionary withDeclaration, bool asTrailer)
    {
        // The count stops rising once it reaches 3. Trailer calls without a declaration are not
        // counted.
        if (firstKeyCount <= 2 && ((object)withDeclaration != null || !asTrailer))
        {
            firstKeyCount++;
        }

        if ((object)withDeclaration != null)
        {
            // The first looked-up entry is kept as a non-blank atom, and the flag records whether
            // the second entry is present at all.
            Atom atom = NotBlankAtom(withDeclaration[StringTable.Get(1990488045)]);
            bool flag = !IsMissingAtom(withDeclaration[StringTable.Get(1990488031)]);
            if (asTrailer)
            {
                firstKeyAtom = atom;
                firstKeyFlag = flag;
            }

            // Keeps the values from the lowest iend seen, and a lowestOffset of zero or less means
            // none has been seen yet. For example, calls with iend 500 and then 200 leave endAtom
            // from the 200 call.
            if (lowestOffset <= 0 || iend < lowestOffset)
            {
                lowestOffset = iend;
                endAtom = atom;
                hasEnd = flag;
            }

            // The base reader is told only when a declaration exists.
            base.OnObject(iend, withDeclaration, asTrailer);
        }
    }

    public override void OnStream(ulong iend, ContentStream atm, bool asTrailer)
    {
        // Counts with the same rule as firstKeyCount, and also stops at 3.
        if (height <= 2 && (atm != null || !asTrailer))
        {
            height++;
        }

        if (atm != null)
        {
            hasStreamObject = true;
            AtomDictionary dictionary = (AtomDictionary)atm.Value;
            Atom atom = NotBlankAtom(dictionary[StringTable.Get(1990488045)]);
            bool flag = !IsMissingAtom(dictionary[StringTable.Get(1990488031)]);
            if (asTrailer)
            {
                lastKeyAtom = atom;
                hasMark = flag;
            }
            else if (markValue <= 0 || iend < markValue)
            {
                markValue = iend;
                minOffsetAtom = atom;
                hasTail = flag;
            }

            // hasStreamObject stays set once any stream arrives, and the base is called only for a
            // non-null stream.
            base.OnStream(iend, atm, asTrailer);
        }
    }

    public override void OnSpan(IntPtr i, ulong ilen, int hpos, int vpos)
    {
        // A length above long.MaxValue is reported and clamped, so the signed cursor arithmetic
        // below stays in range.
        long length = (long)ilen;
        if (ilen > 9223372036854775807L)
        {
            AddError(ErrorReporter.General(), StringTable.Get(1990296511));
            length = 9223372036854775807L;
        }

        if (IsConformanceCheck())
        {
            long pos = 0L;
            // In conformance mode the byte returned by ReadWord must be 32, the cursor must
            // advance, and the next byte must be a word byte; failing any of these is one error.
            if (ReadWord(i, length, ref pos) != 32 || !AdvanceCursor(length, ref pos) || !IsWordByte(ReadByteAt(i, pos)))
            {
                AddError(ErrorReporter.StartXref(), StringTable.Get(1990296560));
            }
        }
    }

    public override void OnIndirectObject(int xrOffI, int objOffI, IntPtr i, ulong ilen)
    {
        // A null pointer only sets hasNullInput, and every other check is skipped.
        if (i == IntPtr.Zero)
        {
            hasNullInput = true;
        }
        else
        {
            byte value;
            if (IsAnyKind() || IsConformanceCheck())
            {
                // Reads the byte just before the object's start, offset -1, which must be 10 or 13
                // in strict or conformance mode.
                value = NativeMemory.ReadByte(i, -1);
                if (value != 10 && value != 13)
                {
                    AddFormattedError(IsAnyKind() ? ErrorReporter.StrictIndirectObject() : ErrorReporter.IndirectObject(), StringTable.Get(1990296179), xrOffI, objOffI);
                }
            }

            long length = (long)ilen;
            if (ilen > 9223372036854775807L)
            {
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990296286), xrOffI, objOffI);
                length = 9223372036854775807L;
            }

            long pos = 0L;
            // The first two words must each be followed by white space and then a word byte.
            // Problems here are reported only in strict or conformance mode, and parsing carries
            // on either way.
            value = ReadWord(i, length, ref pos);
            if (!IsWhiteSpace(value) || !AdvanceCursor(length, ref pos) || !IsWordByte(ReadByteAt(i, pos)))
            {
                if (IsAnyKind() || IsConformanceCheck())
                {
                    AddFormattedError(IsAnyKind() ? ErrorReporter.StrictIndirectObject() : ErrorReporter.IndirectObject(), StringTable.Get(1990296312), xrOffI, objOffI);
                }
            }

            value = SkipWhiteSpace(i, length, ref pos);
            value = ReadWord(i, length, ref pos);
            if (!IsWhiteSpace(value) || !AdvanceCursor(length, ref pos) || !IsWordByte(ReadByteAt(i, pos)))
            {
                if (IsAnyKind() || IsConformanceCheck())
                {
                    AddFormattedError(IsAnyKind() ? ErrorReporter.StrictIndirectObject() : ErrorReporter.IndirectObject(), StringTable.Get(1990295915), xrOffI, objOffI);
                }
            }

            value = SkipWhiteSpace(i, length, ref pos);
            // pos + 3 > length stops the three-byte keyword from being read past the end. Each
            // ++pos moves to the next byte before it is compared.
            if (pos + 3 > length || value != 111 || ReadByteAt(i, ++pos) != 98 || ReadByteAt(i, ++pos) != 106)
            {
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990296044), xrOffI, objOffI);
            }
            else if ((IsAnyKind() || IsConformanceCheck()) && (!AdvanceCursor(length, ref pos) || ((value = ReadByteAt(i, pos)) != 13 && value != 10)))
            {
                AddFormattedError(IsAnyKind() ? ErrorReporter.StrictIndirectObject() : ErrorReporter.IndirectObject(), StringTable.Get(1990295576), xrOffI, objOffI);
            }

            // The backward scan needs the true end, so it is skipped when the length was clamped.
            if (ilen <= 9223372036854775807L)
            {
                // When the last byte is not a word byte, the closing keyword is expected at
                // length-7 to length-2. When it is, pos moves past the end so the scan starts one
                // byte later.
                pos = length - 1;
                if (pos >= 6 && IsWordByte(ReadByteAt(i, pos)))
                {
                    pos++;
                }

                // Requires six fixed bytes read backwards, plus a byte before them that is not a
                // word byte. That byte is kept in value for the strict test that follows.
                if (pos < 7 || ReadByteAt(i, --pos) != 106 || ReadByteAt(i, --pos) != 98 || ReadByteAt(i, --pos) != 111 || ReadByteAt(i, --pos) != 100 || ReadByteAt(i, --pos) != 110 || ReadByteAt(i, --pos) != 101 || IsWordByte(value = ReadByteAt(i, --pos)))
                {
                    AddFormattedError(ErrorReporter.General(), StringTable.Get(1990295658), xrOffI, objOffI);
                }
                else
                {
                    if (IsAnyKind() || IsConformanceCheck())
                    {
                        if (value != 10 && value != 13)
                        {
                            AddFormattedError(IsAnyKind() ? ErrorReporter.StrictIndirectObject() : ErrorReporter.IndirectObject(), StringTable.Get(1990295713), xrOffI, objOffI);
                        }
                    }

                    // A closing keyword that runs into the last byte, with no terminator after it,
                    // is a general error. In strict or conformance mode the terminator must be 10
                    // or 13.
                    value = ReadByteAt(i, length - 1);
                    if (IsWordByte(value))
                    {
                        AddFormattedError(ErrorReporter.General(), StringTable.Get(1990295658), xrOffI, objOffI);
                    }
                    else if (IsAnyKind() || IsConformanceCheck())
                    {
                        if (value != 10 && value != 13)
                        {
                            AddFormattedError(IsAnyKind() ? ErrorReporter.StrictIndirectObject() : ErrorReporter.IndirectObject(), StringTable.Get(1990295806), xrOffI, objOffI);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks the data framing in two steps. length keeps the bytes left after the opening keyword
    /// and its line break, and end scans backwards from the full length for the closing keyword.
    /// </summary>
    public override void OnNestedObject(int xrOffI, int objOffI, AtomDictionary xd, IntPtr dict, ulong dicLen)
    {
        long length = (long)dicLen;
        long end = length;
        byte value = 0;
        if (dicLen < 6uL || NativeMemory.ReadByte(dict) != 115 || NativeMemory.ReadByte(dict, 1) != 116 || NativeMemory.ReadByte(dict, 2) != 114 || NativeMemory.ReadByte(dict, 3) != 101 || NativeMemory.ReadByte(dict, 4) != 97 || NativeMemory.ReadByte(dict, 5) != 109)
        {
            AddFormattedError(ErrorReporter.General(), StringTable.Get(1990297419), xrOffI, objOffI);
        }
        else
        {
            bool lineBreakFound = false;
            if (dicLen >= 7)
            {
                value = NativeMemory.ReadByte(dict, 6);
                // One byte 10, or 13 followed by 10, is accepted after the six-byte keyword, and
                // length drops by 7 or 8 to match. For example, a dicLen of 30 with a single 10
                // leaves 23.
                if (value == 10 || (value == 13 && dicLen >= 8 && NativeMemory.ReadByte(dict, 7) == 10))
                {
                    length -= (value == 10) ? 7 : 8;
                    lineBreakFound = true;
                }
            }

            // A missing line break is an error only in strict or conformance mode. When it is
            // missing, length stays at dicLen, which also switches off the declared-length test
            // below.
            if (!lineBreakFound && (IsAnyKind() || IsConformanceCheck()))
            {
                AddFormattedError(IsAnyKind() ? ErrorReporter.StrictStream() : ErrorReporter.Stream(), StringTable.Get(1990297474), xrOffI, objOffI);
            }
        }

        if (dicLen > 9223372036854775807L)
        {
            AddFormattedError(ErrorReporter.General(), StringTable.Get(1990296286), xrOffI, objOffI);
        }
        else if (end < 9 || ReadByteAt(dict, --end) != 109 || ReadByteAt(dict, --end) != 97 || ReadByteAt(dict, --end) != 101 || ReadByteAt(dict, --end) != 114 || ReadByteAt(dict, --end) != 116 || ReadByteAt(dict, --end) != 115 || ReadByteAt(dict, --end) != 100 || ReadByteAt(dict, --end) != 110 || ReadByteAt(dict, --end) != 101)
        {
            AddFormattedError(ErrorReporter.General(), StringTable.Get(1990297557), xrOffI, objOffI);
        }
        else if (IsAnyKind() || IsConformanceCheck())
        {
            // gap counts the nine keyword bytes plus one line-end byte before them. It falls to 9
            // when that byte is missing or not 13 or 10.
            int gap = 10;
            if (end <= 0 || ((value = ReadByteAt(dict, --end)) != 13 && value != 10))
            {
                AddFormattedError(IsAnyKind() ? ErrorReporter.StrictStream() : ErrorReporter.Stream(), StringTable.Get(1990297103), xrOffI, objOffI);
                gap--;
            }

            // True only when the opening line break was found, because only then was length
            // reduced by 7 or 8.
            if (length + 7 <= (long)dicLen)
            {
                AtomValue declared = xd[StringTable.Get(1990487614)] as AtomValue;
                int declaredLength = 0;
                // Compares the declared length with length minus gap, and also accepts a value one
                // shorter when the line end was 13 then 10. For example, 12 data bytes with 13,10
                // give dicLen 30, length 23, computed 13, and declared 12 passes.
                if (declared == null || ((declaredLength = declared.IntegerValue) != (length -= gap) && (value != 10 || declaredLength + 1 != length || ReadByteAt(dict, --end) != 13)))
                {
                    // A declared length exactly one more than computed, with a line-end byte
                    // present, gets its own message; any other mismatch or a missing entry gets
                    // the general one.
                    if (declared != null && gap == 10 && declaredLength == length + 1)
                    {
                        AddFormattedError(IsAnyKind() ? ErrorReporter.StrictStream() : ErrorReporter.Stream(), StringTable.Get(1990297191), xrOffI, objOffI);
                    }
                    else
                    {
                        AddFormattedError(IsAnyKind() ? ErrorReporter.StrictStream() : ErrorReporter.Stream(), StringTable.Get(1990297283), xrOffI, objOffI);
                    }
                }
            }
        }

        // The base reader is called after every path, including all the error paths above.
        base.OnNestedObject(xrOffI, objOffI, xd, dict, dicLen);
    }

    /// <summary>
    /// Maps the token context to the label used in token messages, and any context not listed gets
    /// the default label.
    /// </summary>
    private static string FormatKind(TokenReaderBase.TokenContext kind)
    {
        switch (kind)
        {
            case TokenReaderBase.TokenContext.Array:
                return StringTable.Get(1990300037);
            case TokenReaderBase.TokenContext.Dictionary:
                return StringTable.Get(1990312054);
            case TokenReaderBase.TokenContext.Stream:
                return StringTable.Get(1990296860);
            default:
                return StringTable.Get(1990515508);
        }
    }

    /// <summary>
    /// ReportLimitsAsErrors decides whether a limit issue becomes an error or a warning, and the
    /// warning path drops the reporter.
    /// </summary>
    private void AddLimitIssue(ErrorReporter reporter, string format, params object[] args)
    {
        if (ReportLimitsAsErrors())
        {
            AddFormattedError(reporter, format, args);
        }
        else
        {
            AddFormattedWarning(format, args);
        }
    }

    /// <summary>
    /// Fixed-argument form used by OnReal, which passes number, position and detail.
    /// </summary>
    private void AddLimitIssue(ErrorReporter reporter, string format, int number, long position, string detail)
    {
        if (ReportLimitsAsErrors())
        {
            AddFormattedError(reporter, format, number, position, detail);
        }
        else
        {
            AddFormattedWarning(format, number, position, detail);
        }
    }

    public override void OnToken(TokenReaderBase.TokenIssue issue, int line, int column, TokenReaderBase.TokenContext context, ulong offset, long size)
    {
        // Malformed input is always a General error. Size limits go through AddLimitIssue with a
        // limit reporter, and the whitespace and comment issues count only in strict or
        // conformance mode. Issues with no case here are ignored.
        switch (issue)
        {
            case TokenReaderBase.TokenIssue.BadToken:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990296882), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.BadNumber:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990296967), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.RealTooLarge:
                AddLimitIssue(IsAnyKind() ? ErrorReporter.StrictLimit() : ErrorReporter.Limit(), StringTable.Get(1990297040), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.IntegerTooLarge:
                AddLimitIssue(IsAnyKind() ? ErrorReporter.StrictLimit() : ErrorReporter.Limit(), StringTable.Get(1990296597), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.NumberTooPrecise:
                AddLimitIssue(IsAnyKind() ? ErrorReporter.StrictLimit() : ErrorReporter.Limit(), StringTable.Get(1990296651), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.BadString:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990296735), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.StringTooLong:
                // The length-style issues add size, cast to ulong, after the offset as a fifth
                // format argument.
                AddLimitIssue(IsAnyKind() ? ErrorReporter.StrictLimit() : ErrorReporter.Limit(), StringTable.Get(1990296799), FormatKind(context), line, column, offset, (ulong)size);
                break;
            case TokenReaderBase.TokenIssue.NameTooLong:
                AddLimitIssue(IsAnyKind() ? ErrorReporter.StrictLimit() : ErrorReporter.Limit(), StringTable.Get(1990294309), FormatKind(context), line, column, offset, (ulong)size);
                break;
            case TokenReaderBase.TokenIssue.NonStandardWhiteSpace:
                if (IsAnyKind() || IsConformanceCheck())
                {
                    AddFormattedError(IsAnyKind() ? ErrorReporter.StrictToken() : ErrorReporter.Token(), StringTable.Get(1990294399), FormatKind(context), line, column, offset);
                }

                break;
            case TokenReaderBase.TokenIssue.NonStandardComment:
                if (IsAnyKind() || IsConformanceCheck())
                {
                    AddFormattedError(IsAnyKind() ? ErrorReporter.StrictToken() : ErrorReporter.Token(), StringTable.Get(1990294510), FormatKind(context), line, column, offset);
                }

                break;
            case TokenReaderBase.TokenIssue.BadName:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990294102), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.BadHexString:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990294174), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.ArrayTooLong:
                AddLimitIssue(IsAnyKind() ? ErrorReporter.StrictLimit() : ErrorReporter.Limit(), StringTable.Get(1990294240), FormatKind(context), line, column, offset, (ulong)size);
                break;
            case TokenReaderBase.TokenIssue.UnbalancedArray:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990293804), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.UnbalancedDictionary:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990293859), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.DictionaryTooLong:
                AddLimitIssue(IsAnyKind() ? ErrorReporter.StrictLimit() : ErrorReporter.Limit(), StringTable.Get(1990293928), FormatKind(context), line, column, offset, (ulong)size);
                break;
            case TokenReaderBase.TokenIssue.BadKeyword:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990294014), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.BadReference:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990293562), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.NestingTooDeep:
                AddLimitIssue(IsAnyKind() ? ErrorReporter.StrictLimit() : ErrorReporter.Limit(), StringTable.Get(1990293644), FormatKind(context), line, column, offset, (ulong)size);
                break;
            case TokenReaderBase.TokenIssue.BadObject:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990293713), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.BadStream:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990295327), FormatKind(context), line, column, offset);
                break;
            case TokenReaderBase.TokenIssue.Unrecognised:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990295395), FormatKind(context), line, column, offset);
                break;
        }
    }

    public override void OnData(ParseContext withDeclaration, ulong objstm_first, ulong objstm_last)
    {
        // A missing context, a value that is not a dictionary or a missing version entry all read
        // as 0.0, which leaves hasAlpha unchanged.
        AtomDictionary dictionary = ((withDeclaration == null) ? null : (withDeclaration.Value as AtomDictionary));
        AtomValue version = ((dictionary == null) ? null : (dictionary[StringTable.Get(1990483311)] as AtomValue));
        double number = ((version?.RealValue) ?? 0.0);
        if (number >= 1.0 && number < 2.0)
        {
            hasAlpha = true;
            // In the 1.x range, first plus last above 1024 is an error. For example, 1000 plus 30
            // gives 1030, which is reported.
            if (objstm_first + objstm_last > 1024)
            {
                AddError(ErrorReporter.General(), StringTable.Get(1990295473));
            }
        }

        base.OnData(withDeclaration, objstm_first, objstm_last);
    }

    /// <summary>
    /// The first entry with a matching key decides the answer, which is true only when all
    /// CannotBeDeleted bits are set. A null definition or entry list gives false.
    /// </summary>
    private static bool IsReadOnlyKey(DictionaryDefinition dd, string dn)
    {
        if (dd == null || dd.Entries == null)
        {
            return false;
        }

        for (int index = 0; index < dd.Entries.Length; index++)
        {
            if (dd.Entries[index].Key == dn)
            {
                return (dd.Entries[index].Value.Flags & Options2.CannotBeDeleted) == Options2.CannotBeDeleted;
            }
        }

        return false;
    }

    public override void OnNamedText(ParseContext context, KnownNames name, string dName)
    {
        // With no context, only the Catalog name is reported, but the base is still called.
        if (context == null)
        {
            if (name == KnownNames.Catalog)
            {
                AddError(ErrorReporter.General(), StringTable.Get(1990295042));
            }
        }
        else
        {
            BoundValue dictionaryDefinitionOf = ConfigTables.GetDefinition(name);
            DictionaryDefinition dd = dictionaryDefinitionOf as DictionaryDefinition;
            AtomDictionary dictionary = (AtomDictionary)context.Value;
            Atom atom = dictionary[dName];
            // The value is resolved through the context before the IsEndAtom test, and only a
            // non-deletable key is reported in that case.
            if (IsEndAtom(context.Resolve(atom)))
            {
                if (IsReadOnlyKey(dd, dName))
                {
                    AddFormattedError(ErrorReporter.General(), GetDefinitionFormat(dictionaryDefinitionOf.Kind), context.Number, null, FormatMessage(StringTable.Get(1990301104), dName));
                }
            }
            else if (dd != null && dd.Entries != null)
            {
                // Every definition entry whose key matches is checked, because the loop does not
                // stop at the first match. Each match gets a fresh source and record, and the
                // record is committed after CheckValue.
                for (int index = 0; index < dd.Entries.Length; index++)
                {
                    if (dd.Entries[index].Key == dName)
                    {
                        SourceLocation location = new SourceLocation(context, dictionary);
                        BindingSource<BoundValue> source = new BindingSource<BoundValue>(dd, context, new ChangeRecord(dd, in location));
                        CacheEntry entry = null;
                        CheckValue(true, new ElementBinding(ref source, dName), dd.Entries[index].Value, atom, null, null, ref entry, source.Record, new AtomReference(dictionary, dName), out Options2 _);
                        source.Record.Commit();
                    }
                }
            }
        }

        base.OnNamedText(context, name, dName);
    }

    public override void OnNamedText(ParseContext context, KnownNames name, string dName, string tv)
    {
        AtomDictionary dictionary = (AtomDictionary)context.Value;
        // Like the overload without tv, this resolves the value first. A value that does not test
        // as IsEndAtom must be a name whose text equals tv exactly.
        Atom value = context.Resolve(dictionary[dName]);
        if (IsEndAtom(value))
        {
            BoundValue dictionaryDefinitionOf = ConfigTables.GetDefinition(name);
            if (IsReadOnlyKey(dictionaryDefinitionOf as DictionaryDefinition, dName))
            {
                AddFormattedError(ErrorReporter.General(), GetDefinitionFormat(dictionaryDefinitionOf.Kind), context.Number, null, FormatMessage(StringTable.Get(1990298205), dName, tv));
            }
        }
        else
        {
            NameAtom nameAtom = value as NameAtom;
            if (nameAtom == null || nameAtom.Text != tv)
            {
                AddFormattedError(ErrorReporter.General(), GetDefinitionFormat(ConfigTables.GetDefinition(name).Kind), context.Number, null, FormatMessage(StringTable.Get(1990295076), dName, tv));
            }
        }

        base.OnNamedText(context, name, dName, tv);
    }

    public override void OnNamedText(ParseContext context, KnownNames name, string dName, int ti)
    {
        AtomDictionary dictionary = (AtomDictionary)context.Value;
        Atom value = context.Resolve(dictionary[dName]);
        if (IsEndAtom(value))
        {
            BoundValue dictionaryDefinitionOf = ConfigTables.GetDefinition(name);
            if (IsReadOnlyKey(dictionaryDefinitionOf as DictionaryDefinition, dName))
            {
                AddFormattedError(ErrorReporter.General(), GetDefinitionFormat(dictionaryDefinitionOf.Kind), context.Number, null, FormatMessage(StringTable.Get(1990298205), dName, ti));
            }
        }
        else
        {
            AtomValue atomValue = value as AtomValue;
            // The integer must match ti exactly, and a value that is not an AtomValue is reported
            // the same way as a wrong number.
            if (atomValue == null || atomValue.IntegerValue != ti)
            {
                AddFormattedError(ErrorReporter.General(), GetDefinitionFormat(ConfigTables.GetDefinition(name).Kind), context.Number, null, FormatMessage(StringTable.Get(1990295076), dName, ti));
            }
        }

        base.OnNamedText(context, name, dName, ti);
    }

    public override void OnNamedText(ParseContext context, KnownNames name, string dName, double td)
    {
        AtomDictionary dictionary = (AtomDictionary)context.Value;
        Atom value = context.Resolve(dictionary[dName]);
        if (IsEndAtom(value))
        {
            BoundValue dictionaryDefinitionOf = ConfigTables.GetDefinition(name);
            if (IsReadOnlyKey(dictionaryDefinitionOf as DictionaryDefinition, dName))
            {
                AddFormattedError(ErrorReporter.General(), GetDefinitionFormat(dictionaryDefinitionOf.Kind), context.Number, null, FormatMessage(StringTable.Get(1990298205), dName, td));
            }
        }
        else
        {
            AtomValue atomValue = value as AtomValue;
            // The comparison is exact, with no tolerance, so a stored 0.1 only matches a td that
            // is exactly the same double.
            if (atomValue == null || atomValue.RealValue != td)
            {
                AddFormattedError(ErrorReporter.General(), GetDefinitionFormat(ConfigTables.GetDefinition(name).Kind), context.Number, null, FormatMessage(StringTable.Get(1990295076), dName, td));
            }
        }

        base.OnNamedText(context, name, dName, td);
    }

    public override void OnNamedReference(ParseContext context, KnownNames name, string dName, int ti1, int ti2)
    {
        // Here the value is not resolved, so the reference atom itself is compared. Both its
        // object number and its generation number must match ti1 and ti2.
        Atom value = ((AtomDictionary)context.Value)[dName];
        if (IsMissingAtom(value))
        {
            BoundValue dictionaryDefinitionOf = ConfigTables.GetDefinition(name);
            if (IsReadOnlyKey(dictionaryDefinitionOf as DictionaryDefinition, dName))
            {
                AddFormattedError(ErrorReporter.General(), GetDefinitionFormat(dictionaryDefinitionOf.Kind), context.Number, null, FormatMessage(StringTable.Get(1990298205), dName, FormatMessage(StringTable.Get(1990295101), ti1, ti2)));
            }
        }
        else
        {
            ReferenceAtom reference = value as ReferenceAtom;
            if (reference == null || reference.ObjectNumber != ti1 || reference.GenerationNumber != ti2)
            {
                AddFormattedError(ErrorReporter.General(), GetDefinitionFormat(ConfigTables.GetDefinition(name).Kind), context.Number, null, FormatMessage(StringTable.Get(1990295076), dName, FormatMessage(StringTable.Get(1990295101), ti1, ti2)));
            }
        }

        base.OnNamedReference(context, name, dName, ti1, ti2);
    }

    /// <summary>
    /// True when any of the three real-limit flags is set.
    /// </summary>
    public override bool IsAtEnd()
    {
        return (GetLimitFlags() & (LimitFlags.RealLimits | LimitFlags.FixedRealLimits | LimitFlags.SingleRealLimits)) != 0;
    }

    public override bool OnReal(ContentSource source, string msg, double dv)
    {
        // StringTooLong serves only as a "nothing found" value: if it is still set after the range
        // checks, the method returns true with nothing recorded.
        TokenReaderBase.TokenIssue issue = TokenReaderBase.TokenIssue.StringTooLong;
        LimitFlags flags = GetLimitFlags();
        // The fixed-range limit wins when set, and allows -32767 to 32767, so 40000 is too large
        // under it. Otherwise the single-precision bound applies, under which 40000 passes.
        if ((flags & LimitFlags.FixedRealLimits) != 0)
        {
            if (dv > 32767.0 || dv < -32767.0)
            {
                issue = TokenReaderBase.TokenIssue.RealTooLarge;
            }
        }
        else if ((flags & (LimitFlags.RealLimits | LimitFlags.SingleRealLimits)) != 0 && (dv > 3.4028234663852886E+38 || dv < -3.4028234663852886E+38))
        {
            issue = TokenReaderBase.TokenIssue.RealTooLarge;
        }

        if (issue == TokenReaderBase.TokenIssue.StringTooLong)
        {
            return true;
        }

        // The context and position are fetched only after a problem is found. The message format
        // depends on whether msg is null.
        ParseContext context = source.GetContext(out var position, out var _);
        switch (issue)
        {
            case TokenReaderBase.TokenIssue.RealTooLarge:
                AddLimitIssue(IsAnyKind() ? ErrorReporter.StrictLimit() : ErrorReporter.Limit(), ((msg == null) ? StringTable.Get(1990295178) : StringTable.Get(1990295119)), context.Number, position, msg);
                break;
            case TokenReaderBase.TokenIssue.IntegerTooLarge:
                AddLimitIssue(IsAnyKind() ? ErrorReporter.StrictLimit() : ErrorReporter.Limit(), ((msg == null) ? StringTable.Get(1990294784) : StringTable.Get(1990295236)), context.Number, position, msg);
                break;
        }

        // false means the value broke a limit and was reported or warned about.
        return false;
    }

    public override void OnMarker(ContentSource source, TokenReaderBase.WarningType whichCounty, string msg)
    {
        ParseContext context = source.GetContext(out var position, out var _);
        // Warning types with no case here are ignored.
        switch (whichCounty)
        {
            case TokenReaderBase.WarningType.wtLIMIT:
                AddFormattedError(ErrorReporter.General(), StringTable.Get(1990294835), position, context.Number);
                break;
            case TokenReaderBase.WarningType.wtSTREAM_ACCESS:
                AddFormattedError(ErrorReporter.General(), ((msg == null) ? StringTable.Get(1990294944) : StringTable.Get(1990294892)), position, context.Number, msg);
                break;
            case TokenReaderBase.WarningType.wtNONSPECIFIC:
                {
                    // A nonspecific marker is a strict error in the strict kinds, a plain error
                    // under conformance, and otherwise a warning.
                    string arg = ((msg == null) ? StringTable.Get(1990294553) : StringTable.Get(1990295006));
                    if (IsAnyKind())
                    {
                        AddFormattedError(ErrorReporter.StrictMarker(), arg, position, context.Number, msg);
                    }
                    else if (IsConformanceCheck())
                    {
                        AddFormattedError(ErrorReporter.Marker(), arg, position, context.Number, msg);
                    }
                    else
                    {
                        AddFormattedWarning(arg, position, context.Number, msg);
                    }

                    break;
                }
        }
    }

    public override void OnAttribute(ContentSource source, string msg, string sh)
    {
        // Always reported as an error. A null msg picks the format without the message slot.
        ParseContext context = source.GetContext(out var position, out var _);
        AddFormattedError(ErrorReporter.General(), (msg == null) ? StringTable.Get(1990294665) : StringTable.Get(1990294622), position, context.Number, sh, msg);
    }

    public override void OnComment(ContentSource source, string msg)
    {
        ParseContext context = source.GetContext(out var position, out var _);
        AddFormattedError(ErrorReporter.General(), (msg == null) ? StringTable.Get(1990294774) : StringTable.Get(1990294712), position, context.Number, msg);
    }

    /// <summary>
    /// A non-reference atom comes back unchanged. For a reference, the resolved entry's Value is
    /// returned, or null when no entry is found, because resolved is set to null for references.
    /// </summary>
    protected Atom ResolveAtom(Atom atom, CacheEntry parent)
    {
        bool half = false;
        return ResolveAtomEntry(atom, parent, out var resolved, ref half)?.Value ?? resolved;
    }

    private CacheEntry ResolveAtomOrParent(Atom atom, out Atom references, ref bool half)
    {
        return ResolveAtomEntry(atom, null, out references, ref half);
    }

    /// <summary>
    /// Only ReferenceAtom values are looked up, and only by object number; the generation number is
    /// not passed on.
    /// </summary>
    protected CacheEntry ResolveAtomEntry(Atom subject, CacheEntry parent, out Atom o, ref bool half)
    {
        if (!(subject is ReferenceAtom reference))
        {
            o = subject;
            return null;
        }

        o = null;
        return ResolveEntry(reference.ObjectNumber, parent, ref half);
    }

    /// <summary>
    /// Uses a fresh half flag whose final value is discarded.
    /// </summary>
    public CacheEntry ResolveObject(int index, CacheEntry parent)
    {
        bool half = false;
        return ResolveEntry(index, parent, ref half);
    }
}
