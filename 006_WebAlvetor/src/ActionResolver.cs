/*
 * Builds an action resolver on top of PdfLexerBase for one of nine ActionKind variants. The
 * constructor maps the kind to a slot index and a four-character code, fetches up to three flag
 * words for that code, and keeps the word at the chosen slot. It throws if the slot was not filled
 * or if the word lacks every bit of the target kind. After that it creates the decoder context and
 * the empty collections. Two static helpers test names against fixed sets of strings.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG.Atoms;

internal sealed partial class ActionResolver : PdfLexerBase
{
	/// <summary>
	/// The ActionKind given to the constructor; the switch there reads it to pick the flag slot and
	/// code.
	/// </summary>
	private	ActionKind 						ColorSpaceContext;

	/// <summary>
	/// Set together with baseOffset to the same flag word from the selected slot at construction.
	/// </summary>
	private	long						lastTickStamp;

	private	long						baseOffset;

	protected	DecoderContext						Context;

	private	bool						inCycle;

	private	string						messagePrefix;

	private	List<FormulaBuilder.ParsedLine>					errorSegments;

	private	List<FormulaBuilder.ParsedLine>					resultSegments;

	private	VersionNumber							GraphicsState;

	private	int							errorCount;

	private	int							frameCount;

	private	bool						isFallbackMode;

	private	Atom						headerAtom;

	private	bool						isHeaderRead;

	private	ulong						headerOffset;

	private	Atom						dataAtom;

	private	bool						isDirty;

	private	bool						isEnded;

	private Atom						firstXrefAtom;

	private	bool						firstXrefIsValid;

	private	ulong						dataOffset;

	private	Atom						earliestXrefAtom;

	private bool						earliestXrefIsValid;

	private	bool						hasEmptyTrailer;

	/// <summary>
	/// A sorted dictionary, so enumeration visits blocks in ascending index order, unlike the
	/// first-in, first-out pending queue.
	/// </summary>
	private SortedDictionary<int, OperationQueue>	blocksByIndex;

	private Queue<OperationQueue>					pending;

	private int[]						lineOffsets;

	private FlaggedBase[]						annotations;

	private	List<ResourceMap>					chunkHandlers;

	private	List<ColorEntry>					CachedStreams;

	private	List<ResourceEntry>					definitions;

	private	List<TaggedValue>					ruleEntries;

	private	List<ElementRef>					fontRecords;

	private	List<TargetState>					annotationRecords;

	private	int							kind;

	private	int							columnIndex;

	private ContentStreamInterpreter						    reader;



	public ActionResolver(Document2 a, ActionKind b) : this(a, b, false)
	{
	}

	/// <summary>
	/// The flag e controls only whether the two segment lists are created; every validation step
	/// runs either way.
	/// </summary>
	private ActionResolver(Document2 a, ActionKind b, bool e) : base(a)
	{
		ColorSpaceContext = b;

		int 		s, t;
		long[]		r;
		long		u;

		// Each group of three kinds shares one code t, and s gives the position within the group:
		// for example, FileNoLock gives s = 1 with the File code, and StreamNoLockNoIO gives s = 2
		// with the Stream code.
		switch (ColorSpaceContext)
		{
			case ActionKind.Bytes: s = 0; t = Utilities.ToFourCC(ManifestStrings.ResolveString(-42270285)); break;
			case ActionKind.IStream: s = 1; t = Utilities.ToFourCC(ManifestStrings.ResolveString(-42270285)); break;
			case ActionKind.IStreamNoLock: s = 2; t = Utilities.ToFourCC(ManifestStrings.ResolveString(-42270285)); break;
			case ActionKind.File: s = 0; t = Utilities.ToFourCC(ManifestStrings.ResolveString(-42270322)); break;
			case ActionKind.FileNoLock: s = 1; t = Utilities.ToFourCC(ManifestStrings.ResolveString(-42270322)); break;
			case ActionKind.FileNoLockNoIO: s = 2; t = Utilities.ToFourCC(ManifestStrings.ResolveString(-42270322)); break;
			case ActionKind.Stream: s = 0; t = Utilities.ToFourCC(ManifestStrings.ResolveString(-42270331)); break;
			case ActionKind.StreamNoLock: s = 1; t = Utilities.ToFourCC(ManifestStrings.ResolveString(-42270331)); break;
			case ActionKind.StreamNoLockNoIO: s = 2; t = Utilities.ToFourCC(ManifestStrings.ResolveString(-42270331)); break;
			// Any kind outside the nine listed is rejected before any flags are queried; IsFlagOne
			// chooses between two message texts.
			default: throw new System.ArgumentException(IsFlagOne() ? ManifestStrings.ResolveString(-42270320) : ManifestStrings.ResolveString(-42252700), ManifestStrings.ResolveString(-42270221));
		}
		// Three slots, one for each value s can take (0, 1 or 2).
		r = new long[3];
		// The result of GetValidationFlags is treated as the number of usable slots. If it returns
		// 2, then s = 2 is out of range and the constructor throws, so only the first two kinds of
		// each group succeed.
		if (s >= ValidationFlags.GetValidationFlags(t, r, r.Length)) throw IGException.Create(ManifestStrings.ResolveString(-42270258));
		lastTickStamp = baseOffset = r[s];

		// Every bit of the target kind must be present in the flag word; extra bits are allowed.
		// For example, u = 0b0110 passes with 0b1110 but fails with 0b1010, because bit 2 is
		// missing.
		u = (int)GetTargetKind();
		if ((lastTickStamp & u) != u) throw IGException.Create(ManifestStrings.ResolveString(-42269126));

		// DecoderContext receives this before the lists and queues below are assigned, so during
		// its own construction it would see them as null.
		FormulaBuilder.Initialize();
		this.Context = new DecoderContext(this);
		// When e is true the two segment lists stay null, so code using errorSegments or
		// resultSegments must allow for null; the public constructor always passes false.
		if (!e)
		{
			this.errorSegments = new List<FormulaBuilder.ParsedLine>();
			this.resultSegments = new List<FormulaBuilder.ParsedLine>();
		}
		// Starts with -1 in all three parts until a version is assigned.
		this.GraphicsState = new VersionNumber(-1, -1, -1);
		this.blocksByIndex = new SortedDictionary<int, OperationQueue>();
		this.pending = new Queue<OperationQueue>();
		this.fontRecords = new List<ElementRef>();
		this.annotationRecords = new List<TargetState>();
	}

	/// <summary>
	/// Uses ordinal, case-sensitive equality against exactly three resolved strings.
	/// </summary>
	static private bool IsStandardEncodingName(string a)
	{
		return a == ManifestStrings.ResolveString(-42021410) || a == ManifestStrings.ResolveString(-42021393) || a == ManifestStrings.ResolveString(-42021386);
	}

	static private bool IsStandardFontName(string a)
	{
		// The hash only selects a candidate; each case then checks the full string for equality,
		// so a different name with the same hash still returns false.
		switch (SpanHelpers.ComputeFnv1aHash(a))
		{
			case 532565775: if (a == ManifestStrings.ResolveString(-42065691)) return true; break;
			case 2295312222: if (a == ManifestStrings.ResolveString(-42260173)) return true; break;
			case 533222615: if (a == ManifestStrings.ResolveString(-42260239)) return true; break;
			case 599267835: if (a == ManifestStrings.ResolveString(-42065821)) return true; break;
			case 995816763: if (a == ManifestStrings.ResolveString(-42065602)) return true; break;
			case 151230708: if (a == ManifestStrings.ResolveString(-42065730)) return true; break;
			case 541625827: if (a == ManifestStrings.ResolveString(-42260323)) return true; break;
			case 2810422133: if (a == ManifestStrings.ResolveString(-42260197)) return true; break;
			case 1991037949: if (a == ManifestStrings.ResolveString(-42065891)) return true; break;
			case 974151409: if (a == ManifestStrings.ResolveString(-42175117)) return true; break;
			case 2996692648: if (a == ManifestStrings.ResolveString(-42181137)) return true; break;
			case 1486885586: if (a == ManifestStrings.ResolveString(-42184137)) return true; break;
			case 3141482601: if (a == ManifestStrings.ResolveString(-42181126)) return true; break;
			case 3226209339: if (a == ManifestStrings.ResolveString(-42181135)) return true; break;
			case 1991914030: if (a == ManifestStrings.ResolveString(-42184147)) return true; break;
			case 216932697: if (a == ManifestStrings.ResolveString(-42260302)) return true; break;
			case 1941036720: if (a == ManifestStrings.ResolveString(-42181162)) return true; break;
			case 1585705580: if (a == ManifestStrings.ResolveString(-42181157)) return true; break;
			case 4188741985: if (a == ManifestStrings.ResolveString(-42181234)) return true; break;
			case 4189895920: if (a == ManifestStrings.ResolveString(-42260254)) return true; break;
			case 848411384: if (a == ManifestStrings.ResolveString(-42065784)) return true; break;
			case 3685413415: if (a == ManifestStrings.ResolveString(-42181232)) return true; break;
			case 3649298321: if (a == ManifestStrings.ResolveString(-42181197)) return true; break;
			case 3768462867: if (a == ManifestStrings.ResolveString(-42181243)) return true; break;
			case 3678366409: if (a == ManifestStrings.ResolveString(-42181172)) return true; break;
			case 3262436922: if (a == ManifestStrings.ResolveString(-42260393)) return true; break;
			case 1302147378: if (a == ManifestStrings.ResolveString(-42260264)) return true; break;
			case 1417467201: if (a == ManifestStrings.ResolveString(-42260402)) return true; break;
			case 3561755324: if (a == ManifestStrings.ResolveString(-42188069)) return true; break;
			case 1211283325: if (a == ManifestStrings.ResolveString(-42260183)) return true; break;
			case 3699421690: if (a == ManifestStrings.ResolveString(-42065763)) return true; break;
			case 3184460120: if (a == ManifestStrings.ResolveString(-42065746)) return true; break;
			case 2477920528: if (a == ManifestStrings.ResolveString(-42184136)) return true; break;
			case 2389456348: if (a == ManifestStrings.ResolveString(-42065727)) return true; break;
			case 2713585656: if (a == ManifestStrings.ResolveString(-42065808)) return true; break;
			case 2300229119: if (a == ManifestStrings.ResolveString(-42065849)) return true; break;
			case 3376898334: if (a == ManifestStrings.ResolveString(-42065708)) return true; break;
			case 1307034078: if (a == ManifestStrings.ResolveString(-42260358)) return true; break;
		}
		// Reached when the hash matches none of the 38 cases, or when the hash matches but the
		// string comparison fails.
		return false;
	}
}
