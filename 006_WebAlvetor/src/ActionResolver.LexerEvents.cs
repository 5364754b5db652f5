/*
 * Receives lexer and parser callbacks for a document, checks raw bytes behind native pointers for
 * fixed keyword bytes and the bytes around them, checks dictionary entries against expected names,
 * numbers and references, and turns each problem into an error or a warning. Errors collect in
 * errorSegments and warnings in resultSegments; CopyErrorsTo and CopyWarningsTo read them back.
 * The inCycle field silences every report while it is set. Most checks pick a stricter token under
 * IsFlagFive, apply some checks only when IsFlagFive or IsFlagTwo is set, and fall back to a
 * warning or nothing otherwise. OnSampleData stores the version in GraphicsState before
 * AdjustFlags reads it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WebAlvetor.IG.Atoms;

internal sealed partial class ActionResolver : PdfLexerBase
{
	/// <summary>
	/// True when either primary predicate of OperatorToken holds for ColorSpaceContext; the second
	/// predicate is only evaluated when the first one fails.
	/// </summary>
	public bool IsPrimaryMode()
	{
		if (!OperatorToken.IsPrimaryA(this.ColorSpaceContext))
		{
			return OperatorToken.IsPrimaryB(this.ColorSpaceContext);
		}
		return true;
	}

	/// <summary>
	/// Same pattern as IsPrimaryMode, using the two secondary predicates on ColorSpaceContext.
	/// </summary>
	public bool IsSecondaryMode()
	{
		if (!OperatorToken.IsSecondaryA(this.ColorSpaceContext))
		{
			return OperatorToken.IsSecondaryB(this.ColorSpaceContext);
		}
		return true;
	}

	/// <summary>
	/// "Silenced" is the inCycle field; while it is true, AddError, AddWarning, ReportError and
	/// ReportWarning drop every message.
	/// </summary>
	protected bool GetSilenced()
	{
		return this.inCycle;
	}

	protected void SetSilenced(bool silenced)
	{
		this.inCycle = silenced;
	}

	/// <summary>
	/// Wraps isFallbackMode, which OnObjectRange also sets to true (and never clears) when it finds
	/// a number in the range [1, 2).
	/// </summary>
	protected bool GetLegacyVersion()
	{
		return this.isFallbackMode;
	}

	protected void SetLegacyVersion(bool legacy)
	{
		this.isFallbackMode = legacy;
	}

	/// <summary>
	/// Only ORs in derived bits, so the bits passed in are always kept; nothing is added unless
	/// ColorSpaceContext is None and the stored major version is at least 1. Example: version 1.4
	/// with Limits and Syntax gains LegacyLimits and LegacySyntax; 1.5 gains CurrentLimits and
	/// LegacySyntax; 1.7 or 2.0 gains CurrentLimits and CurrentSyntax.
	/// </summary>
	private ConformanceFlags AdjustFlags(ConformanceFlags flags)
	{
		if (this.ColorSpaceContext != ActionKind.None || this.GraphicsState.major < 1)
		{
			return flags;
		}
		// Major above 1, or 1.6 and later, takes the current bits; on this branch Structure and
		// Metadata get no derived bit.
		if (this.GraphicsState.major > 1 || this.GraphicsState.minor >= 6)
		{
			if ((flags & ConformanceFlags.Limits) != 0)
			{
				flags |= ConformanceFlags.CurrentLimits;
			}
			if ((flags & ConformanceFlags.Syntax) != 0)
			{
				flags |= ConformanceFlags.CurrentSyntax;
			}
		}
		else
		{
			if ((flags & ConformanceFlags.Limits) != 0)
			{
				// Limits split at minor 5 while syntax stays legacy, so 1.5 mixes current limits
				// with legacy syntax and 1.0 to 1.4 get legacy limits.
				flags |= ((this.GraphicsState.minor >= 5) ? ConformanceFlags.CurrentLimits : ConformanceFlags.LegacyLimits);
			}
			if ((flags & ConformanceFlags.Syntax) != 0)
			{
				flags |= ConformanceFlags.LegacySyntax;
			}
			if ((flags & ConformanceFlags.Structure) != 0)
			{
				flags |= ConformanceFlags.LegacyStructure;
			}
			if ((flags & ConformanceFlags.Metadata) != 0)
			{
				flags |= ConformanceFlags.LegacyMetadata;
			}
		}
		return flags;
	}

	protected int GetPendingCount()
	{
		return this.pending.Count;
	}

	protected void ClearPending()
	{
		this.pending.Clear();
	}

	protected OperationQueue PeekPending()
	{
		return this.pending.Peek();
	}

	protected OperationQueue DequeuePending()
	{
		return this.pending.Dequeue();
	}

	/// <summary>
	/// Adds the queue only when the pending collection does not already contain it, so this
	/// overload never queues the same item twice.
	/// </summary>
	protected void EnqueuePending(OperationQueue queue)
	{
		if (!this.pending.Contains(queue))
		{
			this.pending.Enqueue(queue);
		}
	}

	/// <summary>
	/// With allowDuplicate true the queue is added even when already present; with false it behaves
	/// like the single-argument overload.
	/// </summary>
	protected void EnqueuePending(OperationQueue queue, bool allowDuplicate)
	{
		if (allowDuplicate || !this.pending.Contains(queue))
		{
			this.pending.Enqueue(queue);
		}
	}

	/// <summary>
	/// Grows the target's capacity once to its final size before appending, then adds each error
	/// segment's Text in order after whatever the target already holds. A null target throws
	/// NullReferenceException at the capacity check.
	/// </summary>
	public void CopyErrorsTo(List<string> target)
	{
		if (target.Capacity < target.Count + this.errorSegments.Count)
		{
			target.Capacity = target.Count + this.errorSegments.Count;
		}
		for (int i = 0; i < this.errorSegments.Count; i++)
		{
			target.Add(this.errorSegments[i].Text);
		}
	}

	/// <summary>
	/// Same as CopyErrorsTo but reads resultSegments, which AddWarning fills.
	/// </summary>
	public void CopyWarningsTo(List<string> target)
	{
		if (target.Capacity < target.Count + this.resultSegments.Count)
		{
			target.Capacity = target.Count + this.resultSegments.Count;
		}
		for (int i = 0; i < this.resultSegments.Count; i++)
		{
			target.Add(this.resultSegments[i].Text);
		}
	}

	/// <summary>
	/// Wraps this resolver together with the state's transform in a ResolverAdapter.
	/// </summary>
	protected DocumentContext CreateContext(ImageState state)
	{
		return new ResolverAdapter(this, state.GetTransform());
	}

	/// <summary>
	/// Formats with the culture from PdfLexerBase.GetInvariantCulture instead of the current thread
	/// culture, so numbers in messages do not vary with the machine's settings.
	/// </summary>
	private static string FormatMessage(string format, object[] args)
	{
		return string.Format(PdfLexerBase.GetInvariantCulture(), format, args);
	}

	private static string FormatNumber(double value)
	{
		return value.ToString(PdfLexerBase.GetInvariantNumberFormat());
	}

	/// <summary>
	/// Chooses a category prefix from the token kind. Both level 1 kinds share one text. The three
	/// level 2 kinds use their own text unless IsFlagSeven is set, in which case they share the
	/// level 3 text. Every other kind returns null, which callers treat as "no prefix".
	/// </summary>
	private string GetCategoryText(OperatorToken token)
	{
		switch (token.Kind)
		{
		case ActionKind.Level1A:
		case ActionKind.Level1B:
			return ManifestStrings.ResolveString(-42264304);
		case ActionKind.Level2A:
		case ActionKind.Level2B:
		case ActionKind.Level2U:
			if (!this.IsFlagSeven())
			{
				return ManifestStrings.ResolveString(-42264221);
			}
			return ManifestStrings.ResolveString(-42264206);
		case ActionKind.Level3A:
		case ActionKind.Level3B:
		case ActionKind.Level3U:
			return ManifestStrings.ResolveString(-42264206);
		default:
			return null;
		}
	}

	/// <summary>
	/// With a category the result is category, token text, a separator, then the message; without
	/// one, the message is returned unchanged.
	/// </summary>
	private string FormatWithPrefix(OperatorToken token, string message)
	{
		if (this.GetCategoryText(token) is string text)
		{
			return text + token.Text + ManifestStrings.ResolveString(-42041696) + message;
		}
		return message;
	}

	/// <summary>
	/// Dropped while silenced. Otherwise the message is parsed into a segment, and a prefix is
	/// built from messagePrefix and the category joined by a separator. The prefix is prepended
	/// together with the token text, and the segment is appended to errorSegments. When both parts
	/// are null the segment is stored bare.
	/// </summary>
	private void AddError(OperatorToken token, string message)
	{
		if (this.inCycle)
		{
			return;
		}
		// Parsing has to happen first because the next line reuses message to hold the prefix
		// instead of the text.
		FormulaBuilder.ParsedLine item = FormulaBuilder.ParseLine(message);
		message = this.GetCategoryText(token);
		if (this.messagePrefix != null)
		{
			// Example: with messagePrefix P and category C the prefix becomes P, separator, C;
			// with no category it is P alone.
			message = ((message != null) ? (this.messagePrefix + ManifestStrings.ResolveString(-42303190) + message) : this.messagePrefix);
		}
		if (message != null)
		{
			FormulaBuilder.PrependParts(ref item, message, token.Text, ManifestStrings.ResolveString(-42303190));
		}
		this.errorSegments.Add(item);
	}

	/// <summary>
	/// Checks inCycle before formatting, so no string formatting is done while silenced.
	/// </summary>
	internal void ReportError(OperatorToken token, string format, object[] args)
	{
		if (!this.inCycle)
		{
			this.AddError(token, ActionResolver.FormatMessage(format, args));
		}
	}

	/// <summary>
	/// Like AddError but without a category or token text; only messagePrefix is prepended, and the
	/// segment goes to resultSegments.
	/// </summary>
	private void AddWarning(string message)
	{
		if (this.inCycle)
		{
			return;
		}
		FormulaBuilder.ParsedLine item = FormulaBuilder.ParseLine(message);
		if (this.messagePrefix != null)
		{
			FormulaBuilder.PrependParts(ref item, this.messagePrefix, null, ManifestStrings.ResolveString(-42303190));
		}
		this.resultSegments.Add(item);
	}

	internal void ReportWarning(string format, object[] args)
	{
		if (!this.inCycle)
		{
			this.AddWarning(ActionResolver.FormatMessage(format, args));
		}
	}

	/// <summary>
	/// Always passes four arguments: object id, generation, a separator string only when detail is
	/// non-empty (otherwise empty), and detail or an empty string. The format therefore always has
	/// slots for both, and null detail prints nothing.
	/// </summary>
	private void ReportInvalidObject(IndirectObject obj, string detail)
	{
		this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42264243), new object[4] { obj.ObjectId, obj.Generation, string.IsNullOrEmpty(detail) ? string.Empty : ManifestStrings.ResolveString(-42056028), detail ?? string.Empty });
	}

	/// <summary>
	/// Every object passed to this callback is reported through ReportInvalidObject with no detail.
	/// </summary>
	public override void OnBeginContent(IndirectObject obj)
	{
		this.ReportInvalidObject(obj, null);
	}

	public override void OnSampleData(ulong offset, int major, int minor, bool hasBinaryComment)
	{
		// An offset equal to ulong.MaxValue is a general error. A nonzero offset is reported only
		// under flag five or two, with the strict token under five.
		if (offset >= ulong.MaxValue)
		{
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42264137), Array.Empty<object>());
		}
		else if (offset != 0L && (this.IsFlagFive() || this.IsFlagTwo()))
		{
			this.ReportError((this.IsFlagFive() ? OperatorToken.StrictHeaderSyntax() : OperatorToken.HeaderSyntax()), ManifestStrings.ResolveString(-42264171), new object[] { offset });
		}
		// Major 1 is always accepted and major 2 only without flag five. For a rejected major, the
		// text covers a negative major, then a negative minor, then both numbers; for example
		// major 3, minor 0 uses the two-number format with 3 and 0.
		if (major != 1 && (major != 2 || this.IsFlagFive()))
		{
			this.AddError((this.IsFlagFive() ? OperatorToken.StrictHeaderSyntax() : OperatorToken.General()), (major < 0) ? ManifestStrings.ResolveString(-42262953) : ((minor < 0) ? string.Format(PdfLexerBase.GetInvariantNumberFormat(), ManifestStrings.ResolveString(-42263017), major) : string.Format(PdfLexerBase.GetInvariantNumberFormat(), ManifestStrings.ResolveString(-42264112), major, minor)));
		}
		else if (minor < 0)
		{
			// The rest is an else-if chain, so at most one further version problem is reported:
			// negative minor, then minor above 7 under flag five, then a missing binary comment
			// under flag five.
			this.AddError((this.IsFlagFive() ? OperatorToken.StrictHeaderSyntax() : OperatorToken.General()), ManifestStrings.ResolveString(-42262882));
		}
		else if (minor > 7 && this.IsFlagFive())
		{
			this.AddError(OperatorToken.StrictHeaderSyntax(), string.Format(PdfLexerBase.GetInvariantNumberFormat(), ManifestStrings.ResolveString(-42262821), major, minor));
		}
		else if (!hasBinaryComment && this.IsFlagFive())
		{
			this.AddError(OperatorToken.StrictHeaderSyntax(), ManifestStrings.ResolveString(-42262760));
		}
		// Stored regardless of any error above, with -1 as the third component, and it must be set
		// before AdjustFlags runs because AdjustFlags reads it.
		this.GraphicsState = new VersionNumber(major, minor, -1);
		if (this.ColorSpaceContext == ActionKind.None)
		{
			// baseOffset is cast through int to flags, adjusted for the version just stored, and
			// kept as an int in lastTickStamp.
			this.lastTickStamp = (int)this.AdjustFlags((ConformanceFlags)(int)this.baseOffset);
		}
	}

	public override void OnStreamObject(nint data, ulong length)
	{
		// Every check below runs only under flag five or two, and each one returns after the first
		// problem it reports.
		if (!this.IsFlagFive() && !this.IsFlagTwo())
		{
			return;
		}
		if (data == IntPtr.Zero)
		{
			this.AddError((this.IsFlagFive() ? OperatorToken.StrictHeaderSyntax() : OperatorToken.HeaderSyntax()), ManifestStrings.ResolveString(-42262612));
			return;
		}
		if (length < 5)
		{
			this.ReportError((this.IsFlagFive() ? OperatorToken.StrictHeaderSyntax() : OperatorToken.HeaderSyntax()), ManifestStrings.ResolveString(-42262634), new object[] { length });
			return;
		}
		// Byte 0 must equal 37; the length check above guarantees bytes 0 to 4 exist.
		if (NativeInterop.ReadByteAt(data) != 37)
		{
			this.AddError((this.IsFlagFive() ? OperatorToken.StrictHeaderSyntax() : OperatorToken.HeaderSyntax()), ManifestStrings.ResolveString(-42263496));
			return;
		}
		// The mask keeps the high bit of each of the four bytes at offsets 1 to 4, and equality
		// with 0x80808080 requires all four to be set. For example, bytes 0xE2 0xE3 0xCF 0xD3
		// pass, while any byte below 0x80 fails.
		if ((NativeInterop.ReadInt32At(data, 1) & 0x80808080L) != 2155905152L)
		{
			this.AddError((this.IsFlagFive() ? OperatorToken.StrictHeaderSyntax() : OperatorToken.HeaderSyntax()), ManifestStrings.ResolveString(-42263480));
		}
	}

	public override void OnStreamEnd(nint data, ulong length)
	{
		// A null pointer and a length under 5 each give their own general error, and then the
		// first five bytes must match fixed values.
		if (data == IntPtr.Zero)
		{
			this.AddError(OperatorToken.General(), ManifestStrings.ResolveString(-42263297));
		}
		else if (length < 5)
		{
			this.AddError(OperatorToken.General(), ManifestStrings.ResolveString(-42263264));
		}
		else if (NativeInterop.ReadByteAt(data) != 37 || NativeInterop.ReadByteAt(data, 1) != 37 || NativeInterop.ReadByteAt(data, 2) != 69 || NativeInterop.ReadByteAt(data, 3) != 79 || NativeInterop.ReadByteAt(data, 4) != 70)
		{
			this.AddError(OperatorToken.General(), ManifestStrings.ResolveString(-42263279));
		}
		else
		{
			// Only data of 5 to 7 bytes can end cleanly: exactly 5 bytes; 6 bytes with byte 10 or
			// 13 last; or 7 bytes where byte 5 is 10 (any byte 6), or byte 5 is 13 and byte 6 is
			// 10. Anything longer is never clean.
			bool endsCleanly = false;
			if (length <= 7)
			{
				if (length <= 5)
				{
					endsCleanly = true;
				}
				else
				{
					byte next = NativeInterop.ReadByteAt(data, 5);
					endsCleanly = next == 10 || (next == 13 && (length <= 6 || NativeInterop.ReadByteAt(data, 6) == 10));
				}
			}
			if (endsCleanly)
			{
				return;
			}
			// An unclean end is a strict error under flag five, a normal error under flag two, and
			// otherwise only a warning.
			if (this.IsFlagFive())
			{
				this.AddError(OperatorToken.StrictTrailerSyntax(), ManifestStrings.ResolveString(-42263229));
			}
			else if (this.IsFlagTwo())
			{
				this.AddError(OperatorToken.TrailerSyntax(), ManifestStrings.ResolveString(-42263229));
			}
			else
			{
				this.AddWarning(ManifestStrings.ResolveString(-42263229));
			}
		}
	}

	public override void OnResourceRef(nint data)
	{
		// The nine bytes at offsets 0 to 8 must match fixed values, and byte 9 must not be
		// regular, so the keyword is not followed directly by more regular characters.
		if (NativeInterop.ReadByteAt(data) != 115 || NativeInterop.ReadByteAt(data, 1) != 116 || NativeInterop.ReadByteAt(data, 2) != 97 || NativeInterop.ReadByteAt(data, 3) != 114 || NativeInterop.ReadByteAt(data, 4) != 116 || NativeInterop.ReadByteAt(data, 5) != 120 || NativeInterop.ReadByteAt(data, 6) != 114 || NativeInterop.ReadByteAt(data, 7) != 101 || NativeInterop.ReadByteAt(data, 8) != 102 || PdfLexerBase.IsRegular(NativeInterop.ReadByteAt(data, 9)))
		{
			this.AddError(OperatorToken.General(), ManifestStrings.ResolveString(-42263059));
		}
	}

	public override void OnDictionaryBegin(ulong offset, DictAtom trailer, bool isFirst)
	{
		// errorCount counts calls that carry a trailer or are not the first, but only increments
		// while it is at most 2, so it stops at 3.
		if (this.errorCount <= 2 && (trailer != null || !isFirst))
		{
			this.errorCount++;
		}
		if (trailer != null)
		{
			// One entry is kept as an atom with null atoms excluded; the other is reduced to
			// whether it is present and not null.
			Atom atom = PdfLexerBase.ExcludeNullAtom(trailer[ManifestStrings.ResolveString(-42008893)]);
			bool flag = !PdfLexerBase.IsNullOrNullAtom(trailer[ManifestStrings.ResolveString(-42008847)]);
			if (isFirst)
			{
				this.headerAtom = atom;
				this.isHeaderRead = flag;
			}
			// A headerOffset of 0 means nothing recorded yet; afterwards the lowest offset wins.
			// Unlike OnFontBegin, the first call also competes here.
			if (this.headerOffset == 0L || offset < this.headerOffset)
			{
				this.headerOffset = offset;
				this.dataAtom = atom;
				this.isDirty = flag;
			}
			// The base handler is only called when a trailer was supplied.
			base.OnDictionaryBegin(offset, trailer, isFirst);
		}
	}

	public override void OnFontBegin(ulong offset, StreamObject stream, bool isFirst)
	{
		// Same capped count as errorCount in OnDictionaryBegin, kept in frameCount.
		if (this.frameCount <= 2 && (stream != null || !isFirst))
		{
			this.frameCount++;
		}
		if (stream != null)
		{
			this.isEnded = true;
			// The stream content is cast directly, so a stream whose content is not a DictAtom
			// throws InvalidCastException.
			DictAtom dict = (DictAtom)stream.Content;
			Atom atom = PdfLexerBase.ExcludeNullAtom(dict[ManifestStrings.ResolveString(-42008893)]);
			bool flag = !PdfLexerBase.IsNullOrNullAtom(dict[ManifestStrings.ResolveString(-42008847)]);
			if (isFirst)
			{
				this.firstXrefAtom = atom;
				this.firstXrefIsValid = flag;
			}
			else if (this.dataOffset == 0L || offset < this.dataOffset)
			{
				this.dataOffset = offset;
				this.earliestXrefAtom = atom;
				this.earliestXrefIsValid = flag;
			}
			base.OnFontBegin(offset, stream, isFirst);
		}
	}

	public override void OnPairRef(nint start, nint current)
	{
		// A start that differs from current is reported, but checking continues.
		if (start != current)
		{
			this.AddError(OperatorToken.General(), ManifestStrings.ResolveString(-42263099));
		}
		byte next;
		// Four fixed bytes must be followed by a non-regular byte; next keeps that byte for the
		// stricter check below.
		if (NativeInterop.ReadByteAt(start) != 120 || NativeInterop.ReadByteAt(start, 1) != 114 || NativeInterop.ReadByteAt(start, 2) != 101 || NativeInterop.ReadByteAt(start, 3) != 102 || PdfLexerBase.IsRegular(next = NativeInterop.ReadByteAt(start, 4)))
		{
			this.AddError(OperatorToken.General(), ManifestStrings.ResolveString(-42266100));
			return;
		}
		if (this.IsFlagFive() || this.IsFlagTwo())
		{
			// Under flag five or two, the byte after the keyword must be 10 followed by a regular
			// byte, 13 followed by a regular byte, or 13 then 10 followed by a regular byte.
			// Example: 13, 10 and then a digit passes, while 32 after the keyword fails.
			if ((next == 10) ? !PdfLexerBase.IsRegular(NativeInterop.ReadByteAt(start, 5)) : (next != 13 || (!PdfLexerBase.IsRegular(next = NativeInterop.ReadByteAt(start, 5)) && (next != 10 || !PdfLexerBase.IsRegular(NativeInterop.ReadByteAt(start, 6))))))
			{
				this.AddError((this.IsFlagFive() ? OperatorToken.StrictXrefSyntax() : OperatorToken.XrefSyntax()), ManifestStrings.ResolveString(-42266013));
			}
		}
	}

	public override void OnStreamData(nint data, ulong length, int first, int count)
	{
		// Lengths above long.MaxValue are reported and clamped so the signed helpers below get a
		// usable limit.
		long limit = (long)length;
		if (length > long.MaxValue)
		{
			this.AddError(OperatorToken.General(), ManifestStrings.ResolveString(-42265967));
			limit = long.MaxValue;
		}
		// Only under flag two, not flag five: the first token must end on byte 32, and one more
		// step within the limit must land on a regular byte.
		if (this.IsFlagTwo())
		{
			long position = 0L;
			if (PdfLexerBase.SkipToken(data, limit, ref position) != 32 || !PdfLexerBase.AdvanceIfBelow(limit, ref position) || !PdfLexerBase.IsRegular(PdfLexerBase.ReadByteAt(data, position)))
			{
				this.AddError(OperatorToken.XrefSyntax(), ManifestStrings.ResolveString(-42265890));
			}
		}
	}

	public override void OnNumbers(int objectNumber, int generation, nint data, ulong length)
	{
		if (data == IntPtr.Zero)
		{
			// A null pointer only records hasEmptyTrailer and skips every check.
			this.hasEmptyTrailer = true;
			return;
		}
		byte current;
		if (this.IsFlagFive() || this.IsFlagTwo())
		{
			// Reads the byte just before data, which must be 10 or 13 under flag five or two.
			current = NativeInterop.ReadByteAt(data, -1);
			if (current != 10 && current != 13)
			{
				this.ReportError((this.IsFlagFive() ? OperatorToken.StrictObjectSyntax() : OperatorToken.ObjectSyntax()), ManifestStrings.ResolveString(-42265763), new object[] { objectNumber, generation });
			}
		}
		// Clamped for the forward scan; the trailing checks at the end are skipped entirely when
		// length exceeds long.MaxValue.
		long limit = (long)length;
		if (length > long.MaxValue)
		{
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42265616), new object[] { objectNumber, generation });
			limit = long.MaxValue;
		}
		long position = 0L;
		// Each of the first two tokens must end in a whitespace byte followed by a regular byte.
		// These layout problems are reported only under flag five or two, with the whitespace
		// skipped between them.
		current = PdfLexerBase.SkipToken(data, limit, ref position);
		if (!PdfLexerBase.IsWhitespace(current) || !PdfLexerBase.AdvanceIfBelow(limit, ref position) || !PdfLexerBase.IsRegular(PdfLexerBase.ReadByteAt(data, position)))
		{
			if (this.IsFlagFive() || this.IsFlagTwo())
			{
				this.ReportError((this.IsFlagFive() ? OperatorToken.StrictObjectSyntax() : OperatorToken.ObjectSyntax()), ManifestStrings.ResolveString(-42265642), new object[] { objectNumber, generation });
			}
		}
		current = PdfLexerBase.SkipWhitespace(data, limit, ref position);
		current = PdfLexerBase.SkipToken(data, limit, ref position);
		if (!PdfLexerBase.IsWhitespace(current) || !PdfLexerBase.AdvanceIfBelow(limit, ref position) || !PdfLexerBase.IsRegular(PdfLexerBase.ReadByteAt(data, position)))
		{
			if (this.IsFlagFive() || this.IsFlagTwo())
			{
				this.ReportError((this.IsFlagFive() ? OperatorToken.StrictObjectSyntax() : OperatorToken.ObjectSyntax()), ManifestStrings.ResolveString(-42266555), new object[] { objectNumber, generation });
			}
		}
		current = PdfLexerBase.SkipWhitespace(data, limit, ref position);
		// The position + 3 bound is tested first so the three keyword bytes stay in range; the
		// pre-increments leave position on the third byte.
		if (position + 3 > limit || current != 111 || PdfLexerBase.ReadByteAt(data, ++position) != 98 || PdfLexerBase.ReadByteAt(data, ++position) != 106)
		{
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42266430), new object[] { objectNumber, generation });
		}
		else if (this.IsFlagFive() || this.IsFlagTwo())
		{
			// Under flag five or two the byte after the keyword must exist and be 13 or 10.
			if (!PdfLexerBase.AdvanceIfBelow(limit, ref position) || ((current = PdfLexerBase.ReadByteAt(data, position)) != 13 && current != 10))
			{
				this.ReportError((this.IsFlagFive() ? OperatorToken.StrictObjectSyntax() : OperatorToken.ObjectSyntax()), ManifestStrings.ResolveString(-42266314), new object[] { objectNumber, generation });
			}
		}
		if (length <= long.MaxValue)
		{
			// When the last byte is regular and position is at least 6, position moves to limit,
			// so the backward reads start at the last byte; otherwise one trailing non-regular
			// byte is allowed. Example: a length of 20 ending in a non-regular byte reads the
			// keyword from bytes 18 down to 13 and tests byte 12.
			position = limit - 1;
			if (position >= 6 && PdfLexerBase.IsRegular(PdfLexerBase.ReadByteAt(data, position)))
			{
				position++;
			}
			// Six bytes read backwards must match fixed values, and the byte before them must not
			// be regular; current keeps that byte.
			if (position < 7 || PdfLexerBase.ReadByteAt(data, --position) != 106 || PdfLexerBase.ReadByteAt(data, --position) != 98 || PdfLexerBase.ReadByteAt(data, --position) != 111 || PdfLexerBase.ReadByteAt(data, --position) != 100 || PdfLexerBase.ReadByteAt(data, --position) != 110 || PdfLexerBase.ReadByteAt(data, --position) != 101 || PdfLexerBase.IsRegular(current = PdfLexerBase.ReadByteAt(data, --position)))
			{
				this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42266300), new object[] { objectNumber, generation });
			}
			else
			{
				if (this.IsFlagFive() || this.IsFlagTwo())
				{
					switch (current)
					{
					case 10:
					case 13:
						break;
					default:
						this.ReportError((this.IsFlagFive() ? OperatorToken.StrictObjectSyntax() : OperatorToken.ObjectSyntax()), ManifestStrings.ResolveString(-42266225), new object[] { objectNumber, generation });
						break;
					}
				}
				// A regular last byte is reported with the same text as a missing keyword; under
				// flag five or two a non-regular last byte must still be 10 or 13.
				current = PdfLexerBase.ReadByteAt(data, limit - 1);
				if (PdfLexerBase.IsRegular(current))
				{
					this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42266300), new object[] { objectNumber, generation });
				}
				else if (this.IsFlagFive() || this.IsFlagTwo())
				{
					switch (current)
					{
					case 10:
					case 13:
						break;
					default:
						this.ReportError((this.IsFlagFive() ? OperatorToken.StrictObjectSyntax() : OperatorToken.ObjectSyntax()), ManifestStrings.ResolveString(-42266160), new object[] { objectNumber, generation });
						break;
					}
				}
			}
		}
	}

	public override void OnIndexedDictionary(int objectNumber, int generation, DictAtom dict, nint data, ulong length)
	{
		// bodyEnd starts at the full length and shrinks once a line end after the opening keyword
		// is found; position walks backwards from the end.
		long bodyEnd = (long)length;
		long position = bodyEnd;
		byte current = 0;
		// The first six bytes must match fixed values; length is tested first so the reads stay in
		// range.
		if (length < 6 || NativeInterop.ReadByteAt(data) != 115 || NativeInterop.ReadByteAt(data, 1) != 116 || NativeInterop.ReadByteAt(data, 2) != 114 || NativeInterop.ReadByteAt(data, 3) != 101 || NativeInterop.ReadByteAt(data, 4) != 97 || NativeInterop.ReadByteAt(data, 5) != 109)
		{
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42264987), new object[] { objectNumber, generation });
		}
		else
		{
			bool hasLineEnd = false;
			if (length >= 7)
			{
				byte next = NativeInterop.ReadByteAt(data, 6);
				current = next;
				// Byte 10 at offset 6 takes 7 bytes off bodyEnd; byte 13 counts only with byte 10
				// after it and takes 8; a lone 13 counts as no line end.
				if (next == 10 || (current == 13 && length >= 8 && NativeInterop.ReadByteAt(data, 7) == 10))
				{
					bodyEnd -= ((current == 10) ? 7 : 8);
					hasLineEnd = true;
				}
			}
			if (!hasLineEnd && (this.IsFlagFive() || this.IsFlagTwo()))
			{
				this.ReportError((this.IsFlagFive() ? OperatorToken.StrictStreamSyntax() : OperatorToken.StreamSyntax()), ManifestStrings.ResolveString(-42264916), new object[] { objectNumber, generation });
			}
		}
		if (length > long.MaxValue)
		{
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42265616), new object[] { objectNumber, generation });
		}
		else if (position < 9 || PdfLexerBase.ReadByteAt(data, --position) != 109 || PdfLexerBase.ReadByteAt(data, --position) != 97 || PdfLexerBase.ReadByteAt(data, --position) != 101 || PdfLexerBase.ReadByteAt(data, --position) != 114 || PdfLexerBase.ReadByteAt(data, --position) != 116 || PdfLexerBase.ReadByteAt(data, --position) != 115 || PdfLexerBase.ReadByteAt(data, --position) != 100 || PdfLexerBase.ReadByteAt(data, --position) != 110 || PdfLexerBase.ReadByteAt(data, --position) != 101)
		{
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42264837), new object[] { objectNumber, generation });
		}
		else if (this.IsFlagFive() || this.IsFlagTwo())
		{
			int endLength = 10;
			bool hasLineEndBefore = false;
			// Under flag five or two the byte before the closing keyword must be 13 or 10; if not,
			// it is reported and endLength drops from 10 to 9.
			if (position > 0)
			{
				byte before = PdfLexerBase.ReadByteAt(data, --position);
				current = before;
				hasLineEndBefore = before == 13 || current == 10;
			}
			if (!hasLineEndBefore)
			{
				this.ReportError((this.IsFlagFive() ? OperatorToken.StrictStreamSyntax() : OperatorToken.StreamSyntax()), ManifestStrings.ResolveString(-42264799), new object[] { objectNumber, generation });
				endLength--;
			}
			// True only when bodyEnd was reduced above, that is, when a line end followed the
			// opening keyword.
			if (bodyEnd + 7 <= (long)length)
			{
				NumberAtom declared = dict[ManifestStrings.ResolveString(-42008816)] as NumberAtom;
				int declaredLength = 0;
				// The declared number must equal bodyEnd minus endLength. It also passes when the
				// byte before the closing keyword is 10, the declared value is one less, and the
				// byte before that is 13. Example: length 100 with byte 10 after the opening
				// keyword gives bodyEnd 93, so the expected value is 83, and 82 passes with 13 and
				// 10 before the closing keyword.
				if (declared == null || ((declaredLength = declared.IntValue) != (bodyEnd = bodyEnd - endLength) && (current != 10 || declaredLength + 1 != bodyEnd || PdfLexerBase.ReadByteAt(data, --position) != 13)))
				{
					// A declared value exactly one above the computed length gets its own message;
					// every other mismatch, including a missing number, gets the general one.
					if (declared != null && endLength == 10 && declaredLength == bodyEnd + 1)
					{
						this.ReportError((this.IsFlagFive() ? OperatorToken.StrictStreamSyntax() : OperatorToken.StreamSyntax()), ManifestStrings.ResolveString(-42264759), new object[] { objectNumber, generation });
					}
					else
					{
						this.ReportError((this.IsFlagFive() ? OperatorToken.StrictStreamSyntax() : OperatorToken.StreamSyntax()), ManifestStrings.ResolveString(-42264595), new object[] { objectNumber, generation });
					}
				}
			}
		}
		// The base handler runs after all checks, whatever was reported.
		base.OnIndexedDictionary(objectNumber, generation, dict, data, length);
	}

	/// <summary>
	/// Three object kinds map to their own texts, and every other kind to a fallback text; the
	/// result is always the first argument of the parse-error formats.
	/// </summary>
	private static string GetObjectKindText(ObjectKind kind)
	{
		return kind switch
		{
			ObjectKind.Object => ManifestStrings.ResolveString(-42270549), 
			ObjectKind.Stream => ManifestStrings.ResolveString(-42249896), 
			ObjectKind.Xref => ManifestStrings.ResolveString(-42265550), 
			_ => ManifestStrings.ResolveString(-42055142), 
		};
	}

	/// <summary>
	/// Under flag one the message is an error with the given token; otherwise it becomes a warning
	/// and the token is not used.
	/// </summary>
	private void ReportByLevel(OperatorToken token, string format, object[] args)
	{
		if (this.IsFlagOne())
		{
			this.ReportError(token, format, args);
		}
		else
		{
			this.ReportWarning(format, args);
		}
	}

	/// <summary>
	/// Same choice, with the arguments packed as object id, position and name.
	/// </summary>
	private void ReportByLevel(OperatorToken token, string format, int objectId, long position, string name)
	{
		if (this.IsFlagOne())
		{
			this.ReportError(token, format, new object[] { objectId, position, name });
		}
		else
		{
			this.ReportWarning(format, new object[] { objectId, position, name });
		}
	}

	/// <summary>
	/// Each kind maps to one format with the kind text, object number, generation and position.
	/// Limit-related kinds go through ReportByLevel with a limits token and add limit as a fifth
	/// argument. The two recovery kinds are reported only under flag five or two. CatchAll, Ignore
	/// and any unlisted kind report nothing.
	/// </summary>
	public override void OnParseError(ParseErrorKind kind, int objectNumber, int generation, ObjectKind objectKind, ulong position, long limit)
	{
		switch (kind)
		{
		case ParseErrorKind.Parse:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42265572), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.BadOperatorTryingAgain:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42265431), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.BadOperand:
			this.ReportByLevel((this.IsFlagFive() ? OperatorToken.StrictLimitsCheck() : OperatorToken.LimitsCheck()), ManifestStrings.ResolveString(-42265346), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.OperandExceedsLimit:
			this.ReportByLevel((this.IsFlagFive() ? OperatorToken.StrictLimitsCheck() : OperatorToken.LimitsCheck()), ManifestStrings.ResolveString(-42265285), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.TooManyOperands:
			this.ReportByLevel((this.IsFlagFive() ? OperatorToken.StrictLimitsCheck() : OperatorToken.LimitsCheck()), ManifestStrings.ResolveString(-42265243), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.TooFewOperands:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42265167), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.OperationFailedDueToLimit:
			this.ReportByLevel((this.IsFlagFive() ? OperatorToken.StrictLimitsCheck() : OperatorToken.LimitsCheck()), ManifestStrings.ResolveString(-42265103), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position, (ulong)limit });
			break;
		case ParseErrorKind.OperationFailed:
			this.ReportByLevel((this.IsFlagFive() ? OperatorToken.StrictLimitsCheck() : OperatorToken.LimitsCheck()), ManifestStrings.ResolveString(-42210805), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position, (ulong)limit });
			break;
		case ParseErrorKind.OperationSuccessfulDueToRecovery:
			if (this.IsFlagFive() || this.IsFlagTwo())
			{
				this.ReportError((this.IsFlagFive() ? OperatorToken.StrictRecoveryNote() : OperatorToken.RecoveryNote()), ManifestStrings.ResolveString(-42210735), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			}
			break;
		case ParseErrorKind.OperationSuccessfulDueToIncomplete:
			if (this.IsFlagFive() || this.IsFlagTwo())
			{
				this.ReportError((this.IsFlagFive() ? OperatorToken.StrictRecoveryNote() : OperatorToken.RecoveryNote()), ManifestStrings.ResolveString(-42210624), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			}
			break;
		case ParseErrorKind.OperatorNotFound:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42210440), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.OperandNotFound:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42210384), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.OperandBufferNotFound:
			this.ReportByLevel((this.IsFlagFive() ? OperatorToken.StrictLimitsCheck() : OperatorToken.LimitsCheck()), ManifestStrings.ResolveString(-42210354), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position, (ulong)limit });
			break;
		case ParseErrorKind.UndefinedParse:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42211326), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.UndefinedAfterRecovery:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42211251), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.UndefinedAfterEOR:
			this.ReportByLevel((this.IsFlagFive() ? OperatorToken.StrictLimitsCheck() : OperatorToken.LimitsCheck()), ManifestStrings.ResolveString(-42211194), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position, (ulong)limit });
			break;
		case ParseErrorKind.UndefinedCorruption:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42211120), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.UndefinedImplementationLimit:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42211052), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.UndefinedOperationFailedDueToLimit:
			this.ReportByLevel((this.IsFlagFive() ? OperatorToken.StrictLimitsCheck() : OperatorToken.LimitsCheck()), ManifestStrings.ResolveString(-42210910), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position, (ulong)limit });
			break;
		case ParseErrorKind.UndefinedOperationFailed:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42210817), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.Unknown:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42209743), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.Unexpected:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42209715), new object[] { ActionResolver.GetObjectKindText(objectKind), objectNumber, generation, position });
			break;
		case ParseErrorKind.CatchAll:
		case ParseErrorKind.Ignore:
		default:
			break;
		}
	}

	public override void OnObjectRange(IndirectObject obj, ulong start, ulong size)
	{
		// A missing object, non-dictionary content or a missing number all give 0.0, which falls
		// outside the range and changes nothing.
		DictAtom dict = ((obj != null) ? (obj.Content as DictAtom) : null);
		NumberAtom number = ((dict != null) ? (dict[ManifestStrings.ResolveString(-42021823)] as NumberAtom) : null);
		double value = ((number == null) ? 0.0 : number.RealValue);
		if (value >= 1.0 && value < 2.0)
		{
			this.isFallbackMode = true;
			// Example: start 1000 and size 30 give 1030, which is above 1024 and is reported.
			if (start + size > 1024)
			{
				this.AddError(OperatorToken.General(), ManifestStrings.ResolveString(-42209633));
			}
		}
		// The base handler runs whatever the value was.
		base.OnObjectRange(obj, start, size);
	}

	/// <summary>
	/// Linear search where the first entry with the key decides: the key is required only when its
	/// value's Flags contain every bit of AtomFlag.AND_R. A null resource or null entries give
	/// false.
	/// </summary>
	private static bool IsRequiredKey(FontResource resource, string key)
	{
		if (resource == null || resource.Entries == null)
		{
			return false;
		}
		for (int i = 0; i < resource.Entries.Length; i++)
		{
			if (resource.Entries[i].Key == key)
			{
				return (resource.Entries[i].Value.Flags & AtomFlag.AND_R) == AtomFlag.AND_R;
			}
		}
		return false;
	}

	public override void OnOperator(IndirectObject obj, PdfObjectKind kind, string key)
	{
		if (obj == null)
		{
			// Without an object, only the Catalog kind is reported; other kinds fall through to
			// the base handler silently.
			if (kind == PdfObjectKind.Catalog)
			{
				this.AddError(OperatorToken.General(), ManifestStrings.ResolveString(-42209492));
			}
		}
		else
		{
			ColorSpaceBase2 definition = FormulaBuilder.Find(kind);
			// Definitions that are not a FontResource leave resource null, so no key counts as
			// required and no entry is resolved.
			FontResource resource = definition as FontResource;
			DictAtom dict = (DictAtom)obj.Content;
			Atom atom = dict[key];
			// The value is resolved first, and a result that is still null or a reference counts
			// as missing.
			if (PdfLexerBase.IsNullOrReferenceAtom(obj.ResolveAtom(atom)))
			{
				if (ActionResolver.IsRequiredKey(resource, key))
				{
					// Arguments are the object id, null for the second slot, and a formatted text
					// naming the key.
					this.ReportError(OperatorToken.General(), FormatMessage(definition.DisplayName), new object[] { obj.ObjectId, null, ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42269538), new object[1] { key }) });
				}
			}
			else
			{
				KeyValuePair<string, ExpressionBuilder3>[] entries = ((resource != null) ? resource.Entries : null);
				if (entries != null)
				{
					// The loop does not stop at the first match, so each entry with the key is
					// resolved in turn.
					for (int i = 0; i < entries.Length; i++)
					{
						if (entries[i].Key == key)
						{
							AtomLink link = new AtomLink(obj, dict);
							// Each match gets a fresh writer and image state built over this
							// object's dictionary, and ReleaseBounds runs on the writer's target
							// once the field is resolved.
							AtomWriter<ColorSpaceBase2> writer = new AtomWriter<ColorSpaceBase2>(resource, obj, new ImageState(resource, in link));
							OperationQueue queue = null;
							AtomFlag flag;
							this.ResolveField(true, new TraceContext(ref writer, key), entries[i].Value, atom, null, null, ref queue, writer.Target, new ColorProfile2(dict, key), out flag);
							writer.Target.ReleaseBounds();
						}
					}
				}
			}
		}
		base.OnOperator(obj, kind, key);
	}

	/// <summary>
	/// A missing value is reported only when the key is required. A present value must be a
	/// NameAtom whose Text equals expected by ordinal, case-sensitive string comparison; the base
	/// handler always runs afterwards.
	/// </summary>
	public override void OnOperator(IndirectObject obj, PdfObjectKind kind, string key, string expected)
	{
		DictAtom dict = (DictAtom)obj.Content;
		Atom atom = obj.ResolveAtom(dict[key]);
		if (PdfLexerBase.IsNullOrReferenceAtom(atom))
		{
			ColorSpaceBase2 definition = FormulaBuilder.Find(kind);
			if (ActionResolver.IsRequiredKey(definition as FontResource, key))
			{
				this.ReportError(OperatorToken.General(), FormatMessage(definition.DisplayName), new object[] { obj.ObjectId, null, ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42263693), new object[2] { key, expected }) });
			}
		}
		else
		{
			NameAtom name = atom as NameAtom;
			if (name == null || name.Text != expected)
			{
				this.ReportError(OperatorToken.General(), FormatMessage(FormulaBuilder.Find(kind).DisplayName), new object[] { obj.ObjectId, null, ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42209526), new object[2] { key, expected }) });
			}
		}
		base.OnOperator(obj, kind, key, expected);
	}

	/// <summary>
	/// Same as the name overload, but compares NumberAtom.IntValue with expected.
	/// </summary>
	public override void OnOperator(IndirectObject obj, PdfObjectKind kind, string key, int expected)
	{
		DictAtom dict = (DictAtom)obj.Content;
		Atom atom = obj.ResolveAtom(dict[key]);
		if (PdfLexerBase.IsNullOrReferenceAtom(atom))
		{
			ColorSpaceBase2 definition = FormulaBuilder.Find(kind);
			if (ActionResolver.IsRequiredKey(definition as FontResource, key))
			{
				this.ReportError(OperatorToken.General(), FormatMessage(definition.DisplayName), new object[] { obj.ObjectId, null, ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42263693), new object[2] { key, expected }) });
			}
		}
		else
		{
			NumberAtom number = atom as NumberAtom;
			if (number == null || number.IntValue != expected)
			{
				this.ReportError(OperatorToken.General(), FormatMessage(FormulaBuilder.Find(kind).DisplayName), new object[] { obj.ObjectId, null, ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42209526), new object[2] { key, expected }) });
			}
		}
		base.OnOperator(obj, kind, key, expected);
	}

	/// <summary>
	/// Compares RealValue with exact equality, so 1.0000001 does not match an expected 1.0.
	/// </summary>
	public override void OnOperator(IndirectObject obj, PdfObjectKind kind, string key, double expected)
	{
		DictAtom dict = (DictAtom)obj.Content;
		Atom atom = obj.ResolveAtom(dict[key]);
		if (PdfLexerBase.IsNullOrReferenceAtom(atom))
		{
			ColorSpaceBase2 definition = FormulaBuilder.Find(kind);
			if (ActionResolver.IsRequiredKey(definition as FontResource, key))
			{
				this.ReportError(OperatorToken.General(), FormatMessage(definition.DisplayName), new object[] { obj.ObjectId, null, ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42263693), new object[2] { key, expected }) });
			}
		}
		else
		{
			NumberAtom number = atom as NumberAtom;
			if (number == null || number.RealValue != expected)
			{
				this.ReportError(OperatorToken.General(), FormatMessage(FormulaBuilder.Find(kind).DisplayName), new object[] { obj.ObjectId, null, ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42209526), new object[2] { key, expected }) });
			}
		}
		base.OnOperator(obj, kind, key, expected);
	}

	/// <summary>
	/// Unlike the other overloads, the raw entry is not resolved, and it counts as missing only
	/// when null or a null atom. A present value must be a reference with the same object and
	/// generation numbers, and messages show the expected pair formatted together.
	/// </summary>
	public override void OnOperatorInvoked(IndirectObject obj, PdfObjectKind kind, string key, int objectNumber, int generation)
	{
		Atom atom = ((DictAtom)obj.Content)[key];
		if (PdfLexerBase.IsNullOrNullAtom(atom))
		{
			ColorSpaceBase2 definition = FormulaBuilder.Find(kind);
			if (ActionResolver.IsRequiredKey(definition as FontResource, key))
			{
				this.ReportError(OperatorToken.General(), FormatMessage(definition.DisplayName), new object[] { obj.ObjectId, null, ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42263693), new object[2]
				{
					key,
					ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42209517), new object[2] { objectNumber, generation })
				}) });
			}
		}
		else
		{
			ReferenceAtom2 reference = atom as ReferenceAtom2;
			if (reference == null || reference.ObjectNumber != objectNumber || reference.GenerationNumber != generation)
			{
				this.ReportError(OperatorToken.General(), FormatMessage(FormulaBuilder.Find(kind).DisplayName), new object[] { obj.ObjectId, null, ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42209526), new object[2]
				{
					key,
					ActionResolver.FormatMessage(ManifestStrings.ResolveString(-42209517), new object[2] { objectNumber, generation })
				}) });
			}
		}
		base.OnOperatorInvoked(obj, kind, key, objectNumber, generation);
	}

	/// <summary>
	/// True when GetTargetKind contains any of the three limits bits.
	/// </summary>
	[SpecialName]
	public override bool ShouldStop()
	{
		return (this.GetTargetKind() & (ConformanceFlags.CurrentLimits | ConformanceFlags.LegacyLimits | ConformanceFlags.Limits)) != 0;
	}

	/// <summary>
	/// OperationFailedDueToLimit serves as the "nothing failed" marker here. The legacy limits bit
	/// is tested first and allows plus or minus 32767; otherwise the current or plain limits bits
	/// allow plus or minus float.MaxValue. Example: 40000 fails under legacy limits but passes
	/// under current limits. NaN fails every comparison and is accepted.
	/// </summary>
	public override bool OnValueAccepted(ContentStreamParserBase parser, string name, double value)
	{
		ParseErrorKind failure = ParseErrorKind.OperationFailedDueToLimit;
		ConformanceFlags flags = this.GetTargetKind();
		if ((flags & ConformanceFlags.LegacyLimits) != 0)
		{
			if (value > 32767.0 || value < -32767.0)
			{
				failure = ParseErrorKind.BadOperand;
			}
		}
		else if ((flags & (ConformanceFlags.CurrentLimits | ConformanceFlags.Limits)) != 0 && (value > 3.4028234663852886E+38 || value < -3.4028234663852886E+38))
		{
			failure = ParseErrorKind.BadOperand;
		}
		if (failure == ParseErrorKind.OperationFailedDueToLimit)
		{
			return true;
		}
		long position;
		long length;
		// Only the source object and position are used in the report; length is ignored.
		IndirectObject source = parser.ReadStreamData(out position, out length);
		if (failure == ParseErrorKind.BadOperand)
		{
			this.ReportByLevel((this.IsFlagFive() ? OperatorToken.StrictLimitsCheck() : OperatorToken.LimitsCheck()), (name == null) ? ManifestStrings.ResolveString(-42209372) : ManifestStrings.ResolveString(-42209439), source.ObjectId, position, name);
		}
		return false;
	}

	/// <summary>
	/// TooManyOperands and TooFewOperands are always errors, and TooFewOperands picks its format by
	/// whether name is null. OperandsNotFound is a strict error under flag five, a normal error
	/// under flag two, and otherwise a warning. Other kinds report nothing, although the stream
	/// position is still read.
	/// </summary>
	public override void OnValueSet(ContentStreamParserBase parser, ParseMessageKind kind, string name)
	{
		long position;
		long length;
		IndirectObject source = parser.ReadStreamData(out position, out length);
		switch (kind)
		{
		case ParseMessageKind.TooManyOperands:
			this.ReportError(OperatorToken.General(), ManifestStrings.ResolveString(-42210275), new object[] { position, source.ObjectId });
			break;
		case ParseMessageKind.TooFewOperands:
			this.ReportError(OperatorToken.General(), (name == null) ? ManifestStrings.ResolveString(-42210162) : ManifestStrings.ResolveString(-42210238), new object[] { position, source.ObjectId, name });
			break;
		case ParseMessageKind.OperandsNotFound:
		{
			string format = ((name == null) ? ManifestStrings.ResolveString(-42209993) : ManifestStrings.ResolveString(-42210064));
			if (this.IsFlagFive())
			{
				this.ReportError(OperatorToken.StrictOperatorCheck(), format, new object[] { position, source.ObjectId, name });
			}
			else if (this.IsFlagTwo())
			{
				this.ReportError(OperatorToken.OperatorCheck(), format, new object[] { position, source.ObjectId, name });
			}
			else
			{
				this.ReportWarning(format, new object[] { position, source.ObjectId, name });
			}
			break;
		}
		}
	}

	public override void OnNameSet(ContentStreamParserBase parser, string name, string value)
	{
		long position;
		long length;
		IndirectObject source = parser.ReadStreamData(out position, out length);
		// Always an error, with position, object id, value and name; the format depends on whether
		// name is null.
		this.ReportError(OperatorToken.General(), (name == null) ? ManifestStrings.ResolveString(-42209881) : ManifestStrings.ResolveString(-42209936), new object[] { position, source.ObjectId, value, name });
	}

	public override void OnNameRemoved(ContentStreamParserBase parser, string name)
	{
		long position;
		long length;
		IndirectObject source = parser.ReadStreamData(out position, out length);
		// Always an error with position, object id and name, and a format chosen by whether name
		// is null.
		this.ReportError(OperatorToken.General(), (name == null) ? ManifestStrings.ResolveString(-42209832) : ManifestStrings.ResolveString(-42209898), new object[] { position, source.ObjectId, name });
	}

	/// <summary>
	/// Non-reference atoms come back unchanged. A reference is resolved against the queue, and the
	/// result is the returned queue's RootAtom, or null when no queue comes back; the found flag is
	/// discarded.
	/// </summary>
	protected Atom ResolveAtom(Atom atom, OperationQueue queue)
	{
		bool found = false;
		OperationQueue resolved = ResolveChain(atom, queue, out atom, ref found);
		Atom result = atom;
		if (result == null)
		{
			result = resolved?.RootAtom;
			return result;
		}
		return result;
	}

	/// <summary>
	/// Same resolution as ResolveChain, starting from no queue.
	/// </summary>
	private OperationQueue ResolveFinal(Atom atom, out Atom result, ref bool found)
	{
		return ResolveChain(atom, null, out result, ref found);
	}

	/// <summary>
	/// For a reference, result is set to null and the queue from Resolve is returned. For any other
	/// atom, result is the atom itself and the return value is null, so callers tell the two cases
	/// apart by which output is set.
	/// </summary>
	protected OperationQueue ResolveChain(Atom atom, OperationQueue queue, out Atom result, ref bool found)
	{
		if (atom is ReferenceAtom2 reference)
		{
			result = null;
			return Resolve(reference.ObjectNumber, queue, ref found);
		}
		result = atom;
		return null;
	}
}
