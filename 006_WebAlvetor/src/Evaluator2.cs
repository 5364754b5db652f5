internal sealed partial class Evaluator2 {
	/// <summary>
	/// GetTile gives the global object, the current object at the start of a run and the base for
	/// relative paths; GetTileSource gives the base for paths starting with '/'. RunInScope,
	/// RunBlockRange and InvokeScopedFrame swap this field and restore it afterwards.
	/// </summary>
	private TileWrapper tile;
	private ReferenceResolvers resolvers;
	private Expression2.ConversionContext environment;
	private System.Collections.Generic.List<SessionBase> sourceBlocks;
	private ParallelKeyValueList<ElementBinding, ProcessingState> resources;
	private System.DateTime deadline;
	/// <summary>
	/// 0 means no deadline. 1 means RunStatements found the deadline passed, so later RunStatements
	/// calls return null before running a statement. Values above 1 count statements down until the
	/// clock is read again.
	/// </summary>
	private int deadlineState;
	private System.Random random;
	private NameScope scopes;
	/// <summary>
	/// RunStatements executes statements[cursor] while cursor lies in [rangeStart, rangeEnd).
	/// ExecuteConditional and ExecuteWithScope narrow this window and restore it, but they leave
	/// cursor where their own run stopped.
	/// </summary>
	private System.Collections.Generic.List<Operation> statements;
	private uint rangeStart;
	private uint rangeEnd;
	private uint cursor;
	/// <summary>
	/// Set by SetPendingResult. InvokeScopedFrame pushes it as the call's result, and RunBlock and
	/// InvokeScopedFrame clear it after a run.
	/// </summary>
	private Expression2 pendingResult;
	/// <summary>
	/// Register slots for the running code. RunBlockRange makes five fresh ones, while
	/// InvokeScopedFrame uses the scope's own value array.
	/// </summary>
	private Expression2[] localSlots;
	private System.Collections.Generic.Stack<Expression2.FunctionObject> frames;
	/// <summary>
	/// Operand stack. RunInScope, RunBlockRange and InvokeScopedFrame record its depth on entry and
	/// pop back to it on exit, so values a run leaves behind do not reach the caller.
	/// </summary>
	private System.Collections.Generic.Stack<Expression2> valueStack;
	private Evaluator2.ResolveHandler currentHandler;
	private Evaluator2.ScopeState scopeState;

	/// <summary>
	/// The constructor leaves tile, statements, cursor and localSlots unset; the run methods assign
	/// them for the length of a run.
	/// </summary>
	public Evaluator2(ReferenceResolvers resolvers, Expression2.ConversionContext environment, System.Collections.Generic.List<SessionBase> sourceBlocks, ParallelKeyValueList<ElementBinding, ProcessingState> resources) {
		this.resolvers = resolvers;
		this.environment = environment;
		this.sourceBlocks = sourceBlocks;
		this.resources = resources;
		this.random = new System.Random();
		this.scopes = NameScope.ForRoot(environment);
		this.frames = new System.Collections.Generic.Stack<Expression2.FunctionObject>();
		this.valueStack = new System.Collections.Generic.Stack<Expression2>();
		this.scopeState = new Evaluator2.ScopeState(false);
	}

	/// <summary>
	/// Only magnitudes in [1e-6, 1e-4) take the special paths. All others use the general format,
	/// NaN included, since its comparisons are false. In the special paths the magnitude is scaled
	/// into [0.1, 1), for example 0.00005 × 10000 = 0.5. The scaled value is formatted, its first
	/// two characters are dropped, and a sign-dependent resolved string is put in front.
	/// </summary>
	public static string FormatNumber(double value) {
		System.Globalization.NumberFormatInfo numberFormat = System.Globalization.NumberFormatInfo.InvariantInfo;
		double num = System.Math.Abs(value);
		if (!(num >= 1E-06) || !(num < 0.0001)) {
			return value.ToString(ManifestStrings.ResolveString(-42046805), numberFormat);
		}
		if (num < 0.00001) {
			return ((value < 0.0) ? ManifestStrings.ResolveString(-42046797) : ManifestStrings.ResolveString(-42046815)) + ((num * 100000.0).ToString(ManifestStrings.ResolveString(-42046805), numberFormat)).Substring(2);
		}
		return ((value < 0.0) ? ManifestStrings.ResolveString(-42046817) : ManifestStrings.ResolveString(-42046846)) + ((num * 10000.0).ToString(ManifestStrings.ResolveString(-42046805), numberFormat)).Substring(2);
	}

	/// <summary>
	/// Builds the text digit by digit, indexing the resolved digit string by each digit's value.
	/// Zero, infinities and NaN return early. Other values get '-' when negative and then
	/// exponential or positional form, chosen from the position of the leading digit.
	/// </summary>
	public static string FormatNumberInBase(double value, int radix) {
		if (value == 0.0) {
			return ManifestStrings.ResolveString(-42046743);
		}
		if ((double.IsInfinity(value)) || (double.IsNaN(value))) {
			return value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
		}
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		if (value < 0.0) {
			builder.Append('-');
		}
		double magnitude = System.Math.Abs(value);
		// Floor of the logarithm gives the position of the leading digit: 1000 in radix 10 gives
		// 3, 0.05 in radix 10 gives -2. Floating error in Log can leave this one too small at exact
		// powers, which the check below corrects.
		int exponent = (int)(System.Math.Floor(System.Math.Log(magnitude, radix)));
		if (System.Math.Pow(radix, exponent + 1) <= magnitude) {
			++exponent;
		}
		// The exponential range depends on the radix. Radix 2–3 uses it from 2^32 and below 2^-32,
		// radix 4–7 from radix^11 and below radix^-11, and larger radixes from radix^21 and below
		// radix^-6. So in radix 10, 1e21 and 1e-7 go exponential, while 1e20 and 0.000001 stay
		// positional.
		if (radix < 4 ? exponent >= 32 || exponent < -32 : radix < 8 ? exponent >= 11 || exponent < -11 : exponent >= 21 || exponent < -6) {
			// Below the smallest normal double the divisor is applied as two halves, so
			// radix^exponent is never formed. For radix 10 and exponent -320, the value is divided
			// twice by 10^-160.
			if (magnitude >= 2.2250738585072014E-308) {
				magnitude /= System.Math.Pow(radix, exponent);
			} else {
				double half = System.Math.Pow(radix, (double)(exponent / 2.0));
				magnitude = magnitude / half / half;
			}
			// The scaled magnitude now lies in [1, radix), so its integer part is the single
			// leading digit. The remaining fraction digits come from repeated multiplication by
			// the radix until no fraction is left.
			int digit = (int)(System.Math.Truncate(magnitude));
			builder.Append((ManifestStrings.ResolveString(-42046751))[digit]);
			if ((magnitude -= digit) != 0.0) {
				builder.Append('.');
				do {
					magnitude *= radix;
					builder.Append((ManifestStrings.ResolveString(-42046751))[digit = (int)(System.Math.Truncate(magnitude))]);
				} while ((magnitude -= digit) != 0.0);
			}
			// One of two resolved strings, chosen by the sign of the exponent, comes before the
			// exponent's decimal text, and ')' closes the form.
			builder.Append((exponent > 0) ? ManifestStrings.ResolveString(-42046763) : ManifestStrings.ResolveString(-42046756)).Append((exponent).ToString(System.Globalization.NumberFormatInfo.InvariantInfo)).Append(')');
			return builder.ToString();
		}
		// A value below 1 gets a resolved prefix followed only by fraction digits. For example,
		// 0.5 in radix 2 has exponent -1 and yields the single fraction digit 1.
		if (exponent < 0) {
			builder.Append(ManifestStrings.ResolveString(-42046685));
		} else {
			// Integer digits are taken from the highest place down. For 255 in radix 16 the
			// exponent is 1: place 16 gives digit 15 with 15 left, and place 1 gives digit 15 with
			// 0 left, so the method returns with no fraction.
			int power = exponent;
			do {
				double place = System.Math.Pow(radix, power);
				int placeDigit = (int)(System.Math.Truncate(magnitude / place));
				// Rounding in magnitude / place can make the digit one too large, which would
				// leave a negative remainder. Stepping it back keeps the remainder in [0, place).
				if (magnitude < placeDigit * place) {
					--placeDigit;
				}
				magnitude -= placeDigit * place;
				builder.Append((ManifestStrings.ResolveString(-42046751))[placeDigit]);
			} while ((--power) >= 0);
			if (magnitude == 0.0) {
				return builder.ToString();
			}
			builder.Append('.');
		}
		int fractionDigit;
		do {
			magnitude *= radix;
			fractionDigit = (int)(System.Math.Truncate(magnitude));
			builder.Append((ManifestStrings.ResolveString(-42046751))[fractionDigit]);
		} while ((magnitude -= fractionDigit) != 0.0);
		return builder.ToString();
	}

	/// <summary>
	/// Tries the whole text first. If that fails, it parses the longest numeric prefix after
	/// leading whitespace, so "12.5px" gives 12.5. Empty, all-whitespace or digit-free text gives
	/// NaN, and text starting with an invariant infinity symbol gives that infinity.
	/// </summary>
	public static double ParseNumber(string text) {
		System.Globalization.NumberFormatInfo numberFormat = System.Globalization.NumberFormatInfo.InvariantInfo;
		double interimDouble;
		if (double.TryParse(text, System.Globalization.NumberStyles.Float, numberFormat, out interimDouble)) {
			return interimDouble;
		}
		int num = 0;
		int length = text.Length;
		for (; num < length; ++num) {
			if (!char.IsWhiteSpace(text, num)) {
				break;
			}
		}
		if (num >= length) {
			return double.NaN;
		}
		string positiveInfinitySymbol = numberFormat.PositiveInfinitySymbol;
		if (length - num >= positiveInfinitySymbol.Length && string.CompareOrdinal(text, num, positiveInfinitySymbol, 0, positiveInfinitySymbol.Length) == 0) {
			return double.PositiveInfinity;
		}
		string negativeInfinitySymbol = numberFormat.NegativeInfinitySymbol;
		if (length - num >= negativeInfinitySymbol.Length && string.CompareOrdinal(text, num, negativeInfinitySymbol, 0, negativeInfinitySymbol.Length) == 0) {
			return double.NegativeInfinity;
		}
		int i = num;
		char c = text[i];
		// A sign is only skipped here. The hex branch and the final fallback read it again from
		// text[num], and the decimal path passes it to TryParse inside the substring.
		if ((c == '-') || (c == '+')) {
			if ((++i) >= length) {
				return double.NaN;
			}
		}
		// "0x" or "0X" needs at least one hex digit after it, and reading stops at the first
		// non-hex character. '7' and 'W' sit ten code points below 'A' and 'a', so those
		// subtractions map the letters to 10–15. For example, "0x1F;" gives 1 × 16 + 15 = 31.
		if ((i + 2 < length) && (text[i] == '0') && (((c = text[i + 1]) == 'x') || (c == 'X')) && (((c = text[i + 2]) >= '0' && c <= '9') || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f'))) {
			interimDouble = 0.0;
			i += 2;
			do {
				c = text[i];
				if (c <= '9' && c >= '0') {
					interimDouble = (c - '0') + 16.0 * interimDouble;
				} else if (c <= 'F' && c >= 'A') {
					interimDouble = (c - '7') + 16.0 * interimDouble;
				} else if (c <= 'f' && c >= 'a') {
					interimDouble = (c - 'W') + 16.0 * interimDouble;
				} else {
					break;
				}
			} while ((++i) < length);
			return (text[num] == '-') ? -interimDouble : interimDouble;
		}

		bool hasDigits = false;
		if ((c = text[i]) <= '9' && c >= '0') {
			hasDigits = true;
			while ((++i) < length) {
				if ((c = text[i]) < '0' || c > '9') {
					break;
				}
			}
		}
		// A '.' is consumed even when no digit follows, and digits after it set hasDigits. So ".5"
		// is accepted while "." alone gives NaN.
		if ((i < length) && (text[i] == '.') && ((++i) < length)) {
			if ((c = text[i]) >= '0' && c <= '9') {
				hasDigits = true;
			}
			while (i < length && (c = text[i]) >= '0' && c <= '9') ++i;
		}
		if (!hasDigits) {
			return double.NaN;
		}
		// An exponent marker is taken only when digits follow it. Otherwise the prefix ends
		// before the marker.
		if ((i < length) && (((c = text[i]) == 'e') || (c == 'E'))) {
			int mark = i;
			if (((++i) < length) && (((c = text[i]) == '-') || (c == '+'))) {
				++i;
			}
			int exponentStart = i;
			while (i < length && (c = text[i]) >= '0' && c <= '9') {
				++i;
			}
			if (i == exponentStart) {
				i = mark;
			}
		}
		// The prefix runs from the first non-space character, sign included, up to i. For "
		// -.5em" the prefix is "-.5", because the 'e' has no digits after it, and it parses to
		// -0.5.
		if (double.TryParse(text.Substring(num, i - num), System.Globalization.NumberStyles.Float, numberFormat, out interimDouble)) {
			return interimDouble;
		}
		// The prefix held digits but did not parse. The result is then an infinity carrying the
		// sign of the text.
		return (text[num] == '-') ? double.NegativeInfinity : double.PositiveInfinity;
	}

	/// <summary>
	/// Goes through ToInt32, so out-of-range values wrap modulo 2^32 and NaN or infinities give 0.
	/// For example, "4294967297" gives 1.
	/// </summary>
	public static int ParseInt32(string text) {
		return ToInt32(ParseNumber(text));
	}

	public static int ToInt32(double value) {
		if (double.IsInfinity(value) || double.IsNaN(value)) {
			return 0;
		}
		// Truncation drops the fraction first, and IEEERemainder then brings the value into
		// [-2^31, 2^31]. For example, 3e9 becomes 3e9 - 2^32 = -1294967296.
		value = System.Math.IEEERemainder(System.Math.Truncate(value), 4.294967296E9);
		// The remainder can be exactly +2^31, and values at or above 2^31 are shifted down.
		if (value >= 2.147483648E9) {
			return (int)(value - 4.294967296E9);
		}
		return (int)(value);
	}

	public static bool TryParseInt32(string text, out int result) {
		return TryConvertToInt32(ParseNumber(text), out result);
	}

	/// <summary>
	/// Unlike TryTruncateToInt32, this treats NaN as success with result 0. Infinities and values
	/// outside the Int32 range still fail.
	/// </summary>
	public static bool TryConvertToInt32(double value, out int result) {
		if (double.IsNaN(value)) {
			result = 0;
			return true;
		}
		return TryTruncateToInt32(value, out result);
	}

	/// <summary>
	/// NaN is not special-cased here, so text that parses to NaN, such as "abc", fails with result
	/// 0.
	/// </summary>
	public static bool TryParseInt32Exact(string text, out int result) {
		return TryTruncateToInt32(ParseNumber(text), out result);
	}

	/// <summary>
	/// Truncation comes before the range test. So 2147483647.9 gives 2147483647 and succeeds, while
	/// 2147483648 fails with result 0.
	/// </summary>
	public static bool TryTruncateToInt32(double value, out int result) {
		value = System.Math.Truncate(value);
		if (-2.147483648E9 <= value && value <= 2.147483647E9) {
			result = (int)(value);
			return true;
		}
		result = 0;
		return false;
	}

	/// <summary>
	/// This and the Create*Error helpers pass this evaluator to the environment factory when attach
	/// is true, and null otherwise.
	/// </summary>
	public Expression2 CreateRootValue(bool attach, string text) {
		return environment.CreateReference(attach ? this : null, text);
	}

	/// <summary>
	/// The Quoted, Bracket, Paren and Brace helpers only place their arguments between resolved
	/// strings before passing them on. They differ in those strings and in whether they end in
	/// CreatePlainError or CreateFieldError.
	/// </summary>
	public Expression2 CreateQuotedError(bool attach, string text) {
		return CreatePlainError(attach, ManifestStrings.ResolveString(-42046664) + text + ManifestStrings.ResolveString(-42046708));
	}

	public Expression2 CreateBracketError(bool attach, string text) {
		return CreatePlainError(attach, ManifestStrings.ResolveString(-42046716) + text + ManifestStrings.ResolveString(-42046708));
	}

	public Expression2 CreateBracketPairError(bool attach, string text, string other) {
		return CreatePlainError(attach, ManifestStrings.ResolveString(-42046716) + text + ManifestStrings.ResolveString(-42046708) + other + ManifestStrings.ResolveString(-42046708));
	}

	public Expression2 CreateQuotedPairError(bool attach, string text, string other) {
		return CreatePlainError(attach, ManifestStrings.ResolveString(-42046664) + text + ManifestStrings.ResolveString(-42046708) + other + ManifestStrings.ResolveString(-42046708));
	}

	public Expression2 CreateQuotedTripleError(bool attach, string text, string other, string third) {
		return CreatePlainError(attach, ManifestStrings.ResolveString(-42046664) + text + ManifestStrings.ResolveString(-42046708) + other + ManifestStrings.ResolveString(-42046708) + third + ManifestStrings.ResolveString(-42046708));
	}

	/// <summary>
	/// Maps to environment.CreateArray. CreateFieldError, CreateIndexError, CreateStatementError
	/// and CreateMessageError each map to one factory in the same way: CreateConstant, CreateName,
	/// CreateText and CreateBoolean.
	/// </summary>
	public Expression2 CreatePlainError(bool attach, string text) {
		return environment.CreateArray(attach ? this : null, text);
	}

	public Expression2 CreateParenError(bool attach, string text) {
		return CreateFieldError(attach, ManifestStrings.ResolveString(-42046612) + text + ManifestStrings.ResolveString(-42046708));
	}

	public Expression2 CreateBraceError(bool attach, string text) {
		return CreateFieldError(attach, ManifestStrings.ResolveString(-42046603) + text + ManifestStrings.ResolveString(-42046626));
	}

	public Expression2 CreateBracePairError(bool attach, string text, string other) {
		return CreateFieldError(attach, ManifestStrings.ResolveString(-42046603) + text + ManifestStrings.ResolveString(-42046708) + other + ManifestStrings.ResolveString(-42046708));
	}

	public Expression2 CreateFieldError(bool attach, string text) {
		return environment.CreateConstant(attach ? this : null, text);
	}

	public Expression2 CreateIndexError(bool attach, string text) {
		return environment.CreateName(attach ? this : null, text);
	}

	public Expression2 CreateStatementError(bool attach, Operation operation) {
		return environment.CreateText(attach ? this : null, operation);
	}

	public Expression2 CreateNamedPairError(bool attach, string text, string other) {
		return CreateMessageError(attach, ManifestStrings.ResolveString(-42046559) + text + ManifestStrings.ResolveString(-42046708) + other + ManifestStrings.ResolveString(-42046708));
	}

	/// <summary>
	/// The value-stack helpers below call this with attach false to report an empty stack.
	/// </summary>
	public Expression2 CreateMessageError(bool attach, string text) {
		return environment.CreateBoolean(attach ? this : null, text);
	}

	public TileWrapper GetContext() {
		return tile;
	}

	public ReferenceResolvers GetDocument() {
		return resolvers;
	}

	public SequenceNode GetRootObject() {
		return tile.GetTileSource();
	}

	public Expression2.ConversionContext GetEnvironment() {
		return environment;
	}

	public System.Collections.Generic.List<SessionBase> GetSourceBlocks() {
		return sourceBlocks;
	}

	public ParallelKeyValueList<ElementBinding, ProcessingState> GetResources() {
		return resources;
	}

	/// <summary>
	/// True only after RunStatements has read the clock and found the deadline passed. It stays
	/// true until SetDeadline is called again.
	/// </summary>
	public bool IsStopped() {
		return deadlineState == 1;
	}

	/// <summary>
	/// The deadline is still returned after it has been reached, because the stopped state 1 is
	/// also above 0.
	/// </summary>
	public System.Nullable<System.DateTime> GetDeadline() {
		if (deadlineState > 0) {
			return new System.Nullable<System.DateTime>(deadline);
		}
		return null;
	}

	/// <summary>
	/// A deadline starts the counter at 2, so the first statement run afterwards reads the clock;
	/// null turns the check off.
	/// </summary>
	public void SetDeadline(System.Nullable<System.DateTime> value) {
		if (!value.HasValue) {
			deadlineState = 0;
			return;
		}
		deadlineState = 2;
		this.deadline = value.Value;
	}

	public System.Random GetRandom() {
		return random;
	}

	public NameScope GetScopes() {
		return scopes;
	}

	public System.Collections.Generic.List<Operation> GetStatementList() {
		return statements;
	}

	public uint GetCursor() {
		return cursor;
	}

	public Expression2[] GetLocalSlots() {
		return localSlots;
	}

	/// <summary>
	/// Returns null when no frame has been pushed by InvokeFrame or InvokeScopedFrame.
	/// </summary>
	public Expression2.FunctionObject PeekFrame() {
		if (0 >= frames.Count) {
			return null;
		}
		return frames.Peek();
	}

	public SequenceNode GetGlobalObject() {
		return tile.GetTile();
	}

	public SequenceNode GetCurrentObject() {
		return currentObject;
	}

	public void SetCurrentObject(SequenceNode node) {
		this.currentObject = node;
	}

	/// <summary>
	/// Falls back to the environment when no current object is set.
	/// </summary>
	public Expression2.ScriptObject GetCurrentOrEnvironment() {
		if (currentObject != null) {
			return currentObject.GetContext();
		}
		return environment;
	}

	public Evaluator2.ResolveHandler GetCurrentHandler() {
		return currentHandler;
	}

	public void SetCurrentHandler(Evaluator2.ResolveHandler handler) {
		this.currentHandler = handler;
	}

	/// <summary>
	/// Returns the DiffSet created once in the constructor's ScopeState.
	/// </summary>
	public DiffSet GetMarkerObject() {
		return scopeState.State;
	}

	/// <summary>
	/// RunStatements uses this test: a statement that returns null or an ErrorValue lets the run
	/// continue.
	/// </summary>
	public bool IsNullValue(Expression2 value) {
		return (null == value || value is Expression2.ErrorValue);
	}

	/// <summary>
	/// Keeps the binding only when it is a SequenceNode. Other bindings leave node null, and the
	/// returned value is passed through unchanged.
	/// </summary>
	public Expression2 ResolveObject(Expression2 value, out SequenceNode node) {
		ElementBinding binding;
		Expression2 ret = ResolveReference(value, out binding);
		node = binding as SequenceNode;
		return ret;
	}

	/// <summary>
	/// A null return means success, with binding set. A non-null return is a value from ToText or
	/// path resolution, passed back with binding null. A script object bound to an element,
	/// directly or through its Outer, yields that binding without any text conversion; any other
	/// value is converted to text and resolved as a path.
	/// </summary>
	public Expression2 ResolveReference(Expression2 value, out ElementBinding binding) {
		{ Expression2.ScriptObject src = value as Expression2.ScriptObject; if (null != src) { if (null == src.Source2) src = src.Outer; if (null != src.Source2) { binding = src.Source2; return null; } } }
		string tmp;
		Expression2 ret = value.ToText(this, out tmp);
		if (null != ret) {
			binding = null;
			return ret;
		}
		if (null != (ret = ResolveValue(tmp, out value))) {
			binding = null;
			return ret;
		}
		Expression2.ScriptObject src2 = value as Expression2.ScriptObject;
		binding = (null != src2) ? src2.Source2 : null;
		return null;}

	public ElementBinding FindPath(string path) {
		return FindPathPrefix(path, path.Length);}

	/// <summary>
	/// Walks '/'-separated segments with FindChild, and each segment but the last must be a
	/// NamedChildContainer. For "/a/b" the walk starts at the tile source, finds "a", then returns
	/// its child "b". A trailing slash, as in "a/", returns the container itself. A length of zero
	/// returns the global tile.
	/// </summary>
	public ElementBinding FindPathPrefix(string path, int length) {
		if (length <= 0) {
			return tile.GetTile();
		}
		NamedChildContainer root;
		int start;
		if ((path[0]) == '/') {
			root = tile.GetTileSource();
			start = 1;
		} else {
			root = tile.GetTile();
			start = 0;
		}
		for (int i = start; i < length; ) {
			if ((path[i]) != '/') {
				if ((++i) >= length) {
					return root.FindChild(path.Substring(start, i - start));
				}
				continue;
			}
			if (null == (root = root.FindChild(path.Substring(start, i - start)) as NamedChildContainer)) {
				return null;
			}
			start = ++i;
		}
		return root;
	}

	public Expression2 ResolveValue(string path, out Expression2 value) {
		return ResolveValueRange(path, path.Length, out value);}

	/// <summary>
	/// The first '/' or '.' decides the separator. A '/' anywhere selects '/', a '.' after position
	/// 0 selects '.', and with neither the separator stays '\0' and first equals length, which
	/// ResolvePath treats as a bare name.
	/// </summary>
	public Expression2 ResolveValueRange(string path, int length, out Expression2 value) {
		if (length <= 0) {
			value = tile.GetTile().GetContext();
			return null;
		}
		int first = 0;
		char separator = '\0';
		for (; ; ) {
			if (path[first] == '/') {
				separator = '/';
				break;
			}
			if (path[first] == '.') {
				// A dot at position 0 counts as '/', so ResolvePath starts at the tile source and
				// skips that character.
				separator = (first > 0) ? '.' : '/';
				break;
			}
			if ((++first) >= length) {
				break;
			}
		}
		return ResolvePath(path, length, out value, separator, first);
	}

	public Expression2 ResolveParent(string path, out Expression2 value, out char separator) {
		return ResolveParent(path, path.Length, out value, out separator);}

	/// <summary>
	/// Uses the same separator scan as ResolveValueRange and then resolves everything before the
	/// last separator. For "a.b.c" that is "a.b"; for "/x" it is the empty prefix, which
	/// ResolvePath turns into the tile source object. The separator found is reported to the
	/// caller.
	/// </summary>
	public Expression2 ResolveParent(string path, int length, out Expression2 value, out char separator) {
		if (length <= 0) {
			separator = '\0';
			value = null;
			return null;
		}
		int first = 0;
		separator = '\0';
		for (; ; ) {
			if (path[first] == '/') {
				separator = '/';
				break;
			}
			if (path[first] == '.') {
				separator = (first > 0) ? '.' : '/';
				break;
			}
			if ((++first) >= length) {
				break;
			}
		}
		// A path with no separator has no parent, so value is null.
		if (first >= length) {
			value = null;
			return null;
		}
		int i = length;
		while (i > 0) {
			--i;
			if (path[i] == separator) {
				break;
			}
		}
		if (i < first) {
			value = null;
			return null;
		}
		string tail = path.Substring(i + 1, length - (i + 1));
		// A final segment equal to either resolved string gives no parent.
		if (tail == ManifestStrings.ResolveString(-42046543) || tail == ManifestStrings.ResolveString(-42046708)) {
			value = null;
			return null;
		}
		// The length passed here is i, which ends the parent path just before the separator.
		return ResolvePath(path, i, out value, separator, first);
	}

	/// <summary>
	/// Returns non-null only to pass on a value from GetValue or GetOwnValue; otherwise it returns
	/// null and puts the result in value. A missing intermediate object ends resolution with value
	/// null and no error.
	/// </summary>
	private Expression2 ResolvePath(string path, int length, out Expression2 value, char separator, int start) {
		Expression2.ScriptObject current;
		// Only a leading '/' starts at the tile source and skips it. Every other path starts at
		// the global tile from index 0.
		if (separator == '/' && start <= 0) {
			current = tile.GetTileSource().GetContext();
			start = 1;
		} else {
			current = tile.GetTile().GetContext();
			start = 0;
		}
		for (int i = start; i < length; ) {
			if ((path[i]) != separator) {
				if ((++i) >= length) {
					string name = path.Substring(start, i - start);
					bool found;
					Expression2 own;
					Expression2 next = current.GetOwnValue(this, current, name, out found, out own);
					if (next != null) {
						value = null;
						return next;
					}
					// With a separator, the current object's own lookup is final even when not
					// found. For "a.b", value is b's own value on a, or null.
					if (found || separator != '\0') {
						value = own;
						return null;
					}
					// A bare name missing from the current object is looked up in the environment.
					// If it is missing there too, value is null.
					if ((next = environment.GetOwnValue(this, environment, name, out found, out own)) != null || !found) {
						value = null;
						return next;
					}
					value = own;
					return null;
				}
				continue;
			}
			Expression2 member;
			Expression2.ScriptObject owner;
			// Intermediate segments use GetValue, which can look beyond own members. The member it
			// finds becomes the next object only if it is a ScriptObject.
			Expression2 next2 = current.GetValue(this, current, path.Substring(start, i - start), out member, out owner);
			if (next2 != null) {
				value = null;
				return next2;
			}
			if (null == (current = member as Expression2.ScriptObject)) {
				value = null;
				return null;
			}
			start = ++i;
		}
		// Reached when the path ends in a separator or is empty after the leading character; value
		// is the last object reached.
		value = current;
		return null;
	}

	/// <summary>
	/// Swaps in the tile, scope and current object only for the call. The value stack is trimmed
	/// back to its entry depth afterwards.
	/// </summary>
	public Expression2 RunInScope(TileWrapper scopeTile, NameScope scope, ref Expression2.CallArgs args, Expression2.FunctionObject function) {
		TileWrapper savedTile = this.tile;
		NameScope savedScopes = this.scopes;
		SequenceNode savedObject = this.currentObject;
		int depth = valueStack.Count;
		this.tile = scopeTile;
		scopes = scope;
		currentObject = scopeTile.GetTile();
		Expression2 ret = function.Invoke(this, ref args);
		tile = savedTile;
		scopes = savedScopes;
		currentObject = savedObject;
		while (valueStack.Count > depth) {
			valueStack.Pop();
		}
		return ret;
	}

	/// <summary>
	/// Runs every operation from index 0 and then clears any result stored by SetPendingResult.
	/// </summary>
	public Expression2 RunBlock(TileWrapper blockTile, NameScope scope, System.Collections.Generic.List<Operation> operations) {
		Expression2 rtn = RunBlockRange(blockTile, scope, operations, 0, (uint)(operations.Count), RunStatements);
		pendingResult = null;
		return rtn;
	}

	/// <summary>
	/// Saves the whole run state, installs the given window and five fresh slots set to Undefined,
	/// runs handler, then restores everything, cursor included, and trims the value stack.
	/// </summary>
	public Expression2 RunBlockRange(TileWrapper blockTile, NameScope scope, System.Collections.Generic.List<Operation> operations, uint begin, uint end, Evaluator2.EvaluateHandler handler) {
		NameScope savedScopes = this.scopes;
		System.Collections.Generic.List<Operation> savedStatements = this.statements;
		uint savedStart = this.rangeStart;
		uint savedEnd = this.rangeEnd;
		uint savedCursor = this.cursor;
		Expression2[] savedSlots = this.localSlots;
		SequenceNode savedObject = this.currentObject;
		int depth = valueStack.Count;
		TileWrapper savedTile = this.tile;
		// tile is saved above and restored after the block.
		this.tile = blockTile;
		this.scopes = scope;
		this.statements = operations;
		this.rangeStart = begin;
		this.rangeEnd = end;
		this.cursor = begin;
		this.localSlots = new Expression2[5];
		for (int i = 0; i < 5; ++i) {
			this.localSlots[i] = Expression2.Undefined.Instance;
		}
		this.currentObject = blockTile.GetTile();
		Expression2 ret = handler();
		this.tile = savedTile;
		this.scopes = savedScopes;
		this.statements = savedStatements;
		this.rangeStart = savedStart;
		this.rangeEnd = savedEnd;
		this.cursor = savedCursor;
		this.localSlots = savedSlots;
		this.currentObject = savedObject;
		while (valueStack.Count > depth) {
			valueStack.Pop();
		}
		return ret;
	}

	private Expression2 RunStatements() {
		// A cursor past the end of the statement list ends the run before any range or deadline
		// check.
		if (cursor >= (uint)(statements.Count)) {
			return null;
		}
		while (cursor < rangeEnd && cursor >= rangeStart) {
			// Countdown: the first statement after SetDeadline drops the state from 2 to 1 and
			// reads the clock. If the deadline has not passed, the counter becomes 1000, so the
			// clock is read again after 999 more statements. If it has passed, the state stays at
			// 1.
			if (deadlineState > 1) {
				if ((--deadlineState) <= 1) {
					if (deadline <= System.DateTime.Now) {
						return null;
					}
					deadlineState = 1000;
				}
			} else {
				if (deadlineState == 1) {
					return null;
				}
			}
			Expression2 rtn;
			// The cursor is advanced before Accept, so a statement can move it through
			// AdvanceCursor or SetPendingResult. The first result that is neither null nor an
			// ErrorValue ends the run and is returned.
			if (IsNullValue(rtn = statements[(int)(cursor++)].Accept(this))) {
				continue;
			}
			return rtn;
		}
		return null;
	}

	public void HandleMessage(string message) {
	}

	public void HandleValue(Expression2 value) {
	}

	public void HandleEvent(SequenceNode node, bool absolute, bool onTop, ref Bounds3 bounds) {
	}

	public void Reset() {
	}

	/// <summary>
	/// These forward to the current NameScope, so their result depends on which scope a run method
	/// has installed.
	/// </summary>
	public Expression2 TryResolveTarget(string key, out Expression2 type, out Expression2.ScriptObject block) {
		return scopes.ResolveWithSource(this, key, out type, out block);
	}

	public Expression2 SetTargetValue(string key, Expression2 value) {
		return scopes.ResolveExact(this, key, value);
	}

	public bool HasTarget(string key) {
		return scopes.HasName(key);
	}

	public Expression2 BindValue(string key, Expression2 value) {
		return scopes.PutValue(this, key, value);
	}

	internal NameScope.CachedScope GetBindingSnapshot() {
		return scopes.GetCachedScope();
	}

	/// <summary>
	/// The call definition is the top frame only while its callback runs.
	/// </summary>
	public Expression2 InvokeFrame(Expression2.FunctionObject.CallDef callDef, ref Expression2.CallArgs args) {
		frames.Push(callDef);
		Expression2 ret = callDef.GetCallback()(this, ref args);
		frames.Pop();
		return ret;
	}

	/// <summary>
	/// Runs a slice of the function's statement list with the given scope. The slice starts at
	/// GetFlags and runs GetCode statements, so 4 and 6 give indices 4 to 9. Writes to localSlots
	/// land in the scope's value array.
	/// </summary>
	internal Expression2 InvokeScopedFrame(Expression2.FunctionObject.BoundFunction function, NameScope.ArrayScope scope) {
		frames.Push(function);
		Expression2 ret;
		TileWrapper savedTile = this.tile;
		NameScope savedScopes = this.scopes;
		System.Collections.Generic.List<Operation> savedStatements = this.statements;
		uint savedStart = this.rangeStart;
		uint savedEnd = this.rangeEnd;
		uint savedCursor = this.cursor;
		Expression2[] savedSlots = this.localSlots;
		SequenceNode savedObject = this.currentObject;
		int depth = valueStack.Count;
		this.tile = function.GetScope();
		this.scopes = scope;
		this.statements = function.GetParameters();
		this.rangeStart = function.GetFlags();
		this.rangeEnd = this.rangeStart + function.GetCode();
		this.cursor = function.GetFlags();
		this.localSlots = scope.GetValues();
		this.currentObject = this.tile.GetTile();
		ret = RunStatements();
		this.tile = savedTile;
		this.scopes = savedScopes;
		this.statements = savedStatements;
		this.rangeStart = savedStart;
		this.rangeEnd = savedEnd;
		this.cursor = savedCursor;
		this.localSlots = savedSlots;
		this.currentObject = savedObject;
		frames.Pop();
		while (valueStack.Count > depth) {
			valueStack.Pop();
		}
		// A run that ends without a returned value delivers its result on the value stack: the
		// pending result, or Undefined. PushOrNull returns null, so ret stays null.
		if (ret == null) {
			ret = PushOrNull(pendingResult ?? Expression2.Undefined.Instance);
		}
		pendingResult = null;
		return ret;
	}

	/// <summary>
	/// Moving the cursor to rangeEnd ends the current RunStatements loop. The null return lets the
	/// statement count as producing no value.
	/// </summary>
	public Expression2 SetPendingResult(Expression2 value) {
		pendingResult = value;
		cursor = rangeEnd;
		return null;
	}

	public Expression2 PassThrough(Expression2 value) {
		return value;
	}

	/// <summary>
	/// The construct's bodies follow the cursor in order: node.BeginLine try statements,
	/// node.EndLine catch statements when a catch exists, then node.Nesting finally statements.
	/// With cursor 10, BeginLine 3, EndLine 2 and Nesting 1, the try runs 10–12, the catch 13–14
	/// and the finally 15, and the cursor ends at 16.
	/// </summary>
	public Expression2 ExecuteConditional(TryNode node) {
		Expression2 result;
		Expression2.ScriptObject catchScope;
		Expression2 finalResult;
		uint savedStart = this.rangeStart;
		uint savedEnd = this.rangeEnd;
		rangeStart = cursor;
		rangeEnd = cursor + node.BeginLine;
		result = RunStatements();
		if (null != result && node.Target.HasCatchBlock()) {
			NameScope savedScopes = this.scopes;
			// The try's result is given to the catch either as a locked member named node.Label on
			// a new object added as a fallback scope, or in local slot node.Kind3 when that index
			// is in range. The scopes are restored after the catch runs.
			if (!node.Target.IsCatchInRegister()) {
				catchScope = new Expression2.ScriptObject(environment);
				catchScope.SetMember(node.Label, result, Expression2.ScriptObject.PropertyFlags.Locked);
				this.scopes = this.scopes.WithFallback(catchScope);
			} else if (node.Kind3 < localSlots.Length) {
				this.localSlots[node.Kind3] = result;
			}
			cursor = rangeEnd;
			rangeStart = rangeEnd;
			rangeEnd += node.EndLine;
			result = RunStatements();
			this.scopes = savedScopes;
		} else if (node.Target.HasCatchBlock()) {
			rangeEnd += node.EndLine;
		}
		// The finally part runs whether or not the try or catch returned. A non-null result from
		// it replaces the earlier result.
		if (node.Target.HasFinallyBlock()) {
			cursor = rangeEnd;
			rangeStart = rangeEnd;
			rangeEnd += node.Nesting;
			finalResult = RunStatements();
			if (null != finalResult) {
				result = finalResult;
			}
		}
		rangeStart = savedStart;
		rangeEnd = savedEnd;
		return result;
	}

	/// <summary>
	/// Runs the next count statements with scopeObject added as a fallback scope. Scopes and range
	/// are restored afterwards, and the cursor is left where the run stopped.
	/// </summary>
	public Expression2 ExecuteWithScope(Expression2.ScriptObject scopeObject, uint count) {
		NameScope savedScopes = this.scopes;
		uint savedStart = this.rangeStart;
		uint savedEnd = this.rangeEnd;
		scopes = scopes.WithFallback(scopeObject);
		rangeStart = cursor;
		rangeEnd = cursor + count;
		Expression2 ret = RunStatements();
		this.scopes = savedScopes;
		this.rangeStart = savedStart;
		this.rangeEnd = savedEnd;
		return ret;
	}

	/// <summary>
	/// Adds a signed offset unless the sum would pass below 0 or above uint.MaxValue; in that case
	/// the cursor jumps to rangeEnd, ending the current run. For example, cursor 3 with offset -5
	/// jumps to rangeEnd.
	/// </summary>
	public Expression2 AdvanceCursor(int offset) {
		if (offset >= 0 ? (uint)(offset) <= uint.MaxValue - cursor : (uint)(-offset) <= cursor) {
			cursor += (uint)(offset);
		} else {
			cursor = rangeEnd;
		}
		return null;
	}

	/// <summary>
	/// The Pop* and Peek helpers return an error from CreateMessageError when the stack is empty,
	/// and null on success.
	/// </summary>
	public Expression2 PeekValue(out Expression2 value) {
		if (0 >= valueStack.Count) {
			value = Expression2.Undefined.Instance;
			return CreateMessageError(false, ManifestStrings.ResolveString(-42046578));
		}
		value = valueStack.Peek();
		return null;
	}

	/// <summary>
	/// The PopXOrError and PopValueOr helpers replace the top value: they pop it and push the given
	/// value in its place.
	/// </summary>
	public Expression2 PopValueOr(Expression2 value) {
		if (0 >= valueStack.Count) {
			return CreateMessageError(false, ManifestStrings.ResolveString(-42046578));
		}
		valueStack.Pop();
		return PushOrNull(value);
	}

	public Expression2 PopIntOrError(int value) {
		if (0 >= valueStack.Count) {
			return CreateMessageError(false, ManifestStrings.ResolveString(-42046578));
		}
		valueStack.Pop();
		return PushInt(value);
	}

	public Expression2 PopBoolOrError(bool value) {
		if (0 >= valueStack.Count) {
			return CreateMessageError(false, ManifestStrings.ResolveString(-42046578));
		}
		valueStack.Pop();
		return PushBool(value);
	}

	public Expression2 PopNumberOrError(double value) {
		if (0 >= valueStack.Count) {
			return CreateMessageError(false, ManifestStrings.ResolveString(-42046578));
		}
		valueStack.Pop();
		return PushNumber(value);
	}

	public Expression2 PopStringOrError(string value) {
		if (0 >= valueStack.Count) {
			return CreateMessageError(false, ManifestStrings.ResolveString(-42046578));
		}
		valueStack.Pop();
		return PushString(value);
	}

	/// <summary>
	/// An empty stack is ignored here, unlike the other pop helpers.
	/// </summary>
	public Expression2 DiscardValue() {
		if (0 >= valueStack.Count) {
			return null;
		}
		valueStack.Pop();
		return null;
	}

	public Expression2 PopValue(out Expression2 value) {
		if (0 >= valueStack.Count) {
			value = Expression2.Undefined.Instance;
			return CreateMessageError(false, ManifestStrings.ResolveString(-42046578));
		}
		value = valueStack.Pop();
		return null;
	}

	/// <summary>
	/// Push returns null, so each Push* helper signals success with null.
	/// </summary>
	private Expression2 Push(Expression2 value) {
		valueStack.Push(value);
		return null;
	}

	public Expression2 PushOrNull(Expression2 value) {
		return Push(value ?? Expression2.Undefined.Instance);
	}

	public Expression2 PushNumber(double value) {
		return Push(new Expression2.NumberValue(value));
	}

	public Expression2 PushBool(bool value) {
		return Push(Expression2.BooleanValue2.FromBool(value));
	}

	public Expression2 PushInt(int value) {
		return Push(new Expression2.IntegerValue(value));
	}

	/// <summary>
	/// A null string is pushed as Undefined.Instance.
	/// </summary>
	public Expression2 PushString(string value) {
		return Push((value != null) ? new Expression2.StringValue(value) : Expression2.Undefined.Instance);
	}

	/// <summary>
	/// Values up to int.MaxValue become IntegerValue; larger ones, such as 3000000000, become
	/// NumberValue.
	/// </summary>
	public Expression2 PushUnsigned(uint value) {
		if (value <= int.MaxValue) {
			return PushInt((int)(value));
		}
		return PushNumber(value);
	}

	/// <summary>
	/// PushUndefined pushes the empty StringValue, while PushNull pushes Undefined.Instance and
	/// PushEmpty pushes NullValue.Empty.
	/// </summary>
	public Expression2 PushUndefined() {
		return Push(Expression2.StringValue.Empty);
	}

	public Expression2 PushNaN() {
		return Push(Expression2.NumberValue.NaN);
	}

	public Expression2 PushZero() {
		return Push(Expression2.IntegerValue.Zero);
	}

	public Expression2 PushEmpty() {
		return Push(Expression2.NullValue.Empty);
	}

	public Expression2 PushNull() {
		return Push(Expression2.Undefined.Instance);
	}

	/// <summary>
	/// For an ErrorValue these helpers push a replacement value. Because Push returns null, the ??
	/// then yields the original value, so the input is returned in every case.
	/// </summary>
	public Expression2 NullToUndefined(Expression2 value) {
		return (value is Expression2.ErrorValue) ? (PushNull() ?? value) : value;
	}

	public Expression2 NullToEmpty(Expression2 value) {
		return (value is Expression2.ErrorValue) ? (PushEmpty() ?? value) : value;
	}

	public Expression2 NullToZero(Expression2 value) {
		return (value is Expression2.ErrorValue) ? (PushZero() ?? value) : value;
	}

	public Expression2 NullToNaN(Expression2 value) {
		return (value is Expression2.ErrorValue) ? (PushNaN() ?? value) : value;
	}

	public Expression2 NullToFalse(Expression2 value) {
		return (value is Expression2.ErrorValue) ? (PushUndefined() ?? value) : value;
	}

	/// <summary>
	/// For an ErrorValue the top value is replaced with Undefined. On an empty stack the method
	/// returns the stack error instead of the input.
	/// </summary>
	public Expression2 NullToDefault(Expression2 value) {
		return (value is Expression2.ErrorValue) ? (PopValueOr(Expression2.Undefined.Instance) ?? value) : value;
	}

	/// <summary>
	/// On an empty stack the value is NaN; otherwise conversion errors come from ToNumber.
	/// </summary>
	public Expression2 PopDouble(out double value) {
		Expression2 ret;
		if (null != (ret = PopValue(out var popped))) {
			value = double.NaN;
			return ret;
		}
		return popped.ToNumber(this, out value);
	}

	public Expression2 PopBool(out bool value) {
		Expression2 ret;
		if (null != (ret = PopValue(out var popped))) {
			value = false;
			return ret;
		}
		value = popped.ToBool();
		return null;
	}

	public Expression2 PopString(out string value) {
		Expression2 ret;
		if (null != (ret = PopValue(out var popped))) {
			value = null;
			return ret;
		}
		return popped.ToText(this, out value);
	}

	/// <summary>
	/// The top of the stack becomes second. So if a and then b were pushed, first is a and second
	/// is b.
	/// </summary>
	public Expression2 PopTwo(out Expression2 first, out Expression2 second) {
		Expression2 ret;
		if (null != (ret = PopValue(out second))) {
			first = Expression2.Undefined.Instance;
			return ret;
		}
		return PopValue(out first);
	}

	public Expression2 PopTwoDoubles(out double value1, out double value2) {
		Expression2 ret;
		Expression2 first, second;
		if (null != (ret = PopTwo(out first, out second))) {
			value2 = value1 = 0.0;
			return ret;
		}
		if (null != (ret = second.ToNumber(this, out value2))) {
			value1 = 0.0;
			return ret;
		}
		return first.ToNumber(this, out value1);
	}

	public Expression2 PopTwoInts(out int value1, out int value2) {
		Expression2 ret;
		Expression2 first, second;
		if (null != (ret = PopTwo(out first, out second))) {
			value2 = value1 = 0;
			return ret;
		}
		if (null != (ret = second.ToInteger(this, out value2))) {
			value1 = 0;
			return ret;
		}
		return first.ToInteger(this, out value1);
	}

	public Expression2 PopTwoBools(out bool value1, out bool value2) {
		Expression2 ret;
		Expression2 first, second;
		if (null != (ret = PopTwo(out first, out second))) {
			value2 = value1 = false;
			return ret;
		}
		value2 = second.ToBool();
		value1 = first.ToBool();
		return null;
	}

	public Expression2 PopTwoStrings(out string value1, out string value2) {
		Expression2 ret;
		Expression2 first, second;
		if (null != (ret = PopTwo(out first, out second))) {
			value2 = value1 = null;
			return ret;
		}
		if (null != (ret = second.ToText(this, out value2))) {
			value1 = null;
			return ret;
		}
		return first.ToText(this, out value1);
	}

	public Expression2 PopTwoFields(out Expression2.PrimitiveValue first, out Expression2.PrimitiveValue second, string message) {
		return PopTwoFieldsWithMode(out first, out second, ValueKind2.Primitive, message);
	}

	/// <summary>
	/// Primitive operands are used as they are. Script objects are resolved to a primitive of the
	/// given kind, and any other operand gives CreateQuotedError with the message. If popping
	/// itself failed, that error is returned.
	/// </summary>
	public Expression2 PopTwoFieldsWithMode(out Expression2.PrimitiveValue first, out Expression2.PrimitiveValue second, ValueKind2 kind, string message) {
		Expression2 ret = PopTwo(out Expression2 popped1, out Expression2 popped2);
		first = popped1 as Expression2.PrimitiveValue;
		second = popped2 as Expression2.PrimitiveValue;
		if (null != ret || (null != first && null != second)) {
			return ret;
		}
		if (null == first) {
			Expression2.ScriptObject obj;
			if (null == (obj = (popped1 as Expression2.ScriptObject))) {
				return CreateQuotedError(false, message);
			}
			if (null != (ret = obj.ResolveReference(this, out first, kind))) {
				return ret;
			}
		}
		if (null == second) {
			Expression2.ScriptObject obj;
			if (null == (obj = (popped2 as Expression2.ScriptObject))) {
				return CreateQuotedError(false, message);
			}
			if (null != (ret = obj.ResolveReference(this, out second, kind))) {
				return ret;
			}
		}
		return null;
	}

	/// <summary>
	/// The top value becomes third, and the two values under it become first and second.
	/// </summary>
	public Expression2 PopThree(out Expression2 first, out Expression2 second, out Expression2 third) {
		Expression2 ret;
		if (null != (ret = PopValue(out third))) {
			second = first = Expression2.Undefined.Instance;
			return ret;
		}
		return PopTwo(out first, out second);
	}

	public Expression2 PopFour(out Expression2 first, out Expression2 second, out Expression2 third, out Expression2 fourth) {
		Expression2 ret;
		if (null != (ret = PopTwo(out third, out fourth))) {
			second = first = Expression2.Undefined.Instance;
			return ret;
		}
		return PopTwo(out first, out second);
	}

	public Expression2 PopFourDoubles(out double value1, out double value2, out double value3, out double value4) {
		Expression2 ret;
		if (null != (ret = PopTwoDoubles(out value3, out value4))) {
			value2 = value1 = 0.0;
			return ret;
		}
		return PopTwoDoubles(out value1, out value2);
	}

	/// <summary>
	/// Expects left, top, right and bottom pushed in that order, and stores width and height. For
	/// example, 10, 20, 30, 50 gives a width of 20 and a height of 30.
	/// </summary>
	public Expression2 PopRectangle(out Bounds3 value) {
		Expression2 ret;
		double left, top, right, bottom;
		if (null != (ret = PopFourDoubles(out left, out top, out right, out bottom))) {
			value = default(Bounds3);
			return ret;
		}
		value = new Bounds3(left, top, right - left, bottom - top);
		return null;
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	private struct ScopeState {
		public readonly DiffSet State;
		public ScopeState(bool unused) {
			State = new DiffSet();
		}
	}
	internal delegate ElementBinding ResolveHandler(Expression2.ScriptObject target);
	/// <summary>
	/// The shape of the body that RunBlockRange runs; RunStatements matches it.
	/// </summary>
	internal delegate Expression2 EvaluateHandler();
}
