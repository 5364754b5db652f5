/*
 * Reads a content stream that is split over several source objects as if it were one stream, and
 * adds a big-endian binary reader, a process-wide configuration cache and a dictionary-backed
 * property element. LexerCore keeps one PdfContentParser and resets it onto each source's native
 * buffer in turn. It tracks the global offset where the current buffer starts, so token offsets
 * can be compared across sources. ReadOperator gathers operand tokens until an operator appears,
 * loading the next source whenever the current one runs out. The TryRead methods then decode those
 * operands, seeking back into earlier buffers when an operand began there and restoring the parser
 * state afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Parses content that is spread over several source streams.
/// </summary>
internal class LexerCore : ContentStreamParserBase, IDisposable
{
	/// <summary>
	/// When set, this delegate fetches a source's data the first time its slot is empty, instead of
	/// GetData; while it is set, Dispose leaves the buffers alone.
	/// </summary>
	private Func<bool?, IndirectObject, NativeBuffer, NativeBuffer> bufferLoader;
	private IndirectObject[] sources;  // sources
	/// <summary>
	/// Parallel to sources; an entry stays null until LoadBuffer stores data for that source, and a
	/// null entry counts as length zero in all offset arithmetic.
	/// </summary>
	private NativeBuffer[] buffers;
	/// <summary>
	/// Slots 0 to loadedCount-1 have been passed to LoadBuffer; Dispose walks exactly these slots,
	/// and the lazy-load loops raise this count one slot at a time.
	/// </summary>
	private int loadedCount;    // # of loaded buffers
	/// <summary>
	/// Counts the sources opened so far, so the parser reads sources[currentIndex - 1]; 0 means no
	/// source has been opened yet.
	/// </summary>
	private int currentIndex;   // current source index
	/// <summary>
	/// Global offset where the current buffer starts; token offsets are global, so an operand whose
	/// offset is below this value began in an earlier source.
	/// </summary>
	private long loadedSize;    // size of the sources before the current one
	/// <summary>
	/// The single parser reused for every source; it is reset onto another buffer rather than
	/// replaced, and its saved state is restored after each look-back.
	/// </summary>
	private PdfContentParser parser;  // current source

	public LexerCore(IndirectObject[] a)
	{
		sources = a;
		buffers = new NativeBuffer[a.Length];
		parser = new PdfContentParser();
	}

	public void Dispose()
	{
		// Buffers are disposed here only when no loader delegate was set.
		if (bufferLoader == null && buffers != null)
		{
			for (int i = 0; i < loadedCount; i++)
			{
				if (buffers[i] != null) buffers[i].Dispose();
			}
		}
	}

	private nint LoadBuffer(int a)
	{
		IndirectObject b = sources[a];

		// load only if load was not preloaded
		bool loaded = buffers[a] == null;

		// if already loaded, just get it
		NativeBuffer g = bufferLoader == null || !loaded
			? b.GetData(true)
			: bufferLoader(true, b, null);

		// no buffer? failed
		if (g == null)
		{
			// The listener is told about a failed source only on its first load attempt.
			if (Listener != null && loaded) Listener.OnBeginContent(b);

			// A failed load leaves the slot null, so GetBufferSize reports 0 and the parser is
			// reset onto an empty range.
			return System.IntPtr.Zero;
		}

		// save buffer
		buffers[a] = g;

		// return buffer
		return g.Address;
	}

	private uint GetBufferSize(int a)
	{
		NativeBuffer b = buffers[a];

		if (b != null) return b.Length;

		return 0;
	}

	public override PdfLexerBase GetListener()
	{
		return base.GetListener();
	}

	public override void SetListener(PdfLexerBase a)
	{
		// The listener goes to both the inner parser and this class, so tokens and operators
		// report to the same listener.
		parser.SetListener(a);
		base.SetListener(a);
	}

	public virtual Func<bool?, IndirectObject, NativeBuffer, NativeBuffer> GetBufferLoader()
	{
		return bufferLoader;
	}

	public virtual void SetBufferLoader(Func<bool?, IndirectObject, NativeBuffer, NativeBuffer> a)
	{
		bufferLoader = a;
	}

	public override long GetPosition()
	{
		// Forces every source to load, then sums the sizes with 2 added per boundary after the
		// first; sizes 100, 50 and 30 give 100 + 52 + 32 = 184.
		if (sources.Length == 0) return 0;

		while (loadedCount < buffers.Length)
		{
			LoadBuffer(loadedCount);
			loadedCount++;
		}

		long a = GetBufferSize(0);
		for (int i = 1; i < buffers.Length; i++) a += (2 + GetBufferSize(i));

		return a;
	}

	/// <summary>
	/// Base offset plus the current buffer's length plus 2 per boundary already passed; with
	/// loadedSize 150, a parser length of 10 and currentIndex 3, this gives 150 + 10 + 4 = 164.
	/// </summary>
	public override long GetLength() { return loadedSize + parser.GetLength() + (2 * System.Math.Max(0, currentIndex - 1)); }

	public override int PeekChar() { return parser.PeekChar(); }

	protected int GetPreviousIndex()
	{
		// Returns currentIndex - 1, but never below 0.
		return currentIndex > 1 ? currentIndex - 1 : 0;
	}

	public override void Advance()
	{
		// Inside the first source (or before any is opened) this only advances the parser.
		if (currentIndex <= 1)
		{
			parser.Advance();
			return;
		}

		// Past the first source, the parser is emptied and the index and base offset return to
		// zero, so the next LoadNextSource reopens source 0; loaded buffers and loadedCount are
		// kept.
		parser.Reset(System.IntPtr.Zero, 0, 0);
		currentIndex = 0;
		loadedSize = 0;
	}

	public override IndirectObject ReadStreamData(out long a, out long b)
	{
		// The first out value is the length of the parser's current buffer; the second is the size
		// of the reported source.
		a = parser.GetLength();

		// no data? fail
		if (sources.Length == 0)
		{
			b = 0;
			return null;
		}

		// load current
		// (initial index is 0/none, but the first source must still be returned)
		int c = System.Math.Max(1, currentIndex);
		while (loadedCount < c)
		{
			LoadBuffer(loadedCount);
			loadedCount++;
		}

		b = GetBufferSize(c - 1);
		return sources[c - 1];
	}

	public override string ReadObjectValue(PageRef outputType, bool smallSize, out PixMap b)
	{
		long d = GetLength();

		// The parse call takes a uint position, so a length outside 0..UInt32.MaxValue returns an
		// error string instead of parsing.
		if (d <= System.UInt32.MaxValue && d >= 0)
		{
			int g;
			uint f = (uint)d;
			// The object parser walks all sources itself; when it returns null, this reader is
			// moved to the source index and offset it reported.
			if (
				outputType.ParseObjectValue
				(
					Listener,
					false,
					smallSize,
					sources,
					ref f,
					out b,
					out g
				) == null
			) SyncToSource(g, f);
		}
		else { b = null; return ManifestStrings.ResolveString(-42207533); }

		// advance through the remaining sources
		while (!parser.SkipToEndOfData() && currentIndex < sources.Length)
		{
			// Opens further sources until the parser finds its end of data or none remain.
			LoadNextSource();
		}
		return null;
	}

	public override string ReadDictionary(PageRef a, out DictAtom b)
	{
		long d = GetLength();

		if (d <= System.UInt32.MaxValue && d >= 0)
		{
			int g;
			uint f = (uint)d;
			// Same flow as ReadObjectValue, but parsing a dictionary into the second out value.
			if
			(
				a.ParseDictionary(Listener,
					false,
					sources,
					ref f,
					out b,
					out g
				) == null
			)
			{
				SyncToSource(g, f);
			}
		}
		else { b = null; return ManifestStrings.ResolveString(-42207484); }

		// advance through the remaining sources
		while (!parser.SkipToEndOfData() && currentIndex < sources.Length)
		{
			LoadNextSource();
		}

		return null;
	}

	/// <summary>
	/// Moves the reader to offset b inside source a, whose index is 0-based. For a source ahead of
	/// the current one, the base offset is rebuilt from the sizes of the skipped sources. For
	/// example, with source 0 current (currentIndex 1) and a = 2, the index drops to 0, loadedSize
	/// grows by size0 + size1, source 2 is loaded at offset b, and currentIndex becomes 3. Sources
	/// already left behind, or indexes past the end, are ignored.
	/// </summary>
	private void SyncToSource(int a, uint b)
	{
		// out of range or already passed
		if (a >= sources.Length || a + 1 < currentIndex) return;

		// within the current source?
		if (a < currentIndex)
		{
			// Within the current source, the position may only move back or stay, never forward.
			if (b <= parser.GetPosition())
			{
				parser.SetPosition(b);
			}
			return;
		}

		// load missing data
		while (loadedCount < a)
		{
			LoadBuffer(loadedCount);
			loadedCount++;
		}

		// pop back 1
		currentIndex--;

		// restack 'loadedSize'
		while (currentIndex < a)
		{
			// Adds each skipped source's full buffer size, so loadedSize ends at the global start
			// of source a.
			loadedSize += GetBufferSize(currentIndex);
			currentIndex++;
		}

		// load current with last buffer
		nint c = LoadBuffer(currentIndex);

		// assign
		parser.Reset(c, GetBufferSize(currentIndex), b);

		// advance
		currentIndex++;
		// Keeps loadedCount from trailing the opened sources.
		if (loadedCount < currentIndex) loadedCount = currentIndex;
	}

	// safe reads

	public override bool TryReadNumber(out double a)
	{
		ObjectReference2 b;
		// Operand 1 is the newest operand on the stack; an n-operand read starts at operand n, the
		// oldest.
		if (!parser.TryGetOperand(1, out b) || b.Owner != TokenKind.Number)
		{
			a = 0;
			return false;
		}

		// take from existing buffer
		if (b.Offset >= loadedSize) return parser.TryParseNumber(loadedSize, ref b, out a);

		// seek, then take
		ObjectHandle c = parser.SaveState();

		// The operand began in an earlier source, so the parser is moved there with a local copy
		// of the base offset, then restored below.
		long d = loadedSize;
		SeekBack(ref d, ref b);
		bool e = parser.TryParseNumber(d, ref b, out a);
		// Restoring puts the parser back on the current buffer, so the look-back leaves no trace
		// on the next ReadOperator.
		parser.RestoreState(c);

		return e;
	}

	/// <summary>
	/// Reads operands 2 and 1 into a and b, in stream order. Only the oldest operand's offset
	/// decides between the local and look-back paths, since the others follow it in the stream.
	/// </summary>
	public override bool TryReadNumber(out double a, out double b)
	{
		b = 0;
		ObjectReference2 d;
		if (!parser.TryGetOperand(2, out d) || d.Owner != TokenKind.Number)
		{
			a = 0;
			return false;
		}

		// take from existing buffer
		if (d.Offset >= loadedSize) return (TryReadNumberAt(loadedSize, ref d, out a, TokenKind.Number, 1) && parser.TryParseNumber(loadedSize, ref d, out b));

		// seek, then take
		ObjectHandle e = parser.SaveState();

		long f = loadedSize;
		int g = SeekBack(ref f, ref d);
		// TryReadNumberAcross carries the base offset and buffer index forward, so an operand that
		// lies in a later source is found by SeekForward.
		bool h = TryReadNumberAcross(ref f, ref d, out a, TokenKind.Number, 1, ref g) && parser.TryParseNumber(f, ref d, out b);
		parser.RestoreState(e);

		return h;
	}

	/// <summary>
	/// Reads operands 3, 2 and 1 into a, b and c, using the same two paths as the two-number form.
	/// </summary>
	public override bool TryReadNumber(out double a, out double b, out double c)
	{
		b = 0;
		c = 0;
		ObjectReference2 d;
		if (!parser.TryGetOperand(3, out d) || d.Owner != TokenKind.Number)
		{
			a = 0;
			return false;
		}

		// take from existing buffer
		if (d.Offset >= loadedSize) return (TryReadNumberAt(loadedSize, ref d, out a, TokenKind.Number, 2) && TryReadNumberAt(loadedSize, ref d, out b, TokenKind.Number, 1) && parser.TryParseNumber(loadedSize, ref d, out c));

		// seek, then take
		ObjectHandle e = parser.SaveState();

		long f = loadedSize;
		int g = SeekBack(ref f, ref d);
		bool h = TryReadNumberAcross(ref f, ref d, out a, TokenKind.Number, 2, ref g) && TryReadNumberAcross(ref f, ref d, out b, TokenKind.Number, 1, ref g) && parser.TryParseNumber(f, ref d, out c);
		parser.RestoreState(e);

		return h;
	}

	/// <summary>
	/// Reads operands 4 down to 1 into a to d; each step parses one operand and then fetches the
	/// next newer one, which must also be a number.
	/// </summary>
	public override bool TryReadNumber(out double a, out double b, out double c, out double d)
	{
		b = 0;
		c = 0;
		d = 0;
		ObjectReference2 e;
		if (!parser.TryGetOperand(4, out e) || e.Owner != TokenKind.Number)
		{
			a = 0;
			return false;
		}

		// take from existing buffer
		if (e.Offset >= loadedSize) return (TryReadNumberAt(loadedSize, ref e, out a, TokenKind.Number, 3) && TryReadNumberAt(loadedSize, ref e, out b, TokenKind.Number, 2) && TryReadNumberAt(loadedSize, ref e, out c, TokenKind.Number, 1) && parser.TryParseNumber(loadedSize, ref e, out d));

		// seek, then take
		ObjectHandle f = parser.SaveState();

		long g = loadedSize;
		int h = SeekBack(ref g, ref e);
		bool i = TryReadNumberAcross(ref g, ref e, out a, TokenKind.Number, 3, ref h) && TryReadNumberAcross(ref g, ref e, out b, TokenKind.Number, 2, ref h) && TryReadNumberAcross(ref g, ref e, out c, TokenKind.Number, 1, ref h) && parser.TryParseNumber(g, ref e, out d);
		parser.RestoreState(f);

		return i;
	}

	/// <summary>
	/// Reads six operands into a to f, oldest first; the count requested from the operand stack is
	/// 6.
	/// </summary>
	public override bool TryReadNumber(out double a, out double b, out double c, out double d, out double e, out double f)
	{
		b = 0;
		c = 0;
		d = 0;
		e = 0;
		f = 0;
		ObjectReference2 g;
		if (!parser.TryGetOperand(6, out g) || g.Owner != TokenKind.Number)
		{
			a = 0;
			return false;
		}

		// take from existing buffer
		if (g.Offset >= loadedSize) return (TryReadNumberAt(loadedSize, ref g, out a, TokenKind.Number, 5) && TryReadNumberAt(loadedSize, ref g, out b, TokenKind.Number, 4) && TryReadNumberAt(loadedSize, ref g, out c, TokenKind.Number, 3) && TryReadNumberAt(loadedSize, ref g, out d, TokenKind.Number, 2) && TryReadNumberAt(loadedSize, ref g, out e, TokenKind.Number, 1) && parser.TryParseNumber(loadedSize, ref g, out f));

		// seek, then take
		ObjectHandle h = parser.SaveState();

		long i = loadedSize;
		int j = SeekBack(ref i, ref g);
		bool k = TryReadNumberAcross(ref i, ref g, out a, TokenKind.Number, 5, ref j) && TryReadNumberAcross(ref i, ref g, out b, TokenKind.Number, 4, ref j) && TryReadNumberAcross(ref i, ref g, out c, TokenKind.Number, 3, ref j) && TryReadNumberAcross(ref i, ref g, out d, TokenKind.Number, 2, ref j) && TryReadNumberAcross(ref i, ref g, out e, TokenKind.Number, 1, ref j) && parser.TryParseNumber(i, ref g, out f);
		parser.RestoreState(h);

		return k;
	}

	/// <summary>
	/// The value from parser.PeekChar serves as the operand count; the array is replaced only when
	/// its length differs, so the caller's array is reused otherwise.
	/// </summary>
	public override bool TryReadNumbers(ref double[] a)
	{
		int b = parser.PeekChar();

		ObjectHandle c;
		ObjectReference2 f;

		// read path, end
		if (!parser.TryGetOperand(b, out f) || f.Owner != TokenKind.Number) return false;

		// size array
		if (a == null || a.Length != b) a = new double[b];

		// take from existing buffer
		if (f.Offset >= loadedSize)
		{
			// For a count of 4, the loop parses into a[0] to a[2] while moving to operands 3, 2
			// and 1, and the last operand fills a[3].
			for (int i = 0; i < b - 1; i++) if (!TryReadNumberAt(loadedSize, ref f, out a[i], TokenKind.Number, -1 + b - i)) return false;
			return parser.TryParseNumber(loadedSize, ref f, out a[b - 1]);
		}

		// seek, then take
		c = parser.SaveState();

		long d = loadedSize;
		int e = SeekBack(ref d, ref f);

		// A failed read restores the parser before returning, so the look-back never leaves it on
		// another buffer.
		for (int i = 0; i < b - 1; i++) if (!TryReadNumberAcross(ref d, ref f, out a[i], TokenKind.Number, -1 + b - i, ref e)) { parser.RestoreState(c); return false; }

		bool g = parser.TryParseNumber(d, ref f, out a[b - 1]);
		parser.RestoreState(c);

		return g;
	}

	/// <summary>
	/// Expects an array operand followed by a number; the array's values go to a, the trailing
	/// number to b.
	/// </summary>
	public override bool TryReadNumberArray(out double[] a, out double b)
	{
		a = null;
		b = 0;

		ObjectReference2 c;
		ObjectReference2 i;
		if
		(
			!parser.TryGetOperand(1, out c)
			||
			c.Owner != TokenKind.Number
			||
			!parser.TryGetOperand(2, out i)
			||
			i.Owner != TokenKind.Array
		)
		{
			return false;
		}

		bool d;
		ObjectHandle e; long f; int g;
		nint h;
		List<double> k = null;

		d = false;

		// existing
		if (i.Offset >= loadedSize)
		{
			// On the local path, a set continuation flag means the list runs past the current
			// buffer, which counts as failure here.
			if
			(
				(!parser.TryParseNumber(loadedSize, ref c, out b)
				||
				!parser.ReadNumberList(loadedSize, ref d, ref i, ref k)) || d
			)
			{
				return false;
			}

			// The list is null when nothing was collected, so a then stays null.
			if (k != null) a = k.ToArray();

			return true;
		}

		// remote

		// seek, then take existing to end of file
		e = parser.SaveState();

		f = loadedSize;
		g = SeekBack(ref f, ref i);

		// While the reader flags that the list continues, the next buffer is loaded and the base
		// offset is moved past the finished one.
		while (true)
		{
			if
			(
				!parser.ReadNumberList(f, ref d, ref i, ref k)
			)
			{
				parser.RestoreState(e);
				return false;
			}

			// if reached end, break
			if (!d) break;

			// advance limit
			f = f + GetBufferSize(g);
			g++;

			// load to current
			h = LoadBuffer(g);
			// The reset offset is taken from the array reference relative to the new base.
			parser.Reset(h, GetBufferSize(g), (uint)(i.Offset - f));
		}

		// advance to current
		SeekForward(ref f, ref c, ref g);

		// load data
		bool j = parser.TryParseNumber(f, ref c, out b);
		// After the list, SeekForward has placed the parser on the buffer holding the trailing
		// number.
		if (j && k != null) a = k.ToArray();

		parser.RestoreState(e);
		return j;
	}

	public override bool TryReadName(out string a)
	{
		ObjectReference2 b;
		if (!parser.TryGetOperand(1, out b) || b.Owner != TokenKind.Name)
		{
			a = null;
			return false;
		}

		// take from existing buffer
		if (b.Offset >= loadedSize) return parser.TryParseName(loadedSize, ref b, out a);

		// The name began in an earlier source, so it is parsed from there and the parser is then
		// restored.
		ObjectHandle c = parser.SaveState();
		long d = loadedSize;
		SeekBack(ref d, ref b);

		bool f = parser.TryParseName(d, ref b, out a);
		parser.RestoreState(c);

		return f;
	}

	/// <summary>
	/// Expects a name followed by a number, i.e. operands 2 and 1.
	/// </summary>
	public override bool TryReadNameAndNumber(out string a, out double b)
	{
		b = 0;
		ObjectReference2 d;
		if (!parser.TryGetOperand(2, out d) || d.Owner != TokenKind.Name)
		{
			a = null;
			return false;
		}

		// take from existing buffer
		if (d.Offset >= loadedSize) return (parser.TryParseName(loadedSize, ref d, out a) && parser.TryGetOperand(1, out d) && d.Owner == TokenKind.Number && parser.TryParseNumber(loadedSize, ref d, out b));

		// seek, then take
		long e;
		bool f;
		ObjectHandle g = parser.SaveState();

		e = loadedSize;
		int h = SeekBack(ref e, ref d);

		f = false;

		if (parser.TryParseName(e, ref d, out a) && parser.TryGetOperand(1, out d) && d.Owner == TokenKind.Number)
		{
			// The number may lie in a later source than the name, so the parser is moved forward
			// before parsing it.
			SeekForward(ref e, ref d, ref h);
			f = parser.TryParseNumber(e, ref d, out b);
		}

		parser.RestoreState(g);
		return f;
	}

	/// <summary>
	/// Reads the count of operands; if the newest is a name, it goes to b and the rest are numbers,
	/// so a count of 4 with a trailing name gives three numbers and one name.
	/// </summary>
	public override bool TryReadNumbersName(ref double[] a, out string b)
	{
		b = null;

		// get values[]
		int c;
		int f = parser.PeekChar();

		// values?
		if (f <= 0)
		{
			// resize array
			if (a == null || a.Length != 0) a = new double[0];
			// A zero or negative count yields an empty array and success.
			return true;
		}

		int d;
		int e;
		ObjectReference2 g;
		ObjectHandle h;
		long i;

		bool j;
		ObjectReference2 k;

		// fetch

		// sources safe?
		if (!parser.TryGetOperand(1, out g) || !parser.TryGetOperand(f, out k)) return false;

		// 'c' = # of values
		c = g.Owner == TokenKind.Name ? f - 1 : f;

		// take from existing buffer
		if (k.Offset >= loadedSize)
		{
			// read name if present

			// fail?
			if (g.Owner == TokenKind.Name && !parser.TryParseName(loadedSize, ref g, out b)) return false;

			// resize array
			if (a == null || a.Length != c) a = new double[c];

			// none
			if (c <= 0) return true;

			// has numbers?
			if (k.Owner != TokenKind.Number) return false;

			// The operand index starts at count-1 even when a name follows, so the last number is
			// taken from operand 2 when a name occupies operand 1.
			for (d = 0; d < c - 1; d++) if (!TryReadNumberAt(loadedSize, ref k, out a[d], TokenKind.Number, -1 + f - d)) return false;
			return parser.TryParseNumber(loadedSize, ref k, out a[c - 1]);
		}

		// seek, then take
		h = parser.SaveState();

		i = loadedSize;
		// Numbers are read oldest first; the trailing name is reached last with SeekForward.
		int l = SeekBack(ref i, ref k);

		// resize array
		if (a == null || a.Length != c) a = new double[c];

		// has data?
		if (c > 0)
		{
			// load data
			for (e = 0; e < c - 1; e++) if (!TryReadNumberAcross(ref i, ref k, out a[e], TokenKind.Number, -1 + f - e, ref l)) { parser.RestoreState(h); return false; }

			// load end data
			if (!parser.TryParseNumber(i, ref k, out a[c - 1])) { parser.RestoreState(h); return false; }
		}

		// read name if present
		j = true;

		if (g.Owner == TokenKind.Name)
		{
			SeekForward(ref i, ref g, ref l);
			j = parser.TryParseName(i, ref g, out b);
		}

		parser.RestoreState(h);
		return j;
	}

	/// <summary>
	/// Expects a name followed by either a second name or a dictionary operand.
	/// </summary>
	public override bool TryReadNamesAndDictionary(out string a, out string b, out DictAtom c)
	{
		b = null;
		c = null;
		ObjectReference2 d;

		// valid?
		if (!parser.TryGetOperand(2, out d) || d.Owner != TokenKind.Name)
		{
			a = null;
			return false;
		}

		long e; ObjectHandle f; int g; bool h;
		DictAtom i;

		// take from existing buffer
		if (d.Offset >= loadedSize)
		{
			// name
			if (!parser.TryParseName(loadedSize, ref d, out a) || !parser.TryGetOperand(1, out d))
			{ return false; }
			if (d.Owner == TokenKind.Name) return parser.TryParseName(loadedSize, ref d, out b);
			// A dictionary operand already carries its atom in Flags, so it is not parsed from
			// text; success requires a non-null value.
			if (d.Owner == TokenKind.Dictionary) return (c = d.Flags) != null;
			return false;
		}

		// remote
		// name
		f = parser.SaveState();
		e = loadedSize;
		g = SeekBack(ref e, ref d);

		// assume failure
		h = false;
		if (parser.TryParseName(e, ref d, out a) && parser.TryGetOperand(1, out d))
		{
			if (d.Owner == TokenKind.Name)
			{
				SeekForward(ref e, ref d, ref g);
				h = parser.TryParseName(e, ref d, out b);
			}
			else
			{
				// On the look-back path, any second operand that is not a name is taken from
				// Flags, succeeding when that value is non-null.
				c = i = d.Flags;
				h = (i != null);
			}
		}

		parser.RestoreState(f);
		return h;
	}

	public override bool TryReadString(out string a)
	{
		ObjectReference2 b;
		// A token shorter than two characters cannot hold a string's opening and closing
		// delimiters.
		if (!parser.TryGetOperand(1, out b) || b.Length < 2)
		{
			a = null;
			return false;
		}

		// take from existing buffer
		if (b.Offset >= loadedSize)
		{
			// Literal and hex strings are decoded by separate routines; any other token kind
			// fails.
			if (b.Owner == TokenKind.LiteralString) return parser.DecodeLiteralString(loadedSize, ref b, out a);
			if (b.Owner == TokenKind.HexString) return parser.DecodeHexString(loadedSize, ref b, out a);
			a = null;
			return false;
		}

		if (b.Owner != TokenKind.LiteralString && b.Owner != TokenKind.HexString)
		{
			a = null;
			return false;
		}

		ObjectHandle c = parser.SaveState();
		long d = loadedSize;
		SeekBack(ref d, ref b);
		// The same kind test picks the decoder after moving back to the source holding the string.
		bool e = (b.Owner == TokenKind.LiteralString ? parser.DecodeLiteralString(d, ref b, out a) : parser.DecodeHexString(d, ref b, out a));
		parser.RestoreState(c);

		return e;
	}

	// custom

	public override bool TryReadNumberPairAndString(out double a, out double b, out string c)
	{
		b = 0;
		c = null;

		ObjectReference2 d;

		// Expects two numbers and then a string, i.e. operands 3, 2 and 1; the second number step
		// does not check the next operand's kind, because the string test below does.
		if (!parser.TryGetOperand(3, out d) || d.Owner != TokenKind.Number)
		{
			a = 0;
			return false;
		}

		// take from existing buffer
		if (d.Offset >= loadedSize) return (TryReadNumberAt(loadedSize, ref d, out a, TokenKind.Number, 2) && TryReadNumberAt(loadedSize, ref d, out b, 1) && (d.Owner == TokenKind.LiteralString ? parser.DecodeLiteralString(loadedSize, ref d, out c) : (d.Owner == TokenKind.HexString && parser.DecodeHexString(loadedSize, ref d, out c))));

		ObjectHandle e = parser.SaveState();
		long f = loadedSize;
		int g = SeekBack(ref f, ref d);

		// The string is accepted only if it is a literal or a hex string; any other kind yields
		// false.
		bool h = (TryReadNumberAcross(ref f, ref d, out a, TokenKind.Number, 2, ref g) && TryReadNumberAcross(ref f, ref d, out b, 1, ref g) && (d.Owner == TokenKind.LiteralString ? parser.DecodeLiteralString(f, ref d, out c) : (d.Owner == TokenKind.HexString && parser.DecodeHexString(f, ref d, out c))));

		parser.RestoreState(e);
		return h;
	}

	/// <summary>
	/// Expects an array operand; its numbers and strings are collected into two lists.
	/// </summary>
	public override bool TryReadNumberAndNameLists(out List<double> a, out List<string> b)
	{
		a = null;
		b = null;

		// take from existing buffer
		ObjectReference2 c;
		if (!parser.TryGetOperand(1, out c) || c.Owner != TokenKind.Array)
		{
			return false;
		}

		bool f;
		ObjectHandle g; long d; int e;
		nint h;

		f = false;
		// existing
		if (c.Offset >= loadedSize)
		{
			// On the local path, a list that continues past the current buffer fails.
			return parser.ReadNumbersAndStrings(loadedSize, ref f, ref c, ref a, ref b) && !f;
		}

		// remote

		// seek, then take existing to end of file
		g = parser.SaveState();

		d = loadedSize;
		e = SeekBack(ref d, ref c);

		while (true)
		{
			// Same buffer-by-buffer continuation as TryReadNumberArray.
			if (!parser.ReadNumbersAndStrings(d, ref f, ref c, ref a, ref b))
			{ parser.RestoreState(g); return false; }

			// if reached end, break
			if (!f) break;

			// advance limit
			d = d + GetBufferSize(e);
			e++;

			// load to current
			h = LoadBuffer(e);
			parser.Reset(h, GetBufferSize(e), (uint)(c.Offset - d));
		}

		// Once the loop ends, the look-back path reports success.
		parser.RestoreState(g);
		return true;
	}

	/// <summary>
	/// Collects tokens as operands until one classifies as a known operator, and returns that
	/// operator.
	/// </summary>
	public override ContentOperator ReadOperator(PageRef a, out string b)
	{
		// Operands from the previous operator are dropped so the TryRead methods see only this
		// one's.
		parser.ClearOperands();

		Span2 e = new Span2();

		while (true)
		{
			// The span offset is set to the current base each time a source opens, so token
			// offsets stay global.
			e.Offset = loadedSize;

			while (true)
			{
				TokenKind c; uint g;

				c = parser.ReadNextToken(a, out b, ref e, out g);

				// if not found and more data exists, load it
				if (c == TokenKind.EndOfData && currentIndex < sources.Length)
				{
					// End of data while sources remain is not final: the inner loop exits, the
					// next source opens and reading resumes.
					break;
				}

				// error?
				if (c == TokenKind.Error) { ReportParseMessage(ContentOperator.Error, b); return ContentOperator.Error; }

				// check
				ContentOperator d = PdfContentParser.ClassifyOperator(b, c);
				// Every token is reported, including those that turn out to be operands.
				ReportParseMessage(d, b);

				// stop at operator found
				if (d != ContentOperator.NotAnOperator && d != ContentOperator.Unknown) return d;

				// skip to next keyword
				parser.PushToken(c, ref e, g, null);
			}

			// Moves to the next source and restarts the token loop with the new base offset.
			LoadNextSource();
		}
	}

	/// <summary>
	/// Parses the number at b, then replaces b with operand d, so consecutive calls walk the
	/// operands from oldest to newest.
	/// </summary>
	private bool TryReadNumberAt(long a, ref ObjectReference2 b, out double c, int d)
	{
		return parser.TryParseNumber(a, ref b, out c) && parser.TryGetOperand(d, out b);
	}

	/// <summary>
	/// Also requires the next operand to be of kind d.
	/// </summary>
	private bool TryReadNumberAt(long a, ref ObjectReference2 b, out double c, TokenKind d, int e)
	{
		return TryReadNumberAt(a, ref b, out c, e) && b.Owner == d;
	}

	private bool TryReadNumberAcross(ref long a, ref ObjectReference2 b, out double c, int d, ref int e)
	{
		if (!TryReadNumberAt(a, ref b, out c, d)) return false;

		// The next operand may lie in a later source, so the parser is moved to the buffer that
		// holds it.
		SeekForward(ref a, ref b, ref e);
		return true;
	}

	private bool TryReadNumberAcross(ref long a, ref ObjectReference2 b, out double c, TokenKind d, int e, ref int f)
	{
		if (!TryReadNumberAt(a, ref b, out c, d, e)) return false;

		SeekForward(ref a, ref b, ref f);
		return true;
	}

	/// <summary>
	/// Walks back from the current buffer, subtracting sizes, until the operand offset lies in
	/// buffer c. With sizes 100 and 50 and currentIndex 3 (loadedSize 150), offset 120 lands in
	/// buffer 1 at local offset 20, giving a = 100. The index found is returned for later forward
	/// steps.
	/// </summary>
	private int SeekBack(ref long a, ref ObjectReference2 b)
	{
		int c = currentIndex - 1;

		do
		{
			c--;
			a -= GetBufferSize(c);
		}
		while (b.Offset < a && c > 0);

		// The parser is reset onto the found buffer at the operand's local offset; callers restore
		// the state afterwards.
		nint d = LoadBuffer(c);
		parser.Reset(d, GetBufferSize(c), (uint)(b.Offset - a));
		return c;
	}

	/// <summary>
	/// Advances buffer index c and base a until the operand offset falls inside buffer c; with a =
	/// 100, c = 1 of size 50, and offset 160, it stops at c = 2, a = 150, local offset 10.
	/// </summary>
	private void SeekForward(ref long a, ref ObjectReference2 b, ref int c)
	{
		// Does nothing when the operand is still inside buffer c.
		if (b.Offset < a + GetBufferSize(c)) return;

		do
		{
			a += GetBufferSize(c);
			c++;
		}
		while (b.Offset >= a + GetBufferSize(c));

		nint d = LoadBuffer(c);
		parser.Reset(d, GetBufferSize(c), (uint)(b.Offset - a));
	}

	/// <summary>
	/// Adds the parser's position in the finished buffer to the base offset, then opens the next
	/// source at its start.
	/// </summary>
	private void LoadNextSource()
	{
		loadedSize += parser.GetPosition();

		nint a = LoadBuffer(currentIndex);
		parser.Reset(a, GetBufferSize(currentIndex), 0);

		currentIndex++;
		// Keeps loadedCount at least equal to the number of opened sources.
		if (loadedCount < currentIndex) loadedCount = currentIndex;
	}
}

/// <summary>
/// Reads big-endian binary data.
/// </summary>
internal sealed class BigEndianReader : BinaryReader
{
	/// <summary>
	/// Multi-byte reads reverse the little-endian order of BinaryReader, so bytes 12 34 read as
	/// 0x1234.
	/// </summary>
	public BigEndianReader(Stream a) : base(a) { }
	public override short ReadInt16() { return (short)SwapUInt16(base.ReadUInt16()); }
	public override ushort ReadUInt16() { return SwapUInt16(base.ReadUInt16()); }
	public override int ReadInt32() { return (int)SwapUInt32(base.ReadUInt32()); }
	public override uint ReadUInt32() { return SwapUInt32(base.ReadUInt32()); }

	/// <summary>
	/// 64-bit reads are not supported and throw.
	/// </summary>
	public override long ReadInt64() { throw new NotSupportedException(); }
	public override ulong ReadUInt64() { throw new NotSupportedException(); }

	/// <summary>
	/// Takes four bytes as ASCII; near the end of the stream ReadBytes may return fewer.
	/// </summary>
	public string ReadFourCC()
	{
		byte[] a = ReadBytes(4);
		return System.Text.Encoding.ASCII.GetString(a);
	}

	/// <summary>
	/// A length byte precedes the text; a pad byte is read when the length is even, so the length
	/// byte plus the text always spans an even count: length 4 uses 6 bytes, length 3 uses 4.
	/// </summary>
	public string ReadPascalString()
	{
		byte a = ReadByte();
		byte[] b = ReadBytes(a);
		if ((a + 1) % 2 == 1) ReadByte();
		return System.Text.Encoding.ASCII.GetString(b);
	}

	/// <summary>
	/// Reads up to a zero byte, which is consumed but not included; a stream that ends first makes
	/// ReadByte throw.
	/// </summary>
	public string ReadNullTerminatedString()
	{
		List<byte> a = new List<byte>();

		while (true)
		{
			byte b = ReadByte();
			if (b == 0) break; else a.Add(b);
		}

		return System.Text.Encoding.ASCII.GetString(a.ToArray());
	}

	public byte[] ReadPaddedBytes(int a)
	{
		byte[] b = ReadBytes(a);
		// An odd count is padded to an even count by skipping one byte.
		if (a % 2 == 1) ReadByte();
		return b;
	}

	internal static ushort SwapUInt16(ushort num)
	{
		return (ushort)(((num & 0xFF00) >> 8) | ((num & 0xFF) << 8));
	}

	/// <summary>
	/// Reverses byte order; 0x11223344 becomes 0x44332211.
	/// </summary>
	internal static uint SwapUInt32(uint num)
	{
		return ((num & 0xFF000000) >> 24) | ((num & 0xFF0000) >> 8) | ((num & 0xFF00) << 8) | ((num & 0xFF) << 24);
	}
}

/// <summary>
/// Reads from the application configuration section, cached after first access.
/// </summary>
internal sealed class ConfigCache
{
	/// <summary>
	/// Both start-up steps swallow exceptions, so a missing or broken configuration section leaves
	/// the lookup null and every getter returns false.
	/// </summary>
	private ConfigCache() { try { ImageUrlLoader.InitializeNative(); } catch { } try { lookup = LoadLookup(); } catch { } }

	/// <summary>
	/// Created once per process through the static initializer.
	/// </summary>
	public static readonly ConfigCache Instance = new ConfigCache();

	private object GetSyncRoot() { return this; }

	private IStringLookup lookup;

	/// <summary>
	/// Marked so the JIT never inlines this method into the constructor.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private static IStringLookup LoadLookup()
	{
		// The as cast yields null when the section is absent or of another type.
		WebAlvetor.IG.ConfigSection cfg = System.Configuration.ConfigurationManager.GetSection(ManifestStrings.ResolveString(-42186232)) as WebAlvetor.IG.ConfigSection;
		if (cfg == null) return null;
		else return cfg.GetSettings();
	}

	public void Apply(WebAlvetor.IG.ConfigSection a)
	{
		// Replaces the lookup under the lock; a null section clears it, so IsLoaded becomes false.
		lock (GetSyncRoot()) lookup = a == null ? null : a.GetSettings();
	}

	public bool IsLoaded() { return lookup != null; }

	/// <summary>
	/// The null check happens before taking the lock, and the lookup call itself runs inside it.
	/// </summary>
	public bool TryGetValue(string a, out string b) { if (lookup == null) { b = null; return false; } lock (GetSyncRoot()) return lookup.TryGetValue(a, out b); }
	/// <summary>
	/// Returns what lookup.MatchesValue reports for the key and value; it is false when no lookup
	/// is loaded.
	/// </summary>
	public bool TrySetValue(string a, string b) { if (lookup == null) return false; lock (GetSyncRoot()) return lookup.MatchesValue(a, b); }

	/// <summary>
	/// Reads the string value and then parses it; missing keys and unparsable text both give false.
	/// </summary>
	public bool TryGetValue(string a, out int b) { string c; if (!TryGetValue(a, out c)) { b = 0; return false; } return Utilities.TryParseInt(c, out b); }
	public bool TrySetValue(string a, int b) { if (lookup == null) return false; lock (GetSyncRoot()) return lookup.MatchesIndex(a, b); }
}

/// <summary>
/// Element whose atom must be a dictionary, exposing a label string and a description name.
/// </summary>
internal sealed class PropertyElement2 : Element
{
	public PropertyElement2() { }

	/// <summary>
	/// Throws ArgumentException when initialization fails, including when the atom is not a
	/// dictionary.
	/// </summary>
	public PropertyElement2(Atom a, IndirectObject b) : this() { if (!Initialize(a, b)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }

	public PropertyElement2(IndirectObject a) : this() { if (!Initialize(a)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }

	/// <summary>
	/// OwnAtom and ShareAtom set atom ownership explicitly, while Default leaves it unchanged; the
	/// new element joins the given element's document.
	/// </summary>
	public PropertyElement2(Element a, CreateMode b = CreateMode.Default) : this() { if (b == CreateMode.OwnAtom) SetOwnsAtom(true); if (b == CreateMode.ShareAtom) SetOwnsAtom(false); AttachDocument(a.GetDocument()); }

	/// <summary>
	/// Initialization succeeds only if the base accepts the atom and it is a DictAtom.
	/// </summary>
	public override bool Initialize(Atom a, IndirectObject b) { return (base.Initialize(a, b) && GetAtom() is DictAtom); }

	public override ElementFlags GetKeyKind(string a)
	{
		ElementFlags b = base.GetKeyKind(a);
		// The base decision wins unless it is Auto; only then are the two keys mapped to This.
		if (b != ElementFlags.Auto) return b;

		if (a == ManifestStrings.ResolveString(-42045466)) b = ElementFlags.This;
		else if (a == ManifestStrings.ResolveString(-42017248)) b = ElementFlags.This;
		return b;
	}

	public override void Accept(ContentVisitor a)
	{
		try
		{
			// If the visitor declines the element, the method returns, but the finally block still
			// calls EndElement.
			if (!a.BeginElement(this)) return;
			base.Accept(a);

			SetVisitor(a);

			a.BeginKey(ManifestStrings.ResolveString(-42045466));
			string b;

			b = GetLabel();
			// The label is passed to the visitor only when it is non-null and differs from one
			// fixed string.
			if (b != ManifestStrings.ResolveString(-42022833) && b != null) a.ProcessOperator(b);

			a.BeginKey(ManifestStrings.ResolveString(-42017248));
			// The description is read while the visitor is attached; its value is not used here.
			GetDescription();
		}
		catch (Exception x) { a.ReportError(this, x); }
		finally
		{
			// The visitor is detached even when the visit throws; errors are reported through the
			// visitor instead of propagating.
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public string GetLabel()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	/// <summary>
	/// The label is stored as a string value, and the description below as a name value.
	/// </summary>
	public void SetLabel(string a)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), a);
	}

	public string GetDescription()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42017248));
	}

	public void SetDescription(string a)
	{
		SetNameValue(ManifestStrings.ResolveString(-42017248), a);
	}

	public override void ResetElements()
	{
		base.ResetElements();
	}
}
