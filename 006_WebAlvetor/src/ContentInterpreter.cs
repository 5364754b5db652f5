/*
 * Interprets a PDF content stream one operator at a time. It keeps a graphics state, a stack of
 * saved states, a path being built and the text position, and passes content to virtual Handle
 * methods that subclasses override. ProcessOperators pulls operators from a
 * ContentStreamParserBase and hands each one to HandleOperator, which reads the operands and calls
 * private Parse helpers; those helpers resolve names through the current ResourceResolver and
 * update the state. Two flag sets control the work: the token's flags decide whether operands are
 * read, and the instance's processFlags and renderFlags decide whether the state changes or a
 * handler runs. Form XObjects recurse through HandleFormXObject and RunFormContent, which swap in
 * the form's resources, its matrix and a base index on the saved-state stack, then put them back
 * afterwards. Messages from the helpers go to the parser's listener when there is one, and are
 * also passed to AddWarning.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;

#pragma warning disable CS1591

abstract partial class ContentInterpreter : IDisposable {

	/// <summary>
	/// Resolver for named resources such as fonts, color spaces, XObjects and ExtGStates.
	/// RunFormContent replaces it with the form's resolver while a form runs and restores it
	/// afterwards.
	/// </summary>
	private ResourceResolver resources;
	/// <summary>
	/// Kinds of content this instance acts on. It is checked before paths are built or Handle
	/// methods are called, separately from the flags on each token.
	/// </summary>
	private ProcessFlag processFlags;
	/// <summary>
	/// Parts of the graphics state this instance updates. When a category is off, its operator's
	/// operands are still read whenever the token carries the flag, but the state is left
	/// untouched.
	/// </summary>
	private RenderFlag renderFlags;
	/// <summary>
	/// Set while a Type 3 glyph procedure runs. The first operator is then expected to be a glyph
	/// width operator, and glyph width operators met outside such a procedure draw a message.
	/// </summary>
	private bool inType3Glyph;

	/// <summary>
	/// Warning strings; AddWarning and AddFormattedWarning stop adding once five are held.
	/// </summary>
	private List<string> warnings;
	/// <summary>
	/// Live graphics state that operators change in place. Save and restore swap in a different
	/// object rather than copying values into this one.
	/// </summary>
	private ColorOptions state;
	/// <summary>
	/// Stack of states pushed by save operators and on form entry; the last element is the top.
	/// </summary>
	private List<ColorOptions> savedStates;
	/// <summary>
	/// Lowest stack index the current content may restore down to. RestoreGraphicsState refuses to
	/// pop at or below it, so a form cannot pop states pushed by the content that invoked it.
	/// </summary>
	private int baseStateIndex;
	/// <summary>
	/// Reused buffer for the matrix operands of the concatenate and text-matrix operators, so no
	/// matrix is allocated per operator. Its contents are only meaningful right after ReadMatrix
	/// fills it.
	/// </summary>
	private AffineMatrix3 scratchMatrix;
	/// <summary>
	/// Path built by the move, line, curve and rectangle operators and emptied by every painting or
	/// end-path operator.
	/// </summary>
	private VectorPath pathBuilder;
	/// <summary>
	/// Nesting counts for text objects, compatibility sections and marked-content sections.
	/// ProcessOperators reports any that are still open when the stream ends.
	/// </summary>
	private int textDepth;
	private int compatibilityDepth;
	private int markDepth;
	/// <summary>
	/// Text matrix. Each begin-text resets it to identity, and the text-transform operator replaces
	/// it.
	/// </summary>
	private AffineMatrix3 textMatrix;
	/// <summary>
	/// Start of the current text line. The line-move operators add to it, and begin-text and the
	/// text-transform operator reset it to zero.
	/// </summary>
	private PointD lineOffset;
	/// <summary>
	/// Advance along the current line. Every line change sets it to zero; AdvanceTextCursor and the
	/// numeric adjustments in ParseShowTextArray move it.
	/// </summary>
	private PointD textCursor;
	/// <summary>
	/// Matrix of the form now running. It is null at page level, and also when the combined form
	/// matrix is clipped.
	/// </summary>
	private AffineMatrix3 formMatrix;
	/// <summary>
	/// Form streams being interpreted right now. ParseXObject skips a form that is already in this
	/// set, so a form that draws itself does not recurse without end.
	/// </summary>
	private readonly HashSet<StreamObject> activeForms = new HashSet<StreamObject>();
	/// <summary>
	/// Value read from RuntimeSettings.GetScale when the instance is built.
	/// </summary>
	public readonly double StartTime;

	/// <summary>
	/// Supplies the tokenizer that parser reads use. ProcessOperators and each ParseInlineImage
	/// read call for a new one.
	/// </summary>
	protected abstract PageRef CreateTokenizer();

	/// <summary>
	/// Starts from a new default ColorOptions.
	/// </summary>
	protected ContentInterpreter() : this(new ColorOptions()) {
	}
	/// <summary>
	/// The given object becomes the live state, and operators change it in place through its
	/// setters, so the caller sees those changes in any reference it keeps.
	/// </summary>
	protected ContentInterpreter(ColorOptions initialState) {
		warnings = new List<string>(5);
		state = initialState;
		savedStates = new List<ColorOptions>();
		scratchMatrix = new AffineMatrix3();
		pathBuilder = new VectorPath();
		textMatrix = new AffineMatrix3();
		StartTime = RuntimeSettings.GetScale();
	}
	/// <summary>
	/// Delegates the test to ImageGlueHelpers2.IsSubsetFontName.
	/// </summary>
	public static bool IsSubsetName(string name) {
		return ImageGlueHelpers2.IsSubsetFontName(name);
	}
	/// <summary>
	/// When IsSubsetName accepts the name, the first seven characters are removed; any other name
	/// is returned unchanged.
	/// </summary>
	public static string StripSubsetPrefix(string name) {
		if (IsSubsetName(name)) {
			return name.Substring(7);
		}
		return name;
	}

	/// <summary>
	/// Runs Dispose(false) when the object is collected without Dispose having been called.
	/// </summary>
	~ContentInterpreter() {
		Dispose(false);
	}
	/// <summary>
	/// Takes the disposing path and suppresses the finalizer, so the cleanup in Dispose(bool)
	/// overrides runs only once.
	/// </summary>
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	/// <summary>
	/// The base cleanup only keeps the object reachable up to this call; overrides add the release
	/// of their own resources.
	/// </summary>
	protected virtual void Dispose(bool disposing) {
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Virtual so subclasses can supply a different resolver; the private helpers in this class
	/// read the field directly instead.
	/// </summary>
	public virtual ResourceResolver GetResources() {
		return resources;
	}
	public virtual void SetResources(ResourceResolver value) {
		resources = value;
	}

	public ProcessFlag GetProcessFlags() {
		return processFlags;
	}
	public void SetProcessFlags(ProcessFlag value) {
		this.processFlags = value;
	}
	public RenderFlag GetRenderFlags() {
		return renderFlags;
	}
	public void SetRenderFlags(RenderFlag value) {
		this.renderFlags = value;
	}
	public bool IsInType3Glyph() {
		return inType3Glyph;
	}
	public void SetInType3Glyph(bool value) {
		this.inType3Glyph = value;
	}

	/// <summary>
	/// Depth of the saved-state stack, including any states pushed on form entry.
	/// </summary>
	protected int GetSavedStateCount() {
		return savedStates.Count;
	}
	public ColorOptions GetGraphicsState() {
		return state;
	}
	/// <summary>
	/// Most recently saved state, or null when the stack is empty; the live state is never on the
	/// stack.
	/// </summary>
	public ColorOptions PeekSavedState() {
		if (savedStates.Count > 0) {
			return savedStates[savedStates.Count - 1];
		}
		return null;
	}
	/// <summary>
	/// The entry at baseStateIndex exists only after the current content level has saved at least
	/// once. In that case it is the state as it stood at that first save; otherwise the live state
	/// is returned.
	/// </summary>
	public ColorOptions GetActiveGraphicsState() {
		if (baseStateIndex < savedStates.Count) {
			return savedStates[baseStateIndex];
		}
		return state;
	}
	public VectorPath GetPathBuilder() {
		return pathBuilder;
	}
	/// <summary>
	/// Returns the live matrix object, so any change a caller makes also changes how text is
	/// positioned.
	/// </summary>
	public AffineMatrix3 GetTextMatrix() {
		return textMatrix;
	}
	public PointD GetLineOffset() {
		return lineOffset;
	}
	public void SetLineOffset(PointD value) {
		lineOffset = value;
	}
	public PointD GetTextCursor() {
		return textCursor;
	}
	public void SetTextCursor(PointD value) {
		textCursor = value;
	}
	public AffineMatrix3 GetFormMatrix() {
		return formMatrix;
	}

	/// <summary>
	/// Combines the state's region matrix with the text matrix, then applies horizontal scaling,
	/// which is stored as a percentage in GetMaxValue. A value of 50 scales x by 0.5 and y by 1; a
	/// value of 100 skips the extra scaling.
	/// </summary>
	public AffineMatrix3 ComputeTextRenderMatrix() {
		AffineMatrix3 matrix = new AffineMatrix3(state.GetRegion(), textMatrix);
		if (state.GetMaxValue() != 100d) {
			matrix.Scale(state.GetMaxValue() / 100d, 1d);
		}
		return matrix;
	}
	/// <summary>
	/// X is cursor plus line offset, divided by the horizontal-scale factor; y adds the rise from
	/// GetThreshold. Cursor 6 and offset 4 at scale 50 give (6 + 4) * 100 / 50 = 20, which undoes
	/// the halving that AdvanceTextCursor applied to the cursor.
	/// </summary>
	public PointD GetTextOrigin() {
		return new PointD(state.GetMaxValue() != 100d ? (textCursor.X + lineOffset.X) * 100d / state.GetMaxValue() : textCursor.X + lineOffset.X, textCursor.Y + lineOffset.Y + state.GetThreshold());
	}
	/// <summary>
	/// Adds distance times the horizontal-scale percentage over 100, so an advance of 12 at scale
	/// 50 adds 6. A zero distance or a zero scale leaves the cursor where it is.
	/// </summary>
	public void AdvanceTextCursor(double distance) {
		if (distance != 0d && state.GetMaxValue() != 0d) {
			textCursor.X += state.GetMaxValue() == 100d ? distance : distance * state.GetMaxValue() / 100d;
		}
	}

	/// <summary>
	/// True only for a non-null stream whose handle reports the form object type.
	/// </summary>
	protected static bool IsFormXObject(StreamObject stream) {
		if (stream == null) {
			return false;
		}
		ObjectKind2 kind = stream.Handle.GetObjectType().Value;
		// Keeps the stream reachable until its handle has been queried, so it cannot be finalized
		// while that call is in progress.
		GC.KeepAlive(stream);
		return kind == ObjectKind2.Form;
	}
	/// <summary>
	/// Replaces the live state and drops every saved state. baseStateIndex is not changed.
	/// </summary>
	protected void ResetGraphicsState(ColorOptions newState) {
		state = newState;
		savedStates.Clear();
	}
	/// <summary>
	/// Runs one content stream to its end. With a listener attached, the token carries every flag,
	/// so all operands are read and passed to the listener even where this instance's own flags
	/// skip the state change. Without a listener, only operators this instance acts on have their
	/// operands read.
	/// </summary>
	protected virtual void ProcessOperators(ContentStreamParserBase parser) {
		// One tokenizer serves every operator read from this stream.
		PageRef tokenizer = CreateTokenizer();
		OperatorToken token = parser.GetListener() == null ? new OperatorToken(processFlags, renderFlags) : new OperatorToken(ProcessFlag.All, RenderFlag.All);
		token.Operator = parser.ReadOperator(tokenizer, out token.OperatorText);
		// Inside a Type 3 glyph procedure, a first operator that is not one of the two glyph width
		// operators, and not ContentOperator value 0, draws a message.
		if (inType3Glyph && token.Operator != ContentOperator.SetGlyphWidth && token.Operator != ContentOperator.SetGlyphWidthBounds && token.Operator != 0) {
			RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42208634));
		}
		// The loop stops at the end marker, or when HandleOperator returns false, which it does
		// only for a read error.
		while (token.Operator != ContentOperator.End && HandleOperator(parser, ref token)) {
			token.Operator = parser.ReadOperator(tokenizer, out token.OperatorText);
		}
		// Text objects, compatibility sections and marked-content sections left open each get one
		// message, however deep their nesting.
		if (parser.GetListener() != null) {
			if (textDepth > 0) {
				parser.GetListener().OnNameSet(parser, ManifestStrings.ResolveString(-42046258), ManifestStrings.ResolveString(-42208552));
			}
			if (compatibilityDepth > 0) {
				parser.GetListener().OnNameSet(parser, ManifestStrings.ResolveString(-42061369), ManifestStrings.ResolveString(-42208451));
			}
			if (markDepth > 0) {
				parser.GetListener().OnNameSet(parser, ManifestStrings.ResolveString(-42060149), ManifestStrings.ResolveString(-42208404));
			}
		}
	}
	/// <summary>
	/// Individual operand values are reported only when a listener exists and its ShouldStop
	/// returns true.
	/// </summary>
	private bool IsReportingValues(ContentStreamParserBase parser) {
		return parser.GetListener() != null && parser.GetListener().ShouldStop();
	}
	/// <summary>
	/// Returns the listener's answer; false stops the caller from reporting any more values for
	/// this operator.
	/// </summary>
	private bool ReportValue(ContentStreamParserBase parser, string op, double value) {
		return parser.GetListener().OnValueAccepted(parser, op, value);
	}
	/// <summary>
	/// The second value is sent only if the first was accepted; chained calls therefore stop at the
	/// first refused value.
	/// </summary>
	private bool ReportValue(ContentStreamParserBase parser, string op, double first, double second) {
		return parser.GetListener().OnValueAccepted(parser, op, first) && parser.GetListener().OnValueAccepted(parser, op, second);
	}
	/// <summary>
	/// Does nothing when the message is null or there is no listener, so callers can pass a Handle
	/// result straight through.
	/// </summary>
	protected void RecordValue(ContentStreamParserBase parser, string op, string message) {
		if (message != null && parser.GetListener() != null) {
			parser.GetListener().OnNameSet(parser, op, message);
		}
	}
	/// <summary>
	/// Tells the listener through OnNameRemoved that the operands could not be read; without a
	/// listener this call does nothing.
	/// </summary>
	protected void RecordError(ContentStreamParserBase parser, string op) {
		if (parser.GetListener() != null) {
			parser.GetListener().OnNameRemoved(parser, op);
		}
	}
	/// <summary>
	/// Handles one operator. Most cases first check the token's flags to decide whether to read
	/// operands, then this instance's flags to decide whether to change state or call a Handle
	/// method. Any message left at the end also goes to AddWarning. The method returns false only
	/// for ContentOperator.Error, which ends the loop in ProcessOperators.
	/// </summary>
	protected virtual bool HandleOperator(ContentStreamParserBase parser, ref OperatorToken token) {
		string message = null;
		switch (token.Operator) {
		case ContentOperator.NotAnOperator:
			// A token with no text and a token with text that is not an operator get different
			// warnings; the text is formatted into the second one.
			if (token.OperatorText == null) {
				AddWarning(parser, ManifestStrings.ResolveString(-42208418));
			} else {
				AddFormattedWarning(parser, ManifestStrings.ResolveString(-42208351), token.OperatorText);
			}
			break;
		// When ProcessOperators drives the loop, End is checked in the loop condition and never
		// reaches this switch.
		case ContentOperator.End:
			message = ManifestStrings.ResolveString(-42208381);
			break;
		// Returning false stops ProcessOperators after the warning is added.
		case ContentOperator.Error:
			AddWarning(parser, ManifestStrings.ResolveString(-42208281), token.Operator, token.OperatorText);
			return false;
		case ContentOperator.Unknown:
			message = ManifestStrings.ResolveString(-42208306);
			break;
		// Save and restore are not gated by any flag, so the stack depth follows the stream in
		// every mode.
		case ContentOperator.SaveState:
			message = SaveGraphicsState(false, null);
			RecordValue(parser, token.OperatorText, message);
			break;
		case ContentOperator.RestoreState:
			message = RestoreGraphicsState();
			RecordValue(parser, token.OperatorText, message);
			break;
		case ContentOperator.Transform:
			if (token.HasFlags(RenderFlag.Graphics)) {
				if (!parser.ReadMatrix(scratchMatrix)) {
					RecordError(parser, token.OperatorText);
				} else {
					// Reported as three pairs: M11/M12, then M21/M22, then the offsets. The chain
					// stops at the first pair the listener refuses.
					if (IsReportingValues(parser) && ReportValue(parser, token.OperatorText, scratchMatrix.M11, scratchMatrix.M12) && ReportValue(parser, token.OperatorText, scratchMatrix.M21, scratchMatrix.M22)) {
						ReportValue(parser, token.OperatorText, scratchMatrix.OffsetX, scratchMatrix.OffsetY);
					}
					if ((renderFlags & RenderFlag.Graphics) != 0) {
						state.AppendRegion(scratchMatrix);
					}
				}
			}
			break;
		// ParseColorSpace still checks the name when graphics rendering is off; it just does not
		// store it.
		case ContentOperator.SetStrokeColorSpace:
			if (token.HasFlags(RenderFlag.Graphics)) {
				message = ParseColorSpace(parser, token.OperatorText, true);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		case ContentOperator.SetFillColorSpace:
			if (token.HasFlags(RenderFlag.Graphics)) {
				message = ParseColorSpace(parser, token.OperatorText, false);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		case ContentOperator.SetStrokeColor:
			if (token.HasFlags(RenderFlag.Graphics)) {
				ParseColor(parser, token.OperatorText, true);
			}
			break;
		case ContentOperator.SetStrokeColorName:
			if (token.HasFlags(RenderFlag.Graphics)) {
				message = ParsePatternColor(parser, token.OperatorText, true);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		case ContentOperator.SetFillColor:
			if (token.HasFlags(RenderFlag.Graphics)) {
				ParseColor(parser, token.OperatorText, false);
			}
			break;
		case ContentOperator.SetFillColorName:
			if (token.HasFlags(RenderFlag.Graphics)) {
				message = ParsePatternColor(parser, token.OperatorText, false);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		// The gray, RGB and CMYK operators set the color space and the values in one call, using
		// the NameAtom given in each case.
		case ContentOperator.SetStrokeGray:
			if (token.HasFlags(RenderFlag.Graphics)) {
				ParseDeviceColor(parser, token.OperatorText, ColorOptions.SRgbName, true);
			}
			break;
		case ContentOperator.SetFillGray:
			if (token.HasFlags(RenderFlag.Graphics)) {
				ParseDeviceColor(parser, token.OperatorText, ColorOptions.SRgbName, false);
			}
			break;
		case ContentOperator.SetStrokeRgb:
			if (token.HasFlags(RenderFlag.Graphics)) {
				ParseDeviceColor(parser, token.OperatorText, ColorOptions.GrayName, true);
			}
			break;
		case ContentOperator.SetFillRgb:
			if (token.HasFlags(RenderFlag.Graphics)) {
				ParseDeviceColor(parser, token.OperatorText, ColorOptions.GrayName, false);
			}
			break;
		case ContentOperator.SetStrokeCmyk:
			if (token.HasFlags(RenderFlag.Graphics)) {
				ParseDeviceColor(parser, token.OperatorText, ColorOptions.CmykName, true);
			}
			break;
		case ContentOperator.SetFillCmyk:
			if (token.HasFlags(RenderFlag.Graphics)) {
				ParseDeviceColor(parser, token.OperatorText, ColorOptions.CmykName, false);
			}
			break;
		case ContentOperator.SetFont:
			if (token.HasFlags(RenderFlag.Font)) {
				message = ParseFont(parser, token.OperatorText);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		// Only an integral mode changes the state; SetTextRenderMode ignores any other value.
		case ContentOperator.SetTextRender:
			if (token.HasFlags(RenderFlag.Font)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else if ((renderFlags & RenderFlag.Font) != 0) {
					SetTextRenderMode(value);
				}
			}
			break;
		// All the text-state numbers follow one shape: read, report if reporting, then store when
		// text rendering is on. A read failure records an error and stores nothing.
		case ContentOperator.SetCharSpacing:
			if (token.HasFlags(RenderFlag.Text)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, value);
					}
					if ((renderFlags & RenderFlag.Text) != 0) {
						// Character spacing is stored through SetSaturation;
						// ParseShowTextWithSpacing writes the same slot.
						state.SetSaturation(value);
					}
				}
			}
			break;
		case ContentOperator.SetWordSpacing:
			if (token.HasFlags(RenderFlag.Text)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, value);
					}
					if ((renderFlags & RenderFlag.Text) != 0) {
						// Word spacing is stored through SetHue, which ParseShowTextWithSpacing
						// also sets.
						state.SetHue(value);
					}
				}
			}
			break;
		case ContentOperator.SetHorzTextScale:
			if (token.HasFlags(RenderFlag.Text)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, value);
					}
					if ((renderFlags & RenderFlag.Text) != 0) {
						// The horizontal scale is a percentage stored through SetMaxValue.
						// ComputeTextRenderMatrix, GetTextOrigin and AdvanceTextCursor all scale
						// by it over 100.
						state.SetMaxValue(value);
					}
				}
			}
			break;
		case ContentOperator.SetTextLeading:
			if (token.HasFlags(RenderFlag.Text)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, value);
					}
					if ((renderFlags & RenderFlag.Text) != 0) {
						// Leading is stored through SetMinValue, and each next-line operator
						// subtracts it from lineOffset.Y.
						state.SetMinValue(value);
					}
				}
			}
			break;
		case ContentOperator.SetTextRise:
			if (token.HasFlags(RenderFlag.Text)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, value);
					}
					if ((renderFlags & RenderFlag.Text) != 0) {
						// Rise is stored through SetThreshold, and GetTextOrigin adds it to y.
						state.SetThreshold(value);
					}
				}
			}
			break;
		case ContentOperator.SetLineWidth:
			if (token.HasFlags(RenderFlag.Line)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, value);
					}
					if ((renderFlags & RenderFlag.Line) != 0) {
						// Line width is stored through SetTolerance, the same slot ParseExtGState
						// fills.
						state.SetTolerance(value);
					}
				}
			}
			break;
		// Only the values 0, 1 and 2 change the cap style.
		case ContentOperator.SetLineCap:
			if (token.HasFlags(RenderFlag.Line)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else if ((renderFlags & RenderFlag.Line) != 0) {
					SetLineCapStyle(value);
				}
			}
			break;
		case ContentOperator.SetLineJoin:
			if (token.HasFlags(RenderFlag.Line)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else if ((renderFlags & RenderFlag.Line) != 0) {
					SetLineJoinStyle(value);
				}
			}
			break;
		case ContentOperator.SetMiterLimit:
			if (token.HasFlags(RenderFlag.Line)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, value);
					}
					if ((renderFlags & RenderFlag.Line) != 0) {
						// Miter limit is stored through SetScale.
						state.SetScale(value);
					}
				}
			}
			break;
		case ContentOperator.SetDash:
			if (token.HasFlags(RenderFlag.Dash)) {
				ParseDash(parser, token.OperatorText);
			}
			break;
		case ContentOperator.SetRenderingIntent:
			if (token.HasFlags(RenderFlag.Intent)) {
				message = ParseRenderingIntent(parser, token.OperatorText);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		case ContentOperator.SetFlatness:
			if (token.HasFlags(RenderFlag.Device)) {
				if (!parser.TryReadNumber(out double value)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, value);
					}
					if ((renderFlags & RenderFlag.Device) != 0) {
						// Flatness is stored through SetGain, which ParseExtGState can also set.
						state.SetGain(value);
					}
				}
			}
			break;
		case ContentOperator.SetGState:
			// The operand is read when the token has any of the categories an ExtGState can touch;
			// ParseExtGState then applies each category only if this instance renders it.
			if (token.HasFlags(RenderFlag.Line | RenderFlag.Dash | RenderFlag.Intent | RenderFlag.Font | RenderFlag.StrokeAdjust | RenderFlag.Blend | RenderFlag.SoftMask | RenderFlag.Overprint | RenderFlag.Device)) {
				message = ParseExtGState(parser, token.OperatorText);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		case ContentOperator.MoveTo:
			if (token.HasFlags(ProcessFlag.Path)) {
				if (!parser.TryReadNumber(out double x, out double y)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, x, y);
					}
					if ((processFlags & ProcessFlag.Path) != 0) {
						pathBuilder.MoveTo(x, y);
					}
				}
			}
			break;
		case ContentOperator.AddLine:
			// Line and curve segments need a current point. When this instance builds paths, is
			// not reporting values, and the path has no segments yet, the operands are not read
			// and the segment is dropped.
			if (token.HasFlags(ProcessFlag.Path) && ((processFlags & ProcessFlag.Path) == 0 || IsReportingValues(parser) || pathBuilder.SegmentCount() > 0)) {
				if (!parser.TryReadNumber(out double x, out double y)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, x, y);
					}
					if ((processFlags & ProcessFlag.Path) != 0) {
						pathBuilder.LineTo(x, y);
					}
				}
			}
			break;
		case ContentOperator.AddCurve:
			if (token.HasFlags(ProcessFlag.Path) && ((processFlags & ProcessFlag.Path) == 0 || IsReportingValues(parser) || pathBuilder.SegmentCount() > 0)) {
				if (!parser.TryReadNumber(out double x1, out double y1, out double x2, out double y2, out double x3, out double y3)) {
					RecordError(parser, token.OperatorText);
				} else {
					// Control points are reported in three pairs, stopping at the first pair the
					// listener refuses.
					if (IsReportingValues(parser) && ReportValue(parser, token.OperatorText, x1, y1) && ReportValue(parser, token.OperatorText, x2, y2)) {
						ReportValue(parser, token.OperatorText, x3, y3);
					}
					if ((processFlags & ProcessFlag.Path) != 0) {
						pathBuilder.CurveTo(x1, y1, x2, y2, x3, y3);
					}
				}
			}
			break;
		case ContentOperator.AddCurveEndControl:
			if (token.HasFlags(ProcessFlag.Path) && ((processFlags & ProcessFlag.Path) == 0 || IsReportingValues(parser) || pathBuilder.SegmentCount() > 0)) {
				if (!parser.TryReadNumber(out double x1, out double y1, out double x2, out double y2)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser) && ReportValue(parser, token.OperatorText, x1, y1)) {
						ReportValue(parser, token.OperatorText, x2, y2);
					}
					if ((processFlags & ProcessFlag.Path) != 0) {
						// The two four-number curve operators differ only in the ControlMode they
						// pass to SmoothCurveTo.
						pathBuilder.SmoothCurveTo(VectorPath.ControlMode.SecondAtEnd, x1, y1, x2, y2);
					}
				}
			}
			break;
		case ContentOperator.AddCurveStartControl:
			if (token.HasFlags(ProcessFlag.Path) && ((processFlags & ProcessFlag.Path) == 0 || IsReportingValues(parser) || pathBuilder.SegmentCount() > 0)) {
				if (!parser.TryReadNumber(out double x1, out double y1, out double x2, out double y2)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser) && ReportValue(parser, token.OperatorText, x1, y1)) {
						ReportValue(parser, token.OperatorText, x2, y2);
					}
					if ((processFlags & ProcessFlag.Path) != 0) {
						pathBuilder.SmoothCurveTo(VectorPath.ControlMode.FirstFromCurrent, x1, y1, x2, y2);
					}
				}
			}
			break;
		case ContentOperator.ClosePath:
			// Close takes no operands, so only this instance's path flag matters here.
			if ((processFlags & ProcessFlag.Path) != 0) {
				pathBuilder.CloseFigure();
			}
			break;
		case ContentOperator.AddRectangle:
			if (token.HasFlags(ProcessFlag.Path)) {
				if (!parser.TryReadNumber(out double x, out double y, out double width, out double height)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser) && ReportValue(parser, token.OperatorText, x, y)) {
						ReportValue(parser, token.OperatorText, width, height);
					}
					if ((processFlags & ProcessFlag.Path) != 0) {
						pathBuilder.AddRectangle(x, y, width, height);
					}
				}
			}
			break;
		case ContentOperator.Stroke:
		case ContentOperator.StrokeClosed:
		case ContentOperator.FillNonZero:
		case ContentOperator.FillOdd:
		case ContentOperator.FillNonZeroStroke:
		case ContentOperator.FillOddStroke:
		case ContentOperator.FillNonZeroStrokeClosed:
		case ContentOperator.FillOddStrokeClosed:
		case ContentOperator.EndPath:
			// Every painting operator and end-path have the same effect in this class: the built
			// path is cleared, so the next path starts empty.
			if ((processFlags & ProcessFlag.Path) != 0) {
				pathBuilder.Reset();
			}
			break;
		case ContentOperator.DoXObject:
			// Read when the token has forms or images; ParseXObject then checks this instance's
			// flag for the kind it finds.
			if (token.HasFlags(ProcessFlag.Form | ProcessFlag.Image)) {
				message = ParseXObject(parser, token.OperatorText);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		case ContentOperator.BeginImage:
			// Inline images are parsed with no flag check, so ParseInlineImage reads them in every
			// mode.
			message = ParseInlineImage(parser, token.OperatorText);
			RecordValue(parser, token.OperatorText, message);
			break;
		case ContentOperator.BeginImageData:
			// When image data or end-image appear as operators of their own, each gets a fixed
			// message if the token has an inline-image flag.
			if (token.HasFlags(ProcessFlag.InlineImage | ProcessFlag.InlineImageDict)) {
				RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42208298));
			}
			break;
		case ContentOperator.EndImage:
			if (token.HasFlags(ProcessFlag.InlineImage | ProcessFlag.InlineImageDict)) {
				RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209272));
			}
			break;
		case ContentOperator.BeginText:
			if (token.HasFlags(ProcessFlag.Text, RenderFlag.Text)) {
				// A nested begin-text draws a message but is still counted, so each begin needs
				// its own end.
				if (textDepth > 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209182));
				}
				textDepth++;
				// Each text object starts with zero cursor, zero line offset and an identity text
				// matrix.
				if ((renderFlags & RenderFlag.Text) != 0) {
					textCursor.X = 0d;
					textCursor.Y = 0d;
					lineOffset.X = 0d;
					lineOffset.Y = 0d;
					textMatrix.SetIdentity();
				}
			}
			break;
		case ContentOperator.EndText:
			if (token.HasFlags(ProcessFlag.Text, RenderFlag.Text)) {
				// An end-text with no open text object draws a message, and the depth stays at
				// zero.
				if (textDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209201));
				} else {
					textDepth--;
				}
			}
			break;
		case ContentOperator.MoveText:
			if (token.HasFlags(RenderFlag.Text)) {
				// Text moves outside a text object draw a message and leave the operands unread.
				if (textDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209119));
				} else if (!parser.TryReadNumber(out double x, out double y)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, x, y);
					}
					// The line offset accumulates the operands and the cursor restarts at zero. An
					// offset of (10, 700) with operands 0, -14 becomes (10, 686).
					if ((renderFlags & RenderFlag.Text) != 0) {
						textCursor.X = 0d;
						textCursor.Y = 0d;
						lineOffset.X += x;
						lineOffset.Y += y;
					}
				}
			}
			break;
		case ContentOperator.MoveTextLeading:
			if (token.HasFlags(RenderFlag.Text)) {
				if (textDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209119));
				} else if (!parser.TryReadNumber(out double x, out double y)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, x, y);
					}
					// Also sets the leading to -y: operands 0, -14 give a leading of 14, which
					// later next-line operators subtract.
					if ((renderFlags & RenderFlag.Text) != 0) {
						state.SetMinValue(-y);
						textCursor.X = 0d;
						textCursor.Y = 0d;
						lineOffset.X += x;
						lineOffset.Y += y;
					}
				}
			}
			break;
		case ContentOperator.SetTextTransform:
			if (token.HasFlags(RenderFlag.Text)) {
				if (textDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209119));
				} else if (!parser.ReadMatrix(scratchMatrix)) {
					RecordError(parser, token.OperatorText);
				} else {
					if (IsReportingValues(parser) && ReportValue(parser, token.OperatorText, scratchMatrix.M11, scratchMatrix.M12) && ReportValue(parser, token.OperatorText, scratchMatrix.M21, scratchMatrix.M22)) {
						ReportValue(parser, token.OperatorText, scratchMatrix.OffsetX, scratchMatrix.OffsetY);
					}
					// Replaces the text matrix rather than combining with it, and restarts both
					// the line offset and the cursor at zero.
					if ((renderFlags & RenderFlag.Text) != 0) {
						textCursor.X = 0d;
						textCursor.Y = 0d;
						lineOffset.X = 0d;
						lineOffset.Y = 0d;
						// SetIdentity followed by Append leaves a copy of the operands in
						// textMatrix, so scratchMatrix is free to be reused.
						textMatrix.SetIdentity(); textMatrix.Append(scratchMatrix);
					}
				}
			}
			break;
		case ContentOperator.MoveTextLeft:
			if (token.HasFlags(RenderFlag.Text)) {
				if (textDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209119));
				} else if ((renderFlags & RenderFlag.Text) != 0) {
					textCursor.X = 0d;
					textCursor.Y = 0d;
					lineOffset.Y -= state.GetMinValue();
				}
			}
			break;
		case ContentOperator.ShowText:
			// Show-text needs only the text process flag because it does not change lines; the
			// next-line show operators also accept the text render flag.
			if (token.HasFlags(ProcessFlag.Text)) {
				if (textDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209119));
				} else {
					message = ParseShowText(parser, token.OperatorText);
					RecordValue(parser, token.OperatorText, message);
				}
			}
			break;
		case ContentOperator.ShowTextLeft:
			if (token.HasFlags(ProcessFlag.Text, RenderFlag.Text)) {
				if (textDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209119));
				} else {
					message = ParseShowTextNextLine(parser, token.OperatorText);
					RecordValue(parser, token.OperatorText, message);
				}
			}
			break;
		case ContentOperator.ShowTextLeftSpacing:
			if (token.HasFlags(ProcessFlag.Text, RenderFlag.Text)) {
				if (textDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209119));
				} else {
					message = ParseShowTextWithSpacing(parser, token.OperatorText);
					RecordValue(parser, token.OperatorText, message);
				}
			}
			break;
		case ContentOperator.ShowTextPositioned:
			if (token.HasFlags(ProcessFlag.Text)) {
				if (textDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209119));
				} else {
					message = ParseShowTextArray(parser, token.OperatorText);
					RecordValue(parser, token.OperatorText, message);
				}
			}
			break;
		case ContentOperator.SetGlyphWidth:
			if (token.HasFlags(RenderFlag.Glyph)) {
				if (!inType3Glyph) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209123));
				}
				// A read failure still calls HandleGlyphMetrics, with ContentOperator.Error and
				// zeros, so overrides learn that the operator was met.
				if (!parser.TryReadNumber(out double wx, out double wy)) {
					RecordError(parser, token.OperatorText);
					HandleGlyphMetrics(ContentOperator.Error, 0d, 0d, 0d, 0d, 0d, 0d);
				} else {
					// A nonzero vertical width draws a message, but the values are still passed
					// on.
					if (wy != 0d) {
						RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209069));
					}
					if (IsReportingValues(parser)) {
						ReportValue(parser, token.OperatorText, wx, wy);
					}
					message = HandleGlyphMetrics(token.Operator, wx, wy, 0d, 0d, 0d, 0d);
					RecordValue(parser, token.OperatorText, message);
				}
			}
			break;
		case ContentOperator.SetGlyphWidthBounds:
			if (token.HasFlags(RenderFlag.Glyph)) {
				if (!inType3Glyph) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209123));
				}
				if (!parser.TryReadNumber(out double wx, out double wy, out double llx, out double lly, out double urx, out double ury)) {
					RecordError(parser, token.OperatorText);
					HandleGlyphMetrics(ContentOperator.Error, 0d, 0d, 0d, 0d, 0d, 0d);
				} else {
					if (wy != 0d) {
						RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209069));
					}
					// The negated tests also catch NaN, because every comparison with NaN is
					// false. An inverted or NaN box draws a message and is still passed on.
					if (!(llx <= urx)) {
						RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42208987));
					}
					if (!(lly <= ury)) {
						RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42209017));
					}
					if (IsReportingValues(parser) && ReportValue(parser, token.OperatorText, wx, wy) && ReportValue(parser, token.OperatorText, llx, lly)) {
						ReportValue(parser, token.OperatorText, urx, ury);
					}
					message = HandleGlyphMetrics(token.Operator, wx, wy, llx, lly, urx, ury);
					RecordValue(parser, token.OperatorText, message);
				}
			}
			break;
		case ContentOperator.BeginCompatibility:
			// Compatibility sections are only counted; no operator inside them is skipped.
			if (token.HasFlags(ProcessFlag.Compatibility)) {
				compatibilityDepth++;
			}
			break;
		case ContentOperator.EndCompatibility:
			if (token.HasFlags(ProcessFlag.Compatibility)) {
				if (compatibilityDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42208927));
				} else {
					compatibilityDepth--;
				}
			}
			break;
		case ContentOperator.DefineMark:
			if (token.HasFlags(ProcessFlag.MarkedContent)) {
				message = ParseDefineMark(parser, token.OperatorText);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		case ContentOperator.DefineMarkWithProperties:
			if (token.HasFlags(ProcessFlag.MarkedContent)) {
				message = ParseDefineMarkWithProperties(parser, token.OperatorText);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		case ContentOperator.BeginMark:
			if (token.HasFlags(ProcessFlag.MarkedContent)) {
				// The depth rises before the operands are parsed, so a begin whose operands fail
				// to read still needs a matching end.
				markDepth++;
				message = ParseBeginMark(parser, token.OperatorText);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		case ContentOperator.BeginMarkWithProperties:
			if (token.HasFlags(ProcessFlag.MarkedContent)) {
				markDepth++;
				message = ParseBeginMarkWithProperties(parser, token.OperatorText);
				RecordValue(parser, token.OperatorText, message);
			}
			break;
		case ContentOperator.EndMark:
			if (token.HasFlags(ProcessFlag.MarkedContent)) {
				// HandleEndMark runs only for a matched end, and only when this instance processes
				// marked content.
				if (markDepth <= 0) {
					RecordValue(parser, token.OperatorText, ManifestStrings.ResolveString(-42208933));
				} else {
					markDepth--;
					if ((processFlags & ProcessFlag.MarkedContent) != 0) {
						message = HandleEndMark();
						RecordValue(parser, token.OperatorText, message);
					}
				}
			}
			break;
		}
		// Messages from any case also go to AddWarning, together with the operator and its text.
		if (message != null) {
			AddWarning(parser, message, token.Operator, token.OperatorText);
		}

		return true;
	}
	/// <summary>
	/// Applies the name and never reports a problem, even when ApplyRenderingIntent does not
	/// recognize it.
	/// </summary>
	protected virtual string HandleRenderingIntent(string intent) {
		ApplyRenderingIntent(intent);
		return null;
	}
	/// <summary>
	/// The hooks below return null by default. An override returns a message to have it passed to
	/// the listener and to AddWarning.
	/// </summary>
	protected virtual string HandleInlineImageDictionary(DictAtom dict) {
		return null;
	}
	protected virtual string HandleImageXObject(PixMap image, bool isInline) {
		return null;
	}
	/// <summary>
	/// Runs a form stream. It needs the stream's data, a dictionary content and a bounding
	/// rectangle with positive width and height; without any of these it returns null and runs
	/// nothing. The form's matrix is combined with the state's region and handed to RunFormContent,
	/// and the data buffer is disposed in every case.
	/// </summary>
	protected virtual string HandleFormXObject(StreamObject form, ColorOptions formState, FormContext context) {
		NativeBuffer data = form.GetData(false);
		try {
			if (data == null) {
				return null;
			}
			DictAtom dict = form.Content as DictAtom;
			if (dict == null) {
				return null;
			}
			Rectangle2 bounds = ReadRectangle(dict[ManifestStrings.ResolveString(-42045524)]);
			if (bounds == null || bounds.Width <= 0d || bounds.Height <= 0d) {
				return null;
			}
			AffineMatrix3 matrix = ReadMatrix(dict[ManifestStrings.ResolveString(-42045357)]);
			// The form's own matrix goes back to the caller through context only when it exists
			// and is not clipped.
			if (matrix != null && !matrix.IsClipped()) {
				context.FormMatrix = matrix;
			}
			// With no form matrix, the state's region object itself is used as the matrix.
			matrix = matrix == null ? state.GetRegion() : new AffineMatrix3(state.GetRegion(), matrix);
			if (matrix.IsClipped()) {
				matrix = null;
			} else if (ReferenceEquals(matrix, state.GetRegion())) {
				// Cloned so that formMatrix does not share an object with the live state's region,
				// which transform operators inside the form change.
				matrix = matrix.Clone();
			}
			return RunFormContent(form, formState, context, bounds, matrix, data);
		} finally {
			if (data != null) {
                data.Dispose();
			}
		}
	}
	/// <summary>
	/// Sets up and tears down one form level around RunContentOperators. With a formState, the
	/// caller's state is pushed and formState becomes live; the base index is then set to the stack
	/// size, so restores inside the form cannot pop outside it. Afterwards the base is lowered by
	/// one, so PopToBaseState also pops the entry pushed here and the caller's state comes back.
	/// Example: a stack of 2 becomes 3, the base is 3, and the form saves twice to reach 5; the
	/// base then becomes 2 and three pops return the stack to 2.
	/// </summary>
	private protected virtual string RunFormContent(StreamObject form, ColorOptions formState, FormContext context, Rectangle2 bounds, AffineMatrix3 matrix, NativeBuffer data) {
		DictAtom group;
		NameAtom subtype;
		ContentStreamParserBase parser = new PdfContentParser(form, data.Address, data.Length);
		int savedBaseIndex = baseStateIndex;
		if (formState != null) {
			SaveGraphicsState(true, formState);
			// The group lookup happens only when the state's ScaleY is below 1; ParseExtGState
			// clamps that value into [0, 1].
			group = !(state.GetScaleY() < 1d) ? null : form.Content as DictAtom;
			group = group == null ? null : resources.GetResource(group[ManifestStrings.ResolveString(-42045574)]) as DictAtom;
			subtype = group == null ? null : resources.GetResource(group[ManifestStrings.ResolveString(-42045496)]) as NameAtom;
			// For a matching group subtype, magnification takes GetEffectiveScaleY and both scales
			// go back to 1.
			if (subtype != null && subtype.Text == ManifestStrings.ResolveString(-42021087)) {
				state.SetScaleX(1d);
				state.SetMagnification(state.GetEffectiveScaleY());
				state.SetScaleY(1d);
			}
		}
		// Set after the optional push, so the state pushed on entry sits below the base and
		// restores inside the form cannot reach it.
		baseStateIndex = savedStates.Count;
		AffineMatrix3 savedFormMatrix = formMatrix;
		// ResolveParent returns the form's resolver, plus a record used to restore the caller's
		// resolver afterwards.
		resources = resources.ResolveParent(form, out ResourceResolver.SavedResolverState savedResolver);
		formMatrix = matrix;
		// Called after the form matrix and resources are in place and before any of the form's
		// operators run.
		state.CommitRegion();
		string result = RunContentOperators(form, context, bounds, matrix, parser);
		if (formState != null) {
			baseStateIndex--;
		}
		// The stack is unwound before formMatrix and resources are restored, so PopGraphicsState
		// overrides still see the form's values.
		PopToBaseState();
		formMatrix = savedFormMatrix;
		resources = savedResolver.Restore();
		baseStateIndex = savedBaseIndex;
		return result;
	}
	/// <summary>
	/// The default runs the form's operators and returns no message; overrides receive the bounds,
	/// matrix and context as well.
	/// </summary>
	protected virtual string RunContentOperators(StreamObject form, FormContext context, Rectangle2 bounds, AffineMatrix3 matrix, ContentStreamParserBase parser) {
		ProcessOperators(parser);
		return null;
	}
	/// <summary>
	/// Pops until the stack is back at baseStateIndex; isLast is true only for the final pop.
	/// </summary>
	protected void PopToBaseState() {
		while (savedStates.Count > baseStateIndex) {
			PopGraphicsState(savedStates.Count == baseStateIndex + 1);
		}
	}

	protected virtual string HandleShowText(string text) {
		return null;
	}
	protected virtual string HandleGlyphMetrics(ContentOperator op, double widthX, double widthY, double lowerLeftX, double lowerLeftY, double upperRightX, double upperRightY) {
		return null;
	}
	protected virtual string HandleDefineMark(string tag, DictAtom properties) {
		return null;
	}
	protected virtual string HandleBeginMark(string tag, DictAtom properties) {
		return null;
	}
	protected virtual string HandleEndMark() {
		return null;
	}
	/// <summary>
	/// Stores the mask and its matrix through SetTag. ParseExtGState passes null for both when the
	/// entry is the mask-off name.
	/// </summary>
	protected virtual string HandleSoftMask(object mask, AffineMatrix3 matrix) {
		state.SetTag(mask, matrix);
		return null;
	}

	/// <summary>
	/// Reads four numbers. Each element is resolved through the resolver, so indirect entries also
	/// work. Any non-number gives null, and elements after the fourth are ignored.
	/// </summary>
	protected Rectangle2 ReadRectangle(Atom atom) {
		ArrayAtom array = resources.GetResource(atom) as ArrayAtom;
		if (array == null || array.Count < 4) {
			return null;
		}
		NumberAtom number = resources.GetResource(array[0]) as NumberAtom;
		if (number == null) {
			return null;
		}
		double x1 = number.RealValue;
		number = resources.GetResource(array[1]) as NumberAtom;
		if (number == null) {
			return null;
		}
		double y1 = number.RealValue;
		number = resources.GetResource(array[2]) as NumberAtom;
		if (number == null) {
			return null;
		}
		double x2 = number.RealValue;
		number = resources.GetResource(array[3]) as NumberAtom;
		if (number == null) {
			return null;
		}
		double y2 = number.RealValue;
		return Rectangle2.FromPoints(x1, y1, x2, y2);
	}
	/// <summary>
	/// Reads six numbers in the order M11, M12, M21, M22, OffsetX, OffsetY. Fewer than six
	/// elements, or any non-number, gives null.
	/// </summary>
	protected AffineMatrix3 ReadMatrix(Atom atom) {
		ArrayAtom array = resources.GetResource(atom) as ArrayAtom;
		if (array == null || array.Count < 6) {
			return null;
		}
		AffineMatrix3 matrix = new AffineMatrix3();
		NumberAtom number = resources.GetResource(array[0]) as NumberAtom;
		if (number == null) {
			return null;
		}
		matrix.M11 = number.RealValue;
		number = resources.GetResource(array[1]) as NumberAtom;
		if (number == null) {
			return null;
		}
		matrix.M12 = number.RealValue;
		number = resources.GetResource(array[2]) as NumberAtom;
		if (number == null) {
			return null;
		}
		matrix.M21 = number.RealValue;
		number = resources.GetResource(array[3]) as NumberAtom;
		if (number == null) {
			return null;
		}
		matrix.M22 = number.RealValue;
		number = resources.GetResource(array[4]) as NumberAtom;
		if (number == null) {
			return null;
		}
		matrix.OffsetX = number.RealValue;
		number = resources.GetResource(array[5]) as NumberAtom;
		if (number == null) {
			return null;
		}
		matrix.OffsetY = number.RealValue;
		return matrix;
	}
	/// <summary>
	/// Unlike the two readers above, non-number elements do not fail the read; they stay 0 in the
	/// result, so [1 /x 3] gives {1, 0, 3}.
	/// </summary>
	protected double[] ReadNumberArray(Atom atom) {
		ArrayAtom array = resources.GetResource(atom) as ArrayAtom;
		if (array == null) {
			return null;
		}
		double[] values = new double[array.Count];
		for (int index = 0; index < values.Length; index++) {
			NumberAtom number = resources.GetResource(array[index]) as NumberAtom;
			if (number != null) {
				values[index] = number.RealValue;
			}
		}
		return values;
	}

	/// <summary>
	/// Warnings after the fifth are dropped without notice; each stored warning is formatted with
	/// parser.GetLength().
	/// </summary>
	protected void AddFormattedWarning(ContentStreamParserBase parser, string format, string argument) {
		if (warnings.Count >= 5) {
			return;
		}
		warnings.Add(string.Format(ManifestStrings.ResolveString(-42208886), parser.GetLength(), string.Format(format, argument)));
	}
	protected void AddWarning(ContentStreamParserBase parser, string text) {
		if (warnings.Count >= 5) {
			return;
		}
		warnings.Add(string.Format(ManifestStrings.ResolveString(-42208886), parser.GetLength(), text));
	}
	/// <summary>
	/// Pushes the live state and continues on newState, or on a clone when none is given, so later
	/// changes go to a different object from the one saved.
	/// </summary>
	protected virtual string SaveGraphicsState(bool isForm, ColorOptions newState) {
		savedStates.Add(state);
		state = newState ?? state.Clone();
		return null;
	}
	/// <summary>
	/// Returns one message when the stack is empty and another when only states below this
	/// content's base remain; in both cases nothing is popped.
	/// </summary>
	protected virtual string RestoreGraphicsState() {
		if (savedStates.Count <= 0) {
			return ManifestStrings.ResolveString(-42208814);
		}
		if (savedStates.Count <= baseStateIndex) {
			return ManifestStrings.ResolveString(-42207681);
		}
		PopGraphicsState(false);
		return null;
	}
	/// <summary>
	/// Overridable so subclasses can react to each pop; every caller checks first that the stack is
	/// not empty.
	/// </summary>
	protected virtual void PopGraphicsState(bool isLast) {
		state = savedStates[savedStates.Count - 1];
		savedStates.RemoveAt(savedStates.Count - 1);
	}

	/// <summary>
	/// Bit 4 adds Clip. The low two bits, after adding 1, give fill and stroke: 0 gives fill, 1
	/// stroke, 2 both and 3 neither, and 4 to 7 give the same plus Clip. Non-integral values are
	/// ignored, and 8 behaves like 0 because only those bits are read.
	/// </summary>
	protected void SetTextRenderMode(double value) {
		int mode = (int)value;
		if (mode != value) {
			return;
		}
		ColorAlgorithm algorithm = (mode & 4) == 0 ? ColorAlgorithm.None : ColorAlgorithm.Clip;
		mode = (mode + 1) & 3;
		if ((mode & 1) != 0) {
			algorithm |= ColorAlgorithm.Fill;
		}
		if ((mode & 2) != 0) {
			algorithm |= ColorAlgorithm.Stroke;
		}
		state.SetAlgorithm(algorithm);
	}
	/// <summary>
	/// Only 0, 1 and 2 change the state; any other value keeps the current style.
	/// </summary>
	protected void SetLineCapStyle(double value) {
		if (value == 0d) {
			state.SetEngine(AlignmentKind.Flat);
		} else if (value == 1d) {
			state.SetEngine(AlignmentKind.Round);
		} else if (value == 2d) {
			state.SetEngine(AlignmentKind.Square);
		}
	}
	/// <summary>
	/// Only 0, 1 and 2 change the state; any other value keeps the current join.
	/// </summary>
	protected void SetLineJoinStyle(double value) {
		if (value == 0d) {
			state.SetFlags(BlendMode.Miter);
		} else if (value == 1d) {
			state.SetFlags(BlendMode.Round);
		} else if (value == 2d) {
			state.SetFlags(BlendMode.Bevel);
		}
	}
	/// <summary>
	/// Compares against four names in turn. An unmatched name leaves the intent unchanged and
	/// returns false.
	/// </summary>
	protected bool ApplyRenderingIntent(string intent) {
		if (intent == ManifestStrings.ResolveString(-42023614)) {
			state.SetRenderingIntent(RenderingIntent2.RelativeColorimetric);
			return true;
		} else if (intent == ManifestStrings.ResolveString(-42023577)) {
			state.SetRenderingIntent(RenderingIntent2.AbsoluteColorimetric);
			return true;
		} else if (intent == ManifestStrings.ResolveString(-42045992)) {
			state.SetRenderingIntent(RenderingIntent2.Saturation);
			return true;
		} else if (intent == ManifestStrings.ResolveString(-42023511)) {
			state.SetRenderingIntent(RenderingIntent2.Perceptual);
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// Branches on length and first character, so at most one full string comparison runs.
	/// Returning true tells ParseExtGState to stop at the first recognized name in an array.
	/// </summary>
	protected bool ApplyBlendMode(string name) {
		if (name != null) {
			switch (name.Length) {
			case 6:
				switch (name[0]) {
				case 'D':
					if (name == ManifestStrings.ResolveString(-42046143)) {
						state.SetFilter(BlendMode3.Darken);
						return true;
					}
					break;
				case 'N':
					if (name == ManifestStrings.ResolveString(-42046178)) {
						state.SetFilter(BlendMode3.Normal);
						return true;
					}
					break;
				case 'S':
					if (name == ManifestStrings.ResolveString(-42046086)) {
						state.SetFilter(BlendMode3.Screen);
						return true;
					}
					break;
				}
				break;
			case 7:
				switch (name[0]) {
				case 'L':
					if (name == ManifestStrings.ResolveString(-42046126)) {
						state.SetFilter(BlendMode3.Lighten);
						return true;
					}
					break;
				case 'O':
					if (name == ManifestStrings.ResolveString(-42046089)) {
						state.SetFilter(BlendMode3.Overlay);
						return true;
					}
					break;
				}
				break;
			case 10:
				switch (name[0]) {
				case 'C':
					if (name == ManifestStrings.ResolveString(-42046036)) {
						state.SetFilter(BlendMode3.ColorDodge);
						return true;
					}
					break;
				case 'D':
					if (name == ManifestStrings.ResolveString(-42045971)) {
						state.SetFilter(BlendMode3.Difference);
						return true;
					}
					break;
				case 'L':
					if (name == ManifestStrings.ResolveString(-42045509)) {
						state.SetFilter(BlendMode3.Luminosity);
						return true;
					}
					break;
				case 'S':
					if (name == ManifestStrings.ResolveString(-42045992)) {
						state.SetFilter(BlendMode3.Saturation);
						return true;
					}
					break;
				}
				break;
			case 9:
				switch (name[0]) {
				case 'C':
					if (name == ManifestStrings.ResolveString(-42046019)) {
						state.SetFilter(BlendMode3.ColorBurn);
						return true;
					}
					break;
				case 'E':
					if (name == ManifestStrings.ResolveString(-42045966)) {
						state.SetFilter(BlendMode3.Exclusion);
						return true;
					}
					break;
				case 'H':
					if (name == ManifestStrings.ResolveString(-42046067)) {
						state.SetFilter(BlendMode3.HardLight);
						return true;
					}
					break;
				case 'S':
					if (name == ManifestStrings.ResolveString(-42046051)) {
						state.SetFilter(BlendMode3.SoftLight);
						return true;
					}
					break;
				}
				break;
			case 8:
				if (name == ManifestStrings.ResolveString(-42046101)) {
					state.SetFilter(BlendMode3.Multiply);
					return true;
				}
				break;
			case 3:
				if (name == ManifestStrings.ResolveString(-42046014)) {
					state.SetFilter(BlendMode3.Hue);
					return true;
				}
				break;
			case 5:
				if (name == ManifestStrings.ResolveString(-42048983)) {
					state.SetFilter(BlendMode3.Color);
					return true;
				}
				break;
			}
		}

		return false;
	}

	/// <summary>
	/// With graphics rendering off, it only checks that a name outside the four built-in ones
	/// exists in the color-space resources. With it on, the built-in names become name atoms (the
	/// first one uses ColorOptions.AlternateName) and other names resolve through resources; stroke
	/// sets the source profile and fill sets the destination profile.
	/// </summary>
	private string ParseColorSpace(ContentStreamParserBase parser, string op, bool stroke) {
		if (!parser.TryReadName(out string name)) {
			RecordError(parser, op);
			return null;
		}
		if ((renderFlags & RenderFlag.Graphics) == 0) {
			if (!(name == ManifestStrings.ResolveString(-42067327) || name == ManifestStrings.ResolveString(-42045617) || name == ManifestStrings.ResolveString(-42065539) || name == ManifestStrings.ResolveString(-42067375)) && PdfLexerBase.IsNullOrReferenceAtom(resources.GetResource(PdfResourceKind.ColorSpace, name))) {
				return ManifestStrings.ResolveString(-42252512);
			}
			return null;
		}

		Atom space;
		if (name == ManifestStrings.ResolveString(-42067327)) {
			space = ColorOptions.AlternateName;
		} else if (name == ManifestStrings.ResolveString(-42045617)) {
			space = new NameAtom(ManifestStrings.ResolveString(-42045617));
		} else if (name == ManifestStrings.ResolveString(-42065539)) {
			space = new NameAtom(ManifestStrings.ResolveString(-42065539));
		} else if (name == ManifestStrings.ResolveString(-42067375)) {
			space = new NameAtom(ManifestStrings.ResolveString(-42067375));
		} else {
			space = resources.GetResource(PdfResourceKind.ColorSpace, name);
			// A null result, or one that is still a reference atom, returns a message and leaves
			// the state alone.
			if (PdfLexerBase.IsNullOrReferenceAtom(space)) {
				return ManifestStrings.ResolveString(-42252512);
			}
		}
		if (stroke) {
			state.SetSourceProfile(space, null, null);
		} else {
			state.SetDestProfile(space, null, null);
		}
		return null;
	}
	private void ParseColor(ContentStreamParserBase parser, string op, bool stroke) {
		// The current values are passed by ref so the parser can fill that array; whatever array
		// comes back is stored.
		double[] values = stroke ? state.GetSourceValues() : state.GetDestValues();
		if (!parser.TryReadNumbers(ref values)) {
			RecordError(parser, op);
		} else if ((renderFlags & RenderFlag.Graphics) != 0) {
			if (stroke) {
				state.SetSourceValues(values, null);
			} else {
				state.SetDestValues(values, null);
			}
		}
	}
	/// <summary>
	/// The numbers may be followed by a pattern name. A named pattern must exist and must not be
	/// hidden; otherwise a message is returned before any state change.
	/// </summary>
	private string ParsePatternColor(ContentStreamParserBase parser, string op, bool stroke) {
		double[] values = stroke ? state.GetSourceValues() : state.GetDestValues();
		if (!parser.TryReadNumbersName(ref values, out string patternName)) {
			RecordError(parser, op);
			return null;
		}
		AtomReference pattern = null;
		if (patternName != null) {
			pattern = resources.GetResourceInfo(PdfResourceKind.Pattern, patternName);
			if (pattern == null || pattern.IsHidden()) {
				return ManifestStrings.ResolveString(-42207638);
			}
		}
		if ((renderFlags & RenderFlag.Graphics) != 0) {
			if (stroke) {
				state.SetSourceValues(values, pattern);
			} else {
				state.SetDestValues(values, pattern);
			}
		}
		return null;
	}
	/// <summary>
	/// Sets the color space and the values in one call, with no pattern.
	/// </summary>
	private void ParseDeviceColor(ContentStreamParserBase parser, string op, NameAtom space, bool stroke) {
		double[] values = stroke ? state.GetSourceValues() : state.GetDestValues();
		if (!parser.TryReadNumbers(ref values)) {
			RecordError(parser, op);
		} else if ((renderFlags & RenderFlag.Graphics) != 0) {
			if (stroke) {
				state.SetSourceProfile(space, values, null);
			} else {
				state.SetDestProfile(space, values, null);
			}
		}
	}
	/// <summary>
	/// The size is reported even when the font turns out not to exist. A missing or hidden font
	/// returns a message and keeps the previous font. Font and size are stored through
	/// SetProofProfile and SetContrast, and ParseShowTextArray divides the size by 1000.
	/// </summary>
	private string ParseFont(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadNameAndNumber(out string fontName, out double size)) {
			RecordError(parser, op);
			return null;
		}
		if (IsReportingValues(parser)) {
			parser.GetListener().OnValueAccepted(parser, op, size);
		}
		AtomReference font = resources.GetResourceInfo(PdfResourceKind.Font, fontName);
		if (font == null || font.IsHidden()) {
			return ManifestStrings.ResolveString(-42207632);
		}
		if ((renderFlags & RenderFlag.Font) != 0) {
			state.SetProofProfile(font);
			state.SetContrast(size);
		}
		return null;
	}
	/// <summary>
	/// The phase is reported first, then each pattern entry in turn until the listener refuses one.
	/// </summary>
	private void ParseDash(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadNumberArray(out double[] pattern, out double phase)) {
			RecordError(parser, op);
		} else {
			if (IsReportingValues(parser) && ReportValue(parser, op, phase) && pattern != null) {
				for (int index = 0; index < pattern.Length && ReportValue(parser, op, pattern[index]); index++) {
				}
			}
			if ((renderFlags & RenderFlag.Dash) != 0) {
				state.SetWeights(pattern);
				state.SetOffset(phase);
			}
		}
	}
	private string ParseRenderingIntent(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadName(out string intent)) {
			RecordError(parser, op);
			return null;
		}
		if ((renderFlags & RenderFlag.Intent) == 0) {
			return null;
		}
		return HandleRenderingIntent(intent);
	}
	/// <summary>
	/// Applies an ExtGState resource. Each group of entries applies only if its render flag is on,
	/// and each entry only if present with the expected type, so absent keys leave earlier values
	/// in place. A non-dictionary that is null or a reference returns a message; any other
	/// non-dictionary is ignored. Only the soft-mask handler can set the returned message.
	/// </summary>
	private string ParseExtGState(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadName(out string stateName)) {
			RecordError(parser, op);
			return null;
		}
		ResourceResolver.ResourceName resourceName;
		Atom resource = resources.GetResource(PdfResourceKind.ExtGState, stateName, out resourceName);
		DictAtom dict = resource as DictAtom;
		if (dict == null) {
			if (PdfLexerBase.IsNullOrReferenceAtom(resource)) {
				return ManifestStrings.ResolveString(-42252542);
			}
			return null;
		}
		string result = null;
		NameAtom name;
		if ((renderFlags & RenderFlag.Line) != 0) {
			NumberAtom number = resources.GetResource(dict[ManifestStrings.ResolveString(-42023802)]) as NumberAtom;
			if (number != null) {
				state.SetTolerance(number.RealValue);
			}
			number = resources.GetResource(dict[ManifestStrings.ResolveString(-42023777)]) as NumberAtom;
			if (number != null) {
				SetLineCapStyle(number.RealValue);
			}
			number = resources.GetResource(dict[ManifestStrings.ResolveString(-42023788)]) as NumberAtom;
			if (number != null) {
				SetLineJoinStyle(number.RealValue);
			}
			number = resources.GetResource(dict[ManifestStrings.ResolveString(-42023699)]) as NumberAtom;
			if (number != null) {
				state.SetScale(number.RealValue);
			}
		}
		// The dash entry is used only if it is an array of at least two items whose first item is
		// an array.
		if ((renderFlags & RenderFlag.Dash) != 0 && resources.GetResource(dict[ManifestStrings.ResolveString(-42071005)]) is ArrayAtom dash && dash.Count >= 2 && resources.GetResource(dash[0]) is ArrayAtom dashArray) {
			int count = 0;
			double[] pattern = null;
			int total = dashArray.Count;
			if (total > 0) {
				pattern = new double[total];
				// Copies numbers up to the first non-number, and only a full copy is applied. [[3
				// 2] 0] sets the pattern {3, 2} with phase 0. [[3 /x] 0] stops at count 1 and
				// changes nothing. [[] 0] has count 0 equal to total, so a null pattern is
				// applied.
				do {
					NumberAtom number = resources.GetResource(dashArray[count]) as NumberAtom;
					if (number == null) {
						break;
					}
					pattern[count] = number.RealValue;
				} while (++count < total);
			}
			if (count >= total) {
				NumberAtom number = resources.GetResource(dash[1]) as NumberAtom;
				if (number != null) {
					state.SetWeights(pattern);
					state.SetOffset(number.RealValue);
				}
			}
		}
		if ((renderFlags & RenderFlag.Intent) != 0 && resources.GetResource(dict[ManifestStrings.ResolveString(-42070675)]) is NameAtom intent) {
			ApplyRenderingIntent(intent.Text);
		}
		if ((renderFlags & RenderFlag.Font) != 0) {
			ResourceResolver.ResourceName segment = resourceName.WithSegment(stateName);
			// The font entry must be an array of at least two items, a font and a numeric size,
			// and both must be valid before either is stored.
			if (resources.GetResource(dict[ManifestStrings.ResolveString(-42072043)], ref segment, ManifestStrings.ResolveString(-42072043)) is ArrayAtom fontEntry && fontEntry.Count >= 2) {
				AtomReference font = resources.GetResourceInfo(fontEntry[0], segment, ManifestStrings.ResolveString(-42207653));
				if (font != null) {
					NumberAtom number = resources.GetResource(fontEntry[1]) as NumberAtom;
					if (number != null) {
						state.SetProofProfile(font);
						state.SetContrast(number.RealValue);
					}
				}
			}
		}
		if ((renderFlags & RenderFlag.StrokeAdjust) != 0) {
			BooleanAtom flag = resources.GetResource(dict[ManifestStrings.ResolveString(-42011674)]) as BooleanAtom;
			if (flag != null) {
				state.SetUseBlackPoint(flag.Value);
			}
		}
		if ((renderFlags & RenderFlag.Blend) != 0) {
			resource = resources.GetResource(dict[ManifestStrings.ResolveString(-42045463)]);
			if (resource != null) {
				// The value can be a single name or an array of names. For an array, the first
				// name ApplyBlendMode accepts wins and the rest are ignored.
				if (resource is NameAtom blendName) {
					ApplyBlendMode(blendName.Text);
				} else if (resource is ArrayAtom blendNames) {
					for (int index = 0, count = blendNames.Count; index < count; index++) {
						name = resources.GetResource(blendNames[index]) as NameAtom;
						if (name != null && ApplyBlendMode(name.Text)) {
							break;
						}
					}
				}
			}
		}
		if ((renderFlags & RenderFlag.SoftMask) != 0) {
			resource = resources.GetResource(dict[ManifestStrings.ResolveString(-42045480)]);
			if (resource != null) {
				// A dictionary mask gets the state's region intersected with its tag region as its
				// matrix. One particular name calls the handler with nulls, and any other value is
				// ignored.
				if (resource is DictAtom) {
					result = HandleSoftMask(resource, state.IntersectRegion(state.GetTagRegion()));
				} else if (resource is NameAtom maskName && maskName.Text == ManifestStrings.ResolveString(-42046147)) {
					result = HandleSoftMask(null, null);
				}
			}
			// Both numbers are clamped with ClampToUnit before being stored as ScaleX and ScaleY.
			NumberAtom number = resources.GetResource(dict[ManifestStrings.ResolveString(-42046207)]) as NumberAtom;
			if (number != null) {
				state.SetScaleX(NumericHelper.ClampToUnit(number.RealValue));
			}
			number = resources.GetResource(dict[ManifestStrings.ResolveString(-42046200)]) as NumberAtom;
			if (number != null) {
				state.SetScaleY(NumericHelper.ClampToUnit(number.RealValue));
			}
			BooleanAtom flag = resources.GetResource(dict[ManifestStrings.ResolveString(-42008610)]) as BooleanAtom;
			if (flag != null) {
				state.SetIsLocked(flag.Value);
			}
		}
		if ((renderFlags & RenderFlag.Overprint) != 0) {
			BooleanAtom flag = resources.GetResource(dict[ManifestStrings.ResolveString(-42023721)]) as BooleanAtom;
			if (flag != null) {
				state.SetEnabled(flag.Value);
			}
		}
		if ((renderFlags & RenderFlag.Device) != 0) {
			// When only the first flag is present, its value also sets the second: a first flag of
			// true with no second flag sets both to true.
			bool hasEnhanced = false, enhanced = false;
			BooleanAtom flag = resources.GetResource(dict[ManifestStrings.ResolveString(-42023693)]) as BooleanAtom;
			if (flag != null) {
				state.SetEnhanced(enhanced = flag.Value);
				hasEnhanced = true;
			}
			flag = resources.GetResource(dict[ManifestStrings.ResolveString(-42023736)]) as BooleanAtom;
			if (flag != null) {
				state.SetCompensated(flag.Value);
			} else if (hasEnhanced) {
				state.SetCompensated(enhanced);
			}
			NumberAtom number = resources.GetResource(dict[ManifestStrings.ResolveString(-42023636)]) as NumberAtom;
			if (number != null) {
				double value = number.RealValue;
				// Applied only when the number is integral; 2.5 is ignored.
				int level = (int)value;
				if (level == value) {
					state.SetLevel(level);
				}
			}

			// Each of the next four entries has the same shape: one particular name clears the
			// slot, and otherwise a value is accepted only if it has a source or is a dictionary.
			ResourceResolver.ResourceName segment = resourceName.WithSegment(stateName);
			AtomReference reference = resources.GetResourceInfo(dict[ManifestStrings.ResolveString(-42023622)], segment, ManifestStrings.ResolveString(-42023622));
			name = reference == null ? null : reference.GetAtom() as NameAtom;
			if (name != null && name.Text == ManifestStrings.ResolveString(-42023490)) {
				state.SetPrimary(null);
			} else {
				// For the first three slots, an absent primary key falls back to a second key.
				if (reference == null) {
					reference = resources.GetResourceInfo(dict[ManifestStrings.ResolveString(-42070764)], segment, ManifestStrings.ResolveString(-42070764));
				}
				if (reference != null) {
					if (reference.GetSource() != null || reference.GetAtom() is DictAtom) {
						state.SetPrimary(reference);
					}
				}
			}

			reference = resources.GetResourceInfo(dict[ManifestStrings.ResolveString(-42023797)], segment, ManifestStrings.ResolveString(-42023797));
			name = reference == null ? null : reference.GetAtom() as NameAtom;
			if (name != null && name.Text == ManifestStrings.ResolveString(-42023490)) {
				state.SetSecondary(null);
			} else {
				if (reference == null) {
					reference = resources.GetResourceInfo(dict[ManifestStrings.ResolveString(-42023632)], segment, ManifestStrings.ResolveString(-42023632));
				}
				if (reference != null) {
					if (reference.GetSource() != null || reference.GetAtom() is DictAtom) {
						state.SetSecondary(reference);
					}
				}
			}

			reference = resources.GetResourceInfo(dict[ManifestStrings.ResolveString(-42023666)], segment, ManifestStrings.ResolveString(-42023666));
			name = reference == null ? null : reference.GetAtom() as NameAtom;
			if (name != null && name.Text == ManifestStrings.ResolveString(-42023490)) {
				state.SetTertiary(null);
			} else {
				if (reference == null) {
					reference = resources.GetResourceInfo(dict[ManifestStrings.ResolveString(-42054917)], segment, ManifestStrings.ResolveString(-42054917));
				}
				if (reference != null) {
					// This slot also accepts an array, or one particular name.
					if (reference.GetSource() != null || reference.GetAtom() is DictAtom || reference.GetAtom() is ArrayAtom || reference.GetAtom() is NameAtom functionName && functionName.Text == ManifestStrings.ResolveString(-42073155)) {
						state.SetTertiary(reference);
					}
				}
			}

			// The fourth slot has no fallback key.
			reference = resources.GetResourceInfo(dict[ManifestStrings.ResolveString(-42023743)], segment, ManifestStrings.ResolveString(-42023743));
			if (reference != null) {
				name = reference.GetAtom() as NameAtom;
				if (name != null && name.Text == ManifestStrings.ResolveString(-42023490)) {
					state.SetQuaternary(null);
				} else if (reference.GetSource() != null || reference.GetAtom() is DictAtom) {
					state.SetQuaternary(reference);
				}
			}

			number = resources.GetResource(dict[ManifestStrings.ResolveString(-42023686)]) as NumberAtom;
			if (number != null) {
				state.SetGain(number.RealValue);
			}
			number = resources.GetResource(dict[ManifestStrings.ResolveString(-42023714)]) as NumberAtom;
			if (number != null) {
				state.SetOverride(number.RealValue);
			}
		}
		return result;
	}
	/// <summary>
	/// Resolves an XObject by name; an unknown name returns a message. Images go to
	/// HandleImageXObject when images are on. Form streams go to HandleFormXObject, with a clone of
	/// the live state, when forms are on. Anything else returns null.
	/// </summary>
	private string ParseXObject(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadName(out string name)) {
			RecordError(parser, op);
			return null;
		}
		IndirectObject xObject = resources.ToResourceObject(PdfResourceKind.XObject, name);
		if (xObject == null) {
			return ManifestStrings.ResolveString(-42207663);
		}
		if ((processFlags & ProcessFlag.Image) != 0 && xObject is PixMap image) {
			return HandleImageXObject(image, false);
		}
		if ((processFlags & ProcessFlag.Form) != 0 && xObject is StreamObject form && IsFormXObject(form)) {
			// A form that is already running higher up is skipped without a message.
			if (!activeForms.Add(form)) {
				return null;
			}
			try {
				return HandleFormXObject(form, state.Clone(), new FormContext());
			} finally {
				// Removed in finally, so later operators can draw the form again even if its
				// handler throws.
				activeForms.Remove(form);
			}
		}
		return null;
	}
	/// <summary>
	/// The process flags select one of three modes. With neither inline flag, the image is read and
	/// only the parser's message is returned; with the dictionary flag alone, only the dictionary
	/// is read; with the image flag, the whole image is read. When reading produced a message, the
	/// handler's result goes to RecordValue and the read message is returned; otherwise the
	/// handler's result is returned. The dictionary or image is released in finally.
	/// </summary>
	private string ParseInlineImage(ContentStreamParserBase parser, string op) {
		string message;
		PixMap image;
		if ((processFlags & ProcessFlag.InlineImage) == 0) {
			if ((processFlags & ProcessFlag.InlineImageDict) == 0) {
				return parser.ReadObjectValue(CreateTokenizer(), true, out image);
			}
			DictAtom dict = null;
			try {
				message = parser.ReadDictionary(CreateTokenizer(), out dict);
				if (dict == null) {
					return message;
				}
				if (message == null) {
					return HandleInlineImageDictionary(dict);
				}
				RecordValue(parser, op, HandleInlineImageDictionary(dict));
			} finally {
				if (dict != null) {
					dict.Release();
				}
			}

			return message;
		}
		image = null;
		try {
			message = parser.ReadObjectValue(CreateTokenizer(), false, out image);
			if (image == null) {
				return message;
			}
			if (message == null) {
				return HandleImageXObject(image, true);
			}
			RecordValue(parser, op, HandleImageXObject(image, true));
		} finally {
			if (image != null) {
				image.Dispose();
			}
		}

		return message;
	}

	/// <summary>
	/// The string is read in every case, but HandleShowText runs only when this instance processes
	/// text.
	/// </summary>
	private string ParseShowText(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadString(out string text)) {
			RecordError(parser, op);
			return null;
		}
		if ((processFlags & ProcessFlag.Text) == 0) {
			return null;
		}
		return HandleShowText(text);
	}
	/// <summary>
	/// With text rendering on, moves to the next line by the leading before the text is shown.
	/// </summary>
	private string ParseShowTextNextLine(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadString(out string text)) {
			RecordError(parser, op);
			return null;
		}
		if ((renderFlags & RenderFlag.Text) != 0) {
			textCursor.X = 0d;
			textCursor.Y = 0d;
			lineOffset.Y -= state.GetMinValue();
		}
		if ((processFlags & ProcessFlag.Text) != 0) {
			return HandleShowText(text);
		}
		return null;
	}
	/// <summary>
	/// Sets word and character spacing from the operands, moves to the next line, then shows the
	/// text, in that order.
	/// </summary>
	private string ParseShowTextWithSpacing(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadNumberPairAndString(out double wordSpacing, out double charSpacing, out string text)) {
			RecordError(parser, op);
			return null;
		}
		if (IsReportingValues(parser)) {
			ReportValue(parser, op, wordSpacing, charSpacing);
		}
		if ((renderFlags & RenderFlag.Text) != 0) {
			state.SetHue(wordSpacing);
			state.SetSaturation(charSpacing);
			textCursor.X = 0d;
			textCursor.Y = 0d;
			lineOffset.Y -= state.GetMinValue();
		}
		if ((processFlags & ProcessFlag.Text) != 0) {
			return HandleShowText(text);
		}
		return null;
	}
	/// <summary>
	/// Reads a mixed list in which NaN entries stand for the strings in texts, taken in order, and
	/// numbers are adjustments. With text rendering on, each number moves the cursor back by number
	/// times font size over 1000, and each NaN shows the next string. At size 10, [-250, NaN, 120]
	/// moves the cursor +2.5, shows texts[0], then moves it -1.2. The first non-null handler
	/// message ends the walk.
	/// </summary>
	private string ParseShowTextArray(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadNumberAndNameLists(out List<double> adjustments, out List<string> texts)) {
			RecordError(parser, op);
			return null;
		}
		if (IsReportingValues(parser) && adjustments != null) {
			for (int index = 0; index < adjustments.Count && ReportValue(parser, op, adjustments[index]); index++) {
			}
		}
		// Without text processing, or with no entries at all, nothing happens.
		if ((processFlags & ProcessFlag.Text) == 0 || adjustments == null || adjustments.Count <= 0) {
			return null;
		}
		int position;
		// With no strings, only the cursor moves, and NaN entries are skipped.
		if (texts == null || texts.Count <= 0) {
			if ((renderFlags & RenderFlag.Text) == 0) {
				return null;
			}
			double scale = state.GetContrast() / 1000d;
			for (position = 0; position < adjustments.Count; position++) {
				double adjustment = adjustments[position];
				if (!double.IsNaN(adjustment)) {
					textCursor.X -= scale * adjustment;
				}
			}
			return null;
		}
		string message;
		// Without text rendering, the strings are shown in order and the cursor does not move.
		if ((renderFlags & RenderFlag.Text) == 0) {
			for (int textIndex = 0; textIndex < texts.Count; textIndex++) {
				message = HandleShowText(texts[textIndex]);
				if (message != null) {
					return message;
				}
			}
			return null;
		}
		double fontScale = state.GetContrast() / 1000d;
		int item = 0, nextText = 0;
		for (; item < adjustments.Count; item++) {
			double adjustment = adjustments[item];
			if (!double.IsNaN(adjustment)) {
				textCursor.X -= fontScale * adjustment;
			} else {
				message = HandleShowText(texts[nextText]);
				if (message != null) {
					return message;
				}
				nextText++;
			}
		}
		return null;
	}
	/// <summary>
	/// The tag is read even when marked content is off; the handler then gets no properties.
	/// </summary>
	private string ParseDefineMark(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadName(out string tag)) {
			RecordError(parser, op);
			return null;
		}
		if ((processFlags & ProcessFlag.MarkedContent) == 0) {
			return null;
		}
		return HandleDefineMark(tag, null);
	}
	/// <summary>
	/// Properties come either inline or by name from the properties resources. A null or reference
	/// result returns a message; a resource that is not a dictionary returns null without calling
	/// the handler.
	/// </summary>
	private string ParseDefineMarkWithProperties(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadNamesAndDictionary(out string tag, out string propertiesName, out DictAtom properties)) {
			RecordError(parser, op);
			return null;
		}
		if (propertiesName != null) {
			Atom resource = resources.GetResource(PdfResourceKind.Properties, propertiesName);
			if (PdfLexerBase.IsNullOrReferenceAtom(resource)) {
				return ManifestStrings.ResolveString(-42207561);
			}
			properties = resource as DictAtom;
			if (properties == null) {
				return null;
			}
		}

		if ((processFlags & ProcessFlag.MarkedContent) == 0) {
			return null;
		}
		return HandleDefineMark(tag, properties);
	}
	private string ParseBeginMark(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadName(out string tag)) {
			RecordError(parser, op);
			return null;
		}
		if ((processFlags & ProcessFlag.MarkedContent) == 0) {
			return null;
		}
		return HandleBeginMark(tag, null);
	}
	/// <summary>
	/// Resolves properties the same way as ParseDefineMarkWithProperties, then calls
	/// HandleBeginMark.
	/// </summary>
	private string ParseBeginMarkWithProperties(ContentStreamParserBase parser, string op) {
		if (!parser.TryReadNamesAndDictionary(out string tag, out string propertiesName, out DictAtom properties)) {
			RecordError(parser, op);
			return null;
		}
		if (propertiesName != null) {
			Atom resource = resources.GetResource(PdfResourceKind.Properties, propertiesName);
			if (PdfLexerBase.IsNullOrReferenceAtom(resource)) {
				return ManifestStrings.ResolveString(-42207561);
			}
			properties = resource as DictAtom;
			if (properties == null) {
				return null;
			}
		}

		if ((processFlags & ProcessFlag.MarkedContent) == 0) {
			return null;
		}
		return HandleBeginMark(tag, properties);
	}

	/// <summary>
	/// The operator just read, plus the flags that decide whether its operands are read. Auto
	/// layout lets the runtime choose the field order.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	protected struct OperatorToken {
		public ProcessFlag ProcessFlags;
		public RenderFlag RenderFlags;
		public ContentOperator Operator;
		public string OperatorText;
		public OperatorToken(ProcessFlag processFlags, RenderFlag renderFlags) {
			ProcessFlags = processFlags;
			RenderFlags = renderFlags;
			// Holds Error until ReadOperator assigns the real operator.
			Operator = ContentOperator.Error;
			OperatorText = null;
		}
		public bool HasFlags(ProcessFlag flags) {
			return (ProcessFlags & flags) != 0;
		}
		public bool HasFlags(RenderFlag flags) {
			return (RenderFlags & flags) != 0;
		}
		/// <summary>
		/// True when either set overlaps, so an operator with both a process side and a render side
		/// is read if either side is enabled.
		/// </summary>
		public bool HasFlags(ProcessFlag processFlags, RenderFlag renderFlags) {
			return (ProcessFlags & processFlags) != 0 || (RenderFlags & renderFlags) != 0;
		}
	}

	/// <summary>
	/// Passes the form's own matrix out of HandleFormXObject to subclass code; it is set only when
	/// that matrix exists and is not clipped.
	/// </summary>
	protected class FormContext {
		public AffineMatrix3 FormMatrix;
	}
}
