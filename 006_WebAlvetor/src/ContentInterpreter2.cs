/*
 * Walks a tokenized content stream and keeps a stack of graphics states and a text context up to
 * date as it goes. ProcessContent passes each operator and its index to ExecuteOperator, which
 * reads the operands stored before that index in the content array and changes the top graphics
 * state or the text and line matrices. Named resources are found through the AtomResolver. Forms
 * and soft-mask groups are read into new content arrays and walked recursively by
 * ProcessFormContent, which swaps in its own state stack and text context and restores the
 * caller's afterwards. Text operators decode strings through GlyphRun objects cached per font,
 * work out scaled advances, and hand them to RenderGlyphRun and DrawGlyphRun for derived classes
 * to consume. The option, stream-id and glyph-run caches can be shared between instances through
 * the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Helper service for interpreting Pdf content streams.
/// </summary>
internal partial class ContentInterpreter2
{
    #region Private Fields

    /// <summary>
    /// Set by Cancel and checked before each token in ProcessContent. The outermost ProcessContent
    /// clears it when it finishes, so a cancel stops only the run in progress and the next call
    /// starts fresh.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _cancelled;

    /// <summary>
    /// Counts nested ProcessContent calls, since forms and soft masks recurse into it. Only the
    /// outermost call clears the cancel flag, so a cancel raised inside a nested form also stops
    /// each outer run at its next token.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _runDepth;

    /// <summary>
    /// One-shot flag that ProcessFormContent reads and then resets. True starts the form from a
    /// clone of the current state and text context, and false starts it from fresh defaults. Null,
    /// which is what a direct caller leaves, behaves as true.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool? _inheritState;

    /// <summary>
    /// When set, passed as an array to OperatorAtom.GetTokens and to the ImageOptions2 constructor;
    /// when null, null is passed to both.
    /// </summary>
    private HashSet<string> _skipNames;
    /// <summary>
    /// When false, ProcessXObject only adjusts the soft mask and never walks the form's content.
    /// </summary>
    private bool _expandForms;
    /// <summary>
    /// When true, newly built ExtGState options that carry a Source have that source walked as a
    /// soft-mask group.
    /// </summary>
    private bool _expandFonts;
    /// <summary>
    /// When non-null, ProcessContent appends one message for each operator that threw, and GlyphRun
    /// receives the same list. When null, operator errors are dropped without a record.
    /// </summary>
    private List<string> _errorLog;

    /// <summary>
    /// The graphics states.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stack<GraphicsState> _graphicsStates = new Stack<GraphicsState>();

    /// <summary>
    /// The text state.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TextContext _textContext = new TextContext();

    /// <summary>
    /// Scratch translation reused by the text-positioning operators. Its elements are overwritten
    /// before each use, so it carries nothing from one operator to the next.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AffineTransform _offset = new AffineTransform();

    /// <summary>
    /// The graphics state parameter cache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Dictionary<Atom, ImageOptions2> fontCache = new Dictionary<Atom, ImageOptions2>();

    /// <summary>
    /// Object ids of soft-mask groups already walked. ProcessSoftMask adds an id before walking, so
    /// each group runs at most once per set, and that set is shared by instances made with the copy
    /// constructor.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal HashSet<int> processedStreamIds = new HashSet<int>();

    /// <summary>
    /// The glyph run cache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<int, GlyphRun> _glyphRuns = new Dictionary<int, GlyphRun>();

    /// <summary>
    /// Resolves resource names for the ExtGState, XObject and Font lookups. The copy constructor
    /// makes the new instance use the same resolver object.
    /// </summary>
    private AtomResolver _resolver = new AtomResolver();
    /// <summary>
    /// When false, the text-showing branches skip ShowText entirely, but the branches that also
    /// move to a new line still update both matrices.
    /// </summary>
    private bool _emitGlyphs = true;
    /// <summary>
    /// When false, ShowGlyphs passes null for both the character text and the per-code strings.
    /// </summary>
    private bool _collectText = true;
    /// <summary>
    /// When false, ShowGlyphs computes no glyph ids and no advances, so the total is zero and the
    /// text matrix is not moved by shown text.
    /// </summary>
    private bool _applyPositioning = true;
    /// <summary>
    /// Objects whose content is being walked, innermost on top. ProcessContent refuses to walk an
    /// object whose ObjectId is already on this stack.
    /// </summary>
    private Stack<IndirectObject> _objectStack = new Stack<IndirectObject>();
    #endregion

    /// <summary>
    /// Starts with one default graphics state so the first operator has a state to Peek.
    /// </summary>
    public ContentInterpreter2()
    {
        _graphicsStates.Push(new GraphicsState());
    }

    /// <summary>
    /// Shares the resolver and the three caches with other rather than copying them, so entries
    /// cached by either instance are seen by both. Graphics states, text context, flags and the
    /// object stack start fresh.
    /// </summary>
    public ContentInterpreter2(ContentInterpreter2 other) : this()
    {
        SetResolver(other.GetResolver());
        fontCache = other.fontCache;
        processedStreamIds = other.processedStreamIds;
        _glyphRuns = other._glyphRuns;
    }

    #region Accessors

    public AtomResolver GetResolver()
    {
        return _resolver;
    }

    private void SetResolver(AtomResolver resolver)
    {
        _resolver = resolver;
    }

    public HashSet<string> GetSkipNames()
    {
        return _skipNames;
    }

    public void SetSkipNames(HashSet<string> skipNames)
    {
        _skipNames = skipNames;
    }

    public bool GetEmitGlyphs()
    {
        return _emitGlyphs;
    }

    public void SetEmitGlyphs(bool value)
    {
        _emitGlyphs = value;
    }

    public bool GetCollectText()
    {
        return _collectText;
    }

    public void SetCollectText(bool value)
    {
        _collectText = value;
    }

    public bool GetApplyPositioning()
    {
        return _applyPositioning;
    }

    public void SetApplyPositioning(bool value)
    {
        _applyPositioning = value;
    }

    public bool GetExpandForms()
    {
        return _expandForms;
    }

    public void SetExpandForms(bool value)
    {
        _expandForms = value;
    }

    public bool GetExpandFonts()
    {
        return _expandFonts;
    }

    public void SetExpandFonts(bool value)
    {
        _expandFonts = value;
    }

    public Stack<IndirectObject> GetObjectStack()
    {
        return _objectStack;
    }

    public void SetObjectStack(Stack<IndirectObject> stack)
    {
        _objectStack = stack;
    }

    public List<string> GetErrorLog()
    {
        return _errorLog;
    }

    public void SetErrorLog(List<string> errorLog)
    {
        _errorLog = errorLog;
    }

    /// <summary>
    /// Returns null instead of throwing on an empty stack. The stack can become empty when the
    /// stream restores more states than it saved.
    /// </summary>
    public GraphicsState PeekGraphicsState()
    {
        if (_graphicsStates.Count <= 0)
        {
            return null;
        }
        return _graphicsStates.Peek();
    }

    public Stack<GraphicsState> GetGraphicsStates()
    {
        return _graphicsStates;
    }

    /// <summary>
    /// ProcessContent replaces the stack in its finally block, so a stack set here lasts only until
    /// the current run ends.
    /// </summary>
    public void SetGraphicsStates(Stack<GraphicsState> states)
    {
        _graphicsStates = states;
    }

    public TextContext GetTextState()
    {
        return _textContext;
    }

    public void SetTextState(TextContext textContext)
    {
        _textContext = textContext;
    }
    #endregion

    /// <summary>
    /// Stops the processing of the current content.
    /// </summary>
    public virtual void Cancel()
    {
        _cancelled = true;
    }

    /// <summary>
    /// Tokenizes the whole content array, filtered by the skip names when they are set, and runs
    /// the token overload.
    /// </summary>
    public virtual void ProcessContent(IndirectObject obj, ArrayAtom content)
    {
        ProcessContent(obj, content, OperatorAtom.GetTokens(content, GetSkipNames() != null ? GetSkipNames().ToArray() : null));
    }

    /// <summary>
    /// Each token pairs an operator name with its position in content, and operands are read from
    /// positions before it. A failing operator is logged and the walk goes on with the next token;
    /// only the recursion check aborts the call. The finally block always leaves a single default
    /// graphics state, so state changes from this run do not reach the next call. The text context
    /// is not reset here.
    /// </summary>
    public virtual void ProcessContent(IndirectObject obj, ArrayAtom content, IList<Tuple<string, int>> tokens)
    {
        // Records whether obj reached the object stack, so the finally block pops only what this
        // call pushed. When the recursion check throws, nothing is popped.
        bool pushed = false;
        _runDepth++;
        try
        {
            // Checking the whole stack also catches indirect cycles. For example, form A invokes B
            // and B invokes A: when B's content reaches A, the stack holds page, A, B, and A's id
            // matches.
            foreach (IndirectObject pending in GetObjectStack())
            {
                if (pending.ObjectId == obj.ObjectId)
                {
                    // This throw happens outside the per-token catch of this call. For a nested
                    // form it lands in the outer run's catch, is logged there, and the outer walk
                    // continues with its next token.
                    throw new Exception(ManifestStrings.ResolveString(-42384818));
                }
            }
            GetObjectStack().Push(obj);
            pushed = true;
            for (int i = 0; i < tokens.Count; i++)
            {
                // Checked before each token, so a Cancel made from inside an operator, for example
                // from an overridden DrawGlyphRun, takes effect at the next token.
                if (_cancelled)
                {
                    return;
                }
                Tuple<string, int> token = tokens[i];
                try
                {
                    ExecuteOperator(obj, content, token.Item1, token.Item2);
                }
                catch (Exception ex)
                {
                    // The message joins the operator name, its token index and the exception text.
                    // With no log set, the exception is discarded.
                    if (GetErrorLog() != null)
                    {
                        GetErrorLog().Add($"{ManifestStrings.ResolveString(-42384711)}{token.Item1}{ManifestStrings.ResolveString(-42431351)}{token.Item2}{ManifestStrings.ResolveString(-42384763)}{ex}");
                    }
                }
            }
        }
        finally
        {
            // The stack is replaced rather than cleared, so a stack obtained earlier through
            // GetGraphicsStates no longer tracks the interpreter.
            _graphicsStates = new Stack<GraphicsState>();
            _graphicsStates.Push(new GraphicsState());
            _runDepth--;
            // Only the outermost run clears the flag; inner runs leave it set so the runs that
            // called them stop too.
            if (_runDepth == 0)
            {
                _cancelled = false;
            }
            // Popped last, after the state reset, and only when this call pushed obj.
            if (pushed)
            {
                GetObjectStack().Pop();
            }
        }
    }

    /// <summary>
    /// Applies one content stream operator to the current state.
    /// </summary>
    public virtual void ExecuteOperator(IndirectObject obj, ArrayAtom content, string op, int index)
    {
        // Tokens without an operator name are ignored.
        if (op == null)
        {
            return;
        }
        GraphicsState state;
        // Single-character operators are matched by a switch; longer ones are compared in order
        // against resolved strings below, where the first match wins and unknown names fall
        // through with no effect.
        if (op.Length == 1)
        {
            switch (op[0])
            {
                case 'q':
                    // Pushes a clone so that later changes affect only the copy until the matching
                    // pop. Clone gives the copy its own matrix but shares the arrays. Peek throws
                    // on an empty stack.
                    _graphicsStates.Push(_graphicsStates.Peek().Clone());
                    break;
                case 'Q':
                    // Guarded against an empty stack. Popping the last state leaves the stack
                    // empty, after which every operator that Peeks throws and is logged until the
                    // run ends and the stack is reset.
                    if (_graphicsStates.Count > 0)
                    {
                        _graphicsStates.Pop();
                    }
                    break;
                case 'G':
                    // One operand before the operator. The stroke color space is set to a fixed
                    // name and any stroke pattern is cleared.
                    state = _graphicsStates.Peek();
                    state.SetStrokeColorSpace(ManifestStrings.ResolveString(-42045617));
                    state.SetStrokePatternName(null);
                    state.SetStrokeColorComponents(GetNumberArray(content, null, index, 1));
                    break;
                case 'g':
                    state = _graphicsStates.Peek();
                    state.SetFillColorSpace(ManifestStrings.ResolveString(-42045617));
                    state.SetFillPatternName(null);
                    state.SetFillColorComponents(GetNumberArray(content, null, index, 1));
                    break;
                case 'K':
                    // Same as the one-operand case but reads four numbers, ending at the position
                    // just before the operator.
                    state = _graphicsStates.Peek();
                    state.SetStrokeColorSpace(ManifestStrings.ResolveString(-42067375));
                    state.SetStrokePatternName(null);
                    state.SetStrokeColorComponents(GetNumberArray(content, null, index, 4));
                    break;
                case 'k':
                    state = _graphicsStates.Peek();
                    state.SetFillColorSpace(ManifestStrings.ResolveString(-42067375));
                    state.SetFillPatternName(null);
                    state.SetFillColorComponents(GetNumberArray(content, null, index, 4));
                    break;
                case 'w':
                    _graphicsStates.Peek().SetLineWidth(GetNumberOperand(content, null, index));
                    break;
                case 'J':
                    // The integer operand is cast to the enum with no range check, so out-of-range
                    // values are stored as they are.
                    _graphicsStates.Peek().SetLineCap((Alignment)GetIntOperand(content, null, index));
                    break;
                case 'j':
                    _graphicsStates.Peek().SetLineJoin((Direction)GetIntOperand(content, null, index));
                    break;
                case 'M':
                    _graphicsStates.Peek().SetMiterLimit(GetNumberOperand(content, null, index));
                    break;
                case 'd':
                    state = _graphicsStates.Peek();
                    // The dash array sits two positions before the operator and the phase one
                    // position before. With the operator at 12, the array is read at 10 and the
                    // phase at 11. When the element at that position is not an ArrayAtom, dashes
                    // is null and reading its Count throws.
                    ArrayAtom dashes = content[index - 2] as ArrayAtom;
                    // Passing dashes.Count as the index scans backward from the end of the array,
                    // keeping its trailing run of numbers. For [3 2], the count is 2 and the
                    // result is {3, 2}.
                    state.SetDashArray(GetOperandArray(dashes, null, dashes.Count));
                    state.SetDashPhase(GetNumberOperand(content, null, index));
                    break;
                case 'i':
                    _graphicsStates.Peek().SetFlatness(GetNumberOperand(content, null, index));
                    break;
                case '\'':
                    // Moves the line matrix along y by the negated current text rise, restarts the
                    // text matrix from it, and then shows the operand just before the operator.
                    _offset.SetElements(1d, 0d, 0d, 1d, 0d, -_graphicsStates.Peek().GetTextRise());
                    _textContext.GetLineMatrix().AppendTransform(_offset);
                    // The text matrix restarts from the line matrix, so the advances made while
                    // showing text move only the text matrix and the next line starts again from
                    // the line matrix.
                    _textContext.GetTextMatrix().Assign(_textContext.GetLineMatrix());
                    if (GetEmitGlyphs())
                    {
                        ShowText(obj, content[index - 1]);
                    }
                    break;
                case '"':
                    // Reads two numbers, at two positions and one position before the operator,
                    // then moves to a new line the same way as the single-quote case.
                    _graphicsStates.Peek().SetTextLeading(GetNumberOperand(content, null, index - 2));
                    _graphicsStates.Peek().SetWordSpacing(GetNumberOperand(content, null, index - 1));
                    _offset.SetElements(1d, 0d, 0d, 1d, 0d, -_graphicsStates.Peek().GetTextRise());
                    _textContext.GetLineMatrix().AppendTransform(_offset);
                    _textContext.GetTextMatrix().Assign(_textContext.GetLineMatrix());
                    if (GetEmitGlyphs())
                    {
                        ShowText(obj, content[index - 1]);
                    }
                    break;
            }
            return;
        }

        // Appends the six numbers before the operator to the top state's matrix. That same matrix
        // is prepended by CreateTextRenderMatrix and receives a form's Matrix in
        // ProcessFormContent.
        if (op == ManifestStrings.ResolveString(-42046428))
        {
            AffineTransform transform = new AffineTransform(GetNumberArray(content, null, index, 6));
            _graphicsStates.Peek().GetPathBuffer().AppendTransform(transform);
        }
        else if (op == ManifestStrings.ResolveString(-42045578))
        {
            // Only the color space name changes; the components and the pattern keep their
            // previous values.
            _graphicsStates.Peek().SetStrokeColorSpace(GetStringOperand(content, null, index));
        }
        else if (op == ManifestStrings.ResolveString(-42046284))
        {
            _graphicsStates.Peek().SetFillColorSpace(GetStringOperand(content, null, index));
        }
        else if (op == ManifestStrings.ResolveString(-42060123))
        {
            // Takes every consecutive number before the operator, so the component count follows
            // the stream. Three numbers give three components.
            state = _graphicsStates.Peek();
            state.SetStrokePatternName(null);
            state.SetStrokeColorComponents(GetOperandArray(content, null, index));
        }
        else if (op == ManifestStrings.ResolveString(-42046309))
        {
            state = _graphicsStates.Peek();
            // The element just before the operator becomes the pattern name. When GetString yields
            // a name there, the number scan starts one position further back. For example, with
            // 0.5 at 3, /P1 at 4 and the operator at 5, the pattern is P1 and the components are
            // {0.5}.
            state.SetStrokePatternName(GetStringOperand(content, null, index));
            state.SetStrokeColorComponents(GetOperandArray(content, null, state.GetStrokePatternName() == null ? index : index - 1));
        }
        else if (op == ManifestStrings.ResolveString(-42060282))
        {
            state = _graphicsStates.Peek();
            state.SetFillPatternName(null);
            state.SetFillColorComponents(GetOperandArray(content, null, index));
        }
        else if (op == ManifestStrings.ResolveString(-42046323))
        {
            state = _graphicsStates.Peek();
            state.SetFillPatternName(GetStringOperand(content, null, index));
            state.SetFillColorComponents(GetOperandArray(content, null, state.GetFillPatternName() == null ? index : index - 1));
        }
        else if (op == ManifestStrings.ResolveString(-42046273))
        {
            // Three components with a fixed color-space name; any stroke pattern is cleared.
            state = _graphicsStates.Peek();
            state.SetStrokeColorSpace(ManifestStrings.ResolveString(-42065539));
            state.SetStrokePatternName(null);
            state.SetStrokeColorComponents(GetNumberArray(content, null, index, 3));
        }
        else if (op == ManifestStrings.ResolveString(-42046298))
        {
            state = _graphicsStates.Peek();
            state.SetFillColorSpace(ManifestStrings.ResolveString(-42065539));
            state.SetFillPatternName(null);
            state.SetFillColorComponents(GetNumberArray(content, null, index, 3));
        }
        else if (op == ManifestStrings.ResolveString(-42060229))
        {
            // The name operand is turned into a rendering intent by
            // ImageOptions2.ParseDisplayMode.
            _graphicsStates.Peek().SetRenderingIntent(ImageOptions2.ParseDisplayMode(GetStringOperand(content, null, index)));
        }
        else if (op == ManifestStrings.ResolveString(-42046403))
        {
            // The named entry is resolved relative to obj. The result is not checked for null
            // here, so an unknown name throws inside this operator and ProcessContent logs it.
            AtomContextPair entry = GetResolver().Lookup(obj, LookupKind.ExtGState, GetStringOperand(content, null, index));
            ApplyExtGState(obj, entry.GetAtom());
        }
        else if (op == ManifestStrings.ResolveString(-42046454))
        {
            AtomContextPair entry = GetResolver().Lookup(obj, LookupKind.XObject, GetStringOperand(content, null, index));
            // Only the resolved object is passed on. Whether its content is walked depends on
            // GetExpandForms. A name that does not resolve is skipped.
            if (entry != null)
            {
                ProcessXObject(entry.GetContext());
            }
        }
        else if (op == ManifestStrings.ResolveString(-42060216))
        {
            // Stores the two numbers before the operator as the fill operands; the next branch
            // stores six numbers as the stroke operands.
            _graphicsStates.Peek().SetFillOperands(GetNumberArray(content, null, index, 2));
        }
        else if (op == ManifestStrings.ResolveString(-42060116))
        {
            _graphicsStates.Peek().SetStrokeOperands(GetNumberArray(content, null, index, 6));
        }
        else if (op == ManifestStrings.ResolveString(-42060279))
        {
            _graphicsStates.Peek().SetWordSpacing(GetNumberOperand(content, null, index));
        }
        else if (op == ManifestStrings.ResolveString(-42060268))
        {
            _graphicsStates.Peek().SetTextLeading(GetNumberOperand(content, null, index));
        }
        else if (op == ManifestStrings.ResolveString(-42060179))
        {
            // The operand is divided by 100, so 50 gives 0.5. That factor later scales horizontal
            // advances in ShowGlyphs and the x scale in CreateTextRenderMatrix.
            _graphicsStates.Peek().SetFontSizeScale(GetNumberOperand(content, null, index) / 100d);
        }
        else if (op == ManifestStrings.ResolveString(-42055019))
        {
            _graphicsStates.Peek().SetTextRise(GetNumberOperand(content, null, index));
        }
        else if (op == ManifestStrings.ResolveString(-42046265))
        {
            // The name two positions before the operator and the number one position before are
            // stored together. ShowText resolves this name as a font, and the number multiplies
            // each glyph width.
            _graphicsStates.Peek().SetTextString(GetStringOperand(content, null, index - 1));
            _graphicsStates.Peek().SetTextScale(GetNumberOperand(content, null, index));
        }
        else if (op == ManifestStrings.ResolveString(-42060257))
        {
            // Cast to the enum with no range check.
            _graphicsStates.Peek().SetTextRenderHint((Justification)GetIntOperand(content, null, index));
        }
        else if (op == ManifestStrings.ResolveString(-42061348))
        {
            _graphicsStates.Peek().SetPointSize(GetNumberOperand(content, null, index));
        }
        else if (op == ManifestStrings.ResolveString(-42046223))
        {
            // Installs the context's default instances as both matrices and resets them. Because
            // the text matrix is then the very defaultTextMatrix object, later changes to it are
            // what CreateTextRenderMatrix reads through defaultTextMatrix.
            _textContext.SetTextMatrix(_textContext.defaultTextMatrix);
            _textContext.SetLineMatrix(_textContext.defaultLineMatrix);
            _textContext.GetTextMatrix().Reset();
            _textContext.GetLineMatrix().Reset();
        }
        else if (op == ManifestStrings.ResolveString(-42046258))
        {
            // Clears both matrices. Any positioning or showing operator before the next begin
            // branch dereferences null, throws, and is logged.
            _textContext.SetTextMatrix(null);
            _textContext.SetLineMatrix(null);
        }
        else if (op == ManifestStrings.ResolveString(-42060223))
        {
            // Appends a translation by the two operands. For operands 10 and 20, the line origin
            // moves by (10, 20) in the line matrix's own space, and the text matrix restarts
            // there.
            _offset.SetElements(1d, 0d, 0d, 1d, GetNumberOperand(content, null, index - 1), GetNumberOperand(content, null, index));
            _textContext.GetLineMatrix().AppendTransform(_offset);
            _textContext.GetTextMatrix().Assign(_textContext.GetLineMatrix());
        }
        else if (op == ManifestStrings.ResolveString(-42060194))
        {
            // Like the previous branch, but also stores the negated y operand as text rise, which
            // the new-line branches use as their y step. Operands 0 and -14 set the rise to 14,
            // and a later new-line operator moves by -14.
            _graphicsStates.Peek().SetTextRise(-GetNumberOperand(content, null, index));
            _offset.SetElements(1d, 0d, 0d, 1d, GetNumberOperand(content, null, index - 1), GetNumberOperand(content, null, index));
            _textContext.GetLineMatrix().AppendTransform(_offset);
            _textContext.GetTextMatrix().Assign(_textContext.GetLineMatrix());
        }
        else if (op == ManifestStrings.ResolveString(-42060201))
        {
            // The six numbers replace the line matrix values instead of being appended to them,
            // and the text matrix restarts from the result.
            _textContext.GetLineMatrix().Values = GetNumberArray(content, null, index, 6);
            _textContext.GetTextMatrix().Assign(_textContext.GetLineMatrix());
        }
        else if (op == ManifestStrings.ResolveString(-42061327))
        {
            // Moves to a new line by the negated text rise, the same step the two quote operators
            // use.
            _offset.SetElements(1d, 0d, 0d, 1d, 0d, -_graphicsStates.Peek().GetTextRise());
            _textContext.GetLineMatrix().AppendTransform(_offset);
            _textContext.GetTextMatrix().Assign(_textContext.GetLineMatrix());
        }
        else if (op == ManifestStrings.ResolveString(-42060166) || op == ManifestStrings.ResolveString(-42060173))
        {
            // Both names show the operand just before the operator, which may be a string or an
            // array of strings and numbers.
            if (GetEmitGlyphs())
            {
                ShowText(obj, content[index - 1]);
            }
        }
    }

    /// <summary>
    /// Processes the content of a form or group in its own graphics state.
    /// </summary>
    public virtual void ProcessFormContent(StreamObject stream, ArrayAtom content)
    {
        // A missing value counts as inherit. The flag is cleared right away so that a nested form
        // does not see the value meant for this one.
        bool inherit = _inheritState.GetValueOrDefault(true);
        _inheritState = null;
        FormXObject form = stream as FormXObject;
        Stack<GraphicsState> savedStates = _graphicsStates;
        _graphicsStates = new Stack<GraphicsState>();
        // Peek throws when the caller's stack is empty. Cloning keeps the form's state changes
        // local to the form.
        _graphicsStates.Push(inherit ? savedStates.Peek().Clone() : new GraphicsState());
        TextContext savedText = _textContext;
        _textContext = inherit ? _textContext.Clone() : new TextContext();
        try
        {
            if (form != null)
            {
                AffineTransform matrix = form.Matrix;
                // An identity matrix is skipped; any other is appended to the new top state's
                // matrix.
                if (matrix != null && !matrix.IsIdentity())
                {
                    GetGraphicsStates().Peek().GetPathBuffer().AppendTransform(matrix);
                }
            }
            // Passing stream as obj puts the form on the object stack, so a form that reaches
            // itself is stopped by the recursion check.
            ProcessContent(stream, content, OperatorAtom.GetTokens(content, GetSkipNames() != null ? GetSkipNames().ToArray() : null));
        }
        finally
        {
            _graphicsStates = savedStates;
            _textContext = savedText;
        }
    }

    #region Operands

    /// <summary>
    /// With an operand list, returns the name at index-1 of that list, or null when that element is
    /// not a name. Otherwise asks content for the string just before index, with null as the
    /// default.
    /// </summary>
    internal static string GetStringOperand(ArrayAtom content, IList<Atom> operands, int index)
    {
        if (operands != null)
        {
            NameAtom name = operands[index - 1] as NameAtom;
            if (name == null)
            {
                return null;
            }
            return name.Text;
        }
        return content.GetString(index - 1, null);
    }

    /// <summary>
    /// A non-number in the list yields int.MinValue, while the content path defaults to 0, so on
    /// that path a missing operand cannot be told apart from a real zero.
    /// </summary>
    internal static int GetIntOperand(ArrayAtom content, IList<Atom> operands, int index)
    {
        if (operands != null)
        {
            NumberAtom number = operands[index - 1] as NumberAtom;
            if (number == null)
            {
                return int.MinValue;
            }
            return number.IntValue;
        }
        return content.GetInt(index - 1, 0);
    }

    /// <summary>
    /// Both paths yield 0 for a missing or non-numeric operand.
    /// </summary>
    internal static double GetNumberOperand(ArrayAtom content, IList<Atom> operands, int index)
    {
        if (operands != null)
        {
            NumberAtom number = operands[index - 1] as NumberAtom;
            if (number == null)
            {
                return 0d;
            }
            return number.RealValue;
        }
        return content.GetDouble(index - 1, 0d);
    }

    /// <summary>
    /// Reads count values ending just before index, in stream order. With index 10 and count 6,
    /// positions 4 to 9 are read and the first operand lands in values[0]. A missing or non-numeric
    /// element becomes 0.
    /// </summary>
    internal static double[] GetNumberArray(ArrayAtom content, IList<Atom> operands, int index, int count)
    {
        double[] values = new double[count];
        int start = index - count;
        for (int i = 0; i < count; i++)
        {
            double value;
            if (operands != null)
            {
                NumberAtom number = operands[start + i] as NumberAtom;
                value = number != null ? number.RealValue : 0d;
            }
            else
            {
                value = content.GetDouble(start + i, 0d);
            }
            values[i] = value;
        }
        return values;
    }

    /// <summary>
    /// Counts the numbers directly before index by scanning backward to the first non-number, then
    /// reads that many. With a name at 3 and numbers at 4, 5 and 6 before an operator at 7, the
    /// count is 3. When every element before index is a number, the count stays at index. A zero or
    /// negative index gives an empty array.
    /// </summary>
    internal static double[] GetOperandArray(ArrayAtom content, IList<Atom> operands, int index)
    {
        int count = Math.Max(index, 0);
        for (int i = 1; i <= index; i++)
        {
            // On the content path a non-number is detected by GetDouble returning the
            // double.MaxValue default, so an operand equal to double.MaxValue also ends the scan.
            if (operands == null ? content.GetDouble(index - i, double.MaxValue) == double.MaxValue : !(operands[index - i] is NumberAtom))
            {
                count = i - 1;
                break;
            }
        }
        return GetNumberArray(content, operands, index, count);
    }
    #endregion

    /// <summary>
    /// Builds the ImageOptions2 for an atom once and keeps it in fontCache, keyed by the atom's
    /// equality. The soft-mask walk happens only when the options are first built, so a reused
    /// ExtGState does not walk its group again. Each option that is set is then written to the top
    /// state; unset options leave the state's values as they were.
    /// </summary>
    private void ApplyExtGState(IndirectObject obj, Atom atom)
    {
        ImageOptions2 options = null;
        // TryGetValue leaves options null when the atom is absent, which sends the code into the
        // build step.
        fontCache.TryGetValue(atom, out options);
        if (options == null)
        {
            options = new ImageOptions2(obj, atom, GetSkipNames());
            fontCache[atom] = options;
            // The soft-mask group is walked here, inside this operator and before the options are
            // applied; ProcessSoftMask also skips ids it has already seen.
            if (GetExpandFonts() && options.Source != null)
            {
                ProcessSoftMask(obj, options.Source);
            }
        }
        GraphicsState state = _graphicsStates.Peek();
        if (options.Opacity.HasValue)
        {
            state.SetLineWidth(options.Opacity.Value);
        }
        if (options.Alignment.HasValue)
        {
            state.SetLineCap(options.Alignment.Value);
        }
        if (options.Direction.HasValue)
        {
            state.SetLineJoin(options.Direction.Value);
        }
        if (options.Angle.HasValue)
        {
            state.SetMiterLimit(options.Angle.Value);
        }
        // The dash array and phase are applied as a pair, so Spacing is read whenever Offsets is
        // set.
        if (options.Offsets != null)
        {
            state.SetDashArray(options.Offsets);
            state.SetDashPhase(options.Spacing.Value);
        }
        if (options.DisplayMode.HasValue)
        {
            state.SetRenderingIntent(options.DisplayMode.Value);
        }
        if (options.Visible.HasValue)
        {
            state.SetFillOverprint(options.Visible.Value);
        }
        if (options.Enabled.HasValue)
        {
            state.SetStrokeOverprint(options.Enabled.Value);
        }
        if (options.Priority.HasValue)
        {
            state.SetTextRenderMode(options.Priority.Value);
        }
        // Sets the same name and size the font-selection operator sets, so an ExtGState can change
        // which font ShowText resolves.
        if (options.Label != null)
        {
            state.SetTextString(options.Label);
            state.SetTextScale(options.Length.Value);
        }
        if (options.Start != null)
        {
            state.SetColorSpaceRef(options.Start);
        }
        if (options.End != null)
        {
            state.SetPatternRef(options.End);
        }
        if (options.Origin != null)
        {
            state.SetShadingRef(options.Origin);
        }
        if (options.Target != null)
        {
            state.SetXObjectRef(options.Target);
        }
        if (options.Tolerance.HasValue)
        {
            state.SetFlatness(options.Tolerance.Value);
        }
        if (options.Ratio.HasValue)
        {
            state.SetSmoothness(options.Ratio.Value);
        }
        if (options.Wrap.HasValue)
        {
            state.SetStrokeAdjust(options.Wrap.Value);
        }
        if (options.Flags != null)
        {
            state.SetExtGStates(options.Flags);
        }
        // Stored as the soft mask; ProcessXObject may clear it again for later invocations.
        if (options.Source != null)
        {
            state.SetSoftMask(options.Source);
        }
        if (options.Width.HasValue)
        {
            state.SetHorizontalScaling(options.Width.Value);
        }
        if (options.Height.HasValue)
        {
            state.SetCharacterSpacing(options.Height.Value);
        }
        if (options.Hidden.HasValue)
        {
            state.SetTextKnockout(options.Hidden.Value);
        }
        if (options.Locked.HasValue)
        {
            state.SetIsMarkedContent(options.Locked.Value);
        }
    }

    /// <summary>
    /// Clears the top state's soft mask when one dictionary entry, resolved, has a fixed name. This
    /// happens even when forms are not expanded. When expanding, a form's bytes are read whole,
    /// parsed into a content array, and walked with the current state inherited.
    /// </summary>
    private void ProcessXObject(IndirectObject xobject)
    {
        if (Atom.GetNameText(xobject.ResolveAtom(Atom.GetChild(xobject.Content, ManifestStrings.ResolveString(-42045466)))) == ManifestStrings.ResolveString(-42045574))
        {
            _graphicsStates.Peek().SetSoftMask(null);
        }
        if (GetExpandForms())
        {
            FormXObject form = xobject as FormXObject;
            if (form != null)
            {
                // The first Read, with a null buffer, is used only for its return value as the
                // size to allocate; the second Read fills that buffer.
                byte[] data = new byte[form.Read(null, 0, int.MaxValue)];
                form.Read(data, 0, int.MaxValue);
                ArrayAtom content = ArrayAtom.FromBytes(data);
                _inheritState = true;
                ProcessFormContent(form, content);
            }
        }
    }

    /// <summary>
    /// Resolves mask to a dictionary and takes the form stored under one key. The form is walked
    /// with fresh default state, at most once per id. The id is recorded before the walk, so a
    /// group that reaches itself again through its own ExtGState is not walked twice.
    /// </summary>
    private void ProcessSoftMask(IndirectObject obj, Atom mask)
    {
        DictAtom dict = obj.ResolveAtom(mask) as DictAtom;
        if (dict != null)
        {
            FormXObject group = obj.ResolveObject(Atom.GetChild(dict, ManifestStrings.ResolveString(-42045504))) as FormXObject;
            if (group != null && !processedStreamIds.Contains(group.ObjectId))
            {
                processedStreamIds.Add(group.ObjectId);
                byte[] data = new byte[group.Read(null, 0, int.MaxValue)];
                group.Read(data, 0, int.MaxValue);
                ArrayAtom content = ArrayAtom.FromBytes(data);
                _inheritState = false;
                ProcessFormContent(group, content);
            }
        }
    }

    #region Text

    /// <summary>
    /// Needs a font name on the top state. The default state holds an empty string, so showing text
    /// before a font is chosen throws. The name is resolved relative to obj and must give a
    /// FontObject. GlyphRuns are cached by font object id, and that cache is shared with copies.
    /// </summary>
    private void ShowText(IndirectObject obj, Atom operand)
    {
        string fontName = _graphicsStates.Peek().GetTextString();
        if (string.IsNullOrEmpty(fontName))
        {
            throw new Exception(ManifestStrings.ResolveString(-42384663));
        }
        AtomContextPair entry = GetResolver().Lookup(obj, LookupKind.Font, fontName);
        if (entry == null || entry.GetContext() == null)
        {
            throw new Exception(ManifestStrings.ResolveString(-42384690));
        }
        object context = entry.GetContext();
        FontObject font = context as FontObject;
        if (font == null)
        {
            throw new Exception($"{ManifestStrings.ResolveString(-42384588)}{entry.GetContext().ObjectId}{ManifestStrings.ResolveString(-42384534)}");
        }
        GlyphRun run = null;
        _glyphRuns.TryGetValue(font.ObjectId, out run);
        if (run == null)
        {
            run = new GlyphRun(font, GetErrorLog());
            _glyphRuns[font.ObjectId] = run;
        }
        ShowText(operand, run);
    }

    /// <summary>
    /// A string operand is decoded and shown as one run. In an array, strings are shown one by one,
    /// and each number moves the text position along the run's direction by minus the number times
    /// the font size over 1000. For example, -250 at size 12 moves by 3. Any other operand type
    /// throws.
    /// </summary>
    private void ShowText(Atom operand, GlyphRun run)
    {
        StringAtom text = operand as StringAtom;
        if (text != null)
        {
            // ShowGlyphs reads the run's CharCodes and CharByteLengths directly after Decode fills
            // them.
            run.Decode(text.RawBytes, GetErrorLog());
            ShowGlyphs(run.CharCodes, run.CharByteLengths, run);
            return;
        }
        ArrayAtom array = operand as ArrayAtom;
        if (array != null)
        {
            int count = array.Count;
            // The font size is read once, before the loop, for every number in the array.
            double textScale = _graphicsStates.Peek().GetTextScale();
            for (int i = 0; i < count; i++)
            {
                byte[] bytes = array.GetBytes(i, null);
                if (bytes != null)
                {
                    run.Decode(bytes, GetErrorLog());
                    ShowGlyphs(run.CharCodes, run.CharByteLengths, run);
                }
                else
                {
                    GetTextState().AdvanceTextPosition(-array.GetDouble(i, 0d) * textScale / 1000d, run.IsVertical);
                }
            }
            return;
        }
        throw new Exception(ManifestStrings.ResolveString(-42384522));
    }

    /// <summary>
    /// Glyph ids come from GetYPositions for vertical runs and from MapGlyphIds otherwise, and the
    /// advances come from ScaleToUnits. Each advance is width times size plus word spacing, plus
    /// text leading for code 32 when UsesSpaceCode is set, then times the font-size scale for
    /// horizontal runs. For width 0.5, size 12, spacing 1, leading 2 and scale 0.5, a space
    /// advances (6+1+2)*0.5 = 4.5.
    /// </summary>
    private void ShowGlyphs(List<int> codes, List<int> byteLengths, GlyphRun run)
    {
        List<int> glyphIds = GetApplyPositioning() ? run.IsVertical ? run.GetYPositions(codes) : run.MapGlyphIds(codes, byteLengths) : null;
        List<double> advances = GetApplyPositioning() ? run.ScaleToUnits(glyphIds) : null;
        double total = 0d;
        if (advances != null)
        {
            GraphicsState state = _graphicsStates.Peek();
            for (int i = 0; i < advances.Count; i++)
            {
                double advance = advances[i] * state.GetTextScale() + state.GetWordSpacing();
                // codes and advances are indexed together, so position i in each list refers to
                // the same character code.
                if (run.UsesSpaceCode && codes[i] == 32)
                {
                    advance += state.GetTextLeading();
                }
                if (!run.IsVertical)
                {
                    advance *= state.GetFontSizeScale();
                }
                advances[i] = advance;
                total += advance;
            }
        }
        StringBuilder text = GetCollectText() ? run.MapToChars(codes) : null;
        List<string> strings = GetCollectText() ? run.MapToStrings(codes) : null;
        // Rendered before the text matrix moves, so an override sees the position at the start of
        // the run.
        RenderGlyphRun(codes, byteLengths, glyphIds, advances, total, text, strings, run.IsVertical);
        // Moves the text matrix by the sum of all advances; the sum is zero when positioning is
        // off.
        GetTextState().AdvanceTextPosition(total, run.IsVertical);
    }

    /// <summary>
    /// Forwards everything except the byte lengths to DrawGlyphRun; overriding this method keeps
    /// access to the byte lengths.
    /// </summary>
    internal virtual void RenderGlyphRun(List<int> codes, List<int> byteLengths, List<int> glyphIds, List<double> advances, double totalAdvance, StringBuilder text, List<string> strings, bool vertical)
    {
        DrawGlyphRun(codes, glyphIds, advances, totalAdvance, text, strings, vertical);
    }

    /// <summary>
    /// Does nothing here. Overrides receive null glyph ids and advances when positioning is off,
    /// and null text and strings when text collection is off.
    /// </summary>
    public virtual void DrawGlyphRun(List<int> codes, List<int> glyphIds, List<double> advances, double totalAdvance, StringBuilder text, List<string> strings, bool vertical)
    {
    }
    #endregion

    #region Private Classes

    /// <summary>
    /// The groups of content stream operators.
    /// </summary>
    internal static class OperatorGroups
    {
        /// <summary>
        /// Each list is wrapped in a ReadOnlyCollection, so entries cannot be added or removed. The
        /// strings are resolved once, when the class is initialized. The last entry here uses the
        /// same id as ExecuteOperator's ExtGState branch.
        /// </summary>
        public static readonly IList<string> TextStateOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42046319), ManifestStrings.ResolveString(-42046215), ManifestStrings.ResolveString(-42046239), ManifestStrings.ResolveString(-42046231), ManifestStrings.ResolveString(-42041727), ManifestStrings.ResolveString(-42060229), ManifestStrings.ResolveString(-42037738), ManifestStrings.ResolveString(-42046403) });
        public static readonly IList<string> ClippingOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42045484), ManifestStrings.ResolveString(-42046420), ManifestStrings.ResolveString(-42046428) });
        public static readonly IList<string> PathOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42046445), ManifestStrings.ResolveString(-42046357), ManifestStrings.ResolveString(-42046365), ManifestStrings.ResolveString(-42037690), ManifestStrings.ResolveString(-42041368), ManifestStrings.ResolveString(-42046437), ManifestStrings.ResolveString(-42046341) });
        public static readonly IList<string> ColorOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42046378), ManifestStrings.ResolveString(-42046399), ManifestStrings.ResolveString(-42070790), ManifestStrings.ResolveString(-42046375), ManifestStrings.ResolveString(-42055011), ManifestStrings.ResolveString(-42061320), ManifestStrings.ResolveString(-42041719), ManifestStrings.ResolveString(-42061341), ManifestStrings.ResolveString(-42046461) });
        public static readonly IList<string> MarkedContentOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42046352), ManifestStrings.ResolveString(-42046392) });
        public static readonly IList<string> TextBlockOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42046223), ManifestStrings.ResolveString(-42046258) });
        public static readonly IList<string> TextSpacingOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42060279), ManifestStrings.ResolveString(-42060268), ManifestStrings.ResolveString(-42060179), ManifestStrings.ResolveString(-42055019), ManifestStrings.ResolveString(-42046265), ManifestStrings.ResolveString(-42060257), ManifestStrings.ResolveString(-42061348) });
        public static readonly IList<string> TextPositionOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42060223), ManifestStrings.ResolveString(-42060194), ManifestStrings.ResolveString(-42060201), ManifestStrings.ResolveString(-42061327) });
        public static readonly IList<string> TextShowOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42060166), ManifestStrings.ResolveString(-42060173), ManifestStrings.ResolveString(-42053583), ManifestStrings.ResolveString(-42054799) });
        public static readonly IList<string> LineStyleOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42060216), ManifestStrings.ResolveString(-42060116) });
        public static readonly IList<string> PaintOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42045578), ManifestStrings.ResolveString(-42046284), ManifestStrings.ResolveString(-42060123), ManifestStrings.ResolveString(-42046309), ManifestStrings.ResolveString(-42060282), ManifestStrings.ResolveString(-42046323), ManifestStrings.ResolveString(-42045504), ManifestStrings.ResolveString(-42046290), ManifestStrings.ResolveString(-42046273), ManifestStrings.ResolveString(-42046298), ManifestStrings.ResolveString(-42072283), ManifestStrings.ResolveString(-42037650) });
        public static readonly IList<string> ShadingOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42060240) });
        public static readonly IList<string> MarkedPointOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42060110), ManifestStrings.ResolveString(-42008893), ManifestStrings.ResolveString(-42207593) });
        public static readonly IList<string> XObjectOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42046454) });
        public static readonly IList<string> DeviceColorOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42061355), ManifestStrings.ResolveString(-42060254), ManifestStrings.ResolveString(-42060159), ManifestStrings.ResolveString(-42060129), ManifestStrings.ResolveString(-42060149) });
        public static readonly IList<string> InlineImageOperators = new ReadOnlyCollection<string>(new string[] { ManifestStrings.ResolveString(-42061362), ManifestStrings.ResolveString(-42061369) });
    }

    /// <summary>
    /// The text and line matrices of a text object.
    /// </summary>
    internal sealed partial class TextContext
    {
        /// <summary>
        /// The begin branch installs this object as the text matrix, and CreateTextRenderMatrix
        /// prepends it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AffineTransform defaultTextMatrix;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AffineTransform defaultLineMatrix;

        /// <summary>
        /// CreateTextRenderMatrix returns this instance and overwrites it on every call, so the
        /// result must be used before the next call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AffineTransform positionScratch;

        /// <summary>
        /// Scratch translation overwritten by each AdvanceTextPosition call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AffineTransform offsetMatrix;

        private AffineTransform _textMatrix;
        private AffineTransform _lineMatrix;

        /// <summary>
        /// Both matrices stay null until the begin branch of ExecuteOperator installs the default
        /// instances.
        /// </summary>
        public TextContext()
        {
            defaultTextMatrix = new AffineTransform();
            defaultLineMatrix = new AffineTransform();
            positionScratch = new AffineTransform();
            offsetMatrix = new AffineTransform();
            this.SetTextMatrix(null);
            this.SetLineMatrix(null);
        }

        /// <summary>
        /// Clones every matrix, so changes inside a form do not reach the saved context. The
        /// clone's text matrix and default text matrix are separate objects even when they were one
        /// object in the source; the next begin branch ties them together again.
        /// </summary>
        public TextContext Clone()
        {
            TextContext ret = new TextContext();
            ret.defaultTextMatrix = this.defaultTextMatrix != null ? this.defaultTextMatrix.Clone() : null;
            ret.defaultLineMatrix = this.defaultLineMatrix != null ? this.defaultLineMatrix.Clone() : null;
            ret.positionScratch = this.positionScratch != null ? this.positionScratch.Clone() : null;
            ret.offsetMatrix = this.offsetMatrix != null ? this.offsetMatrix.Clone() : null;
            ret.SetTextMatrix(this.GetTextMatrix() != null ? this.GetTextMatrix().Clone() : null);
            ret.SetLineMatrix(this.GetLineMatrix() != null ? this.GetLineMatrix().Clone() : null);
            return ret;
        }

        public AffineTransform GetTextMatrix()
        {
            return _textMatrix;
        }

        public void SetTextMatrix(AffineTransform textMatrix)
        {
            _textMatrix = textMatrix;
        }

        public AffineTransform GetLineMatrix()
        {
            return _lineMatrix;
        }

        public void SetLineMatrix(AffineTransform lineMatrix)
        {
            _lineMatrix = lineMatrix;
        }

        /// <summary>
        /// Fills the scratch with x scale = size × font-size scale, y scale = size, and y offset =
        /// point size, then prepends the default text matrix and the top state's matrix. With size
        /// 12, scale 0.5 and point size 3, the elements before prepending are (6, 0, 0, 12, 0, 3).
        /// </summary>
        public AffineTransform CreateTextRenderMatrix(GraphicsState state)
        {
            positionScratch.SetElements(state.GetTextScale() * state.GetFontSizeScale(), 0d, 0d, state.GetTextScale(), 0d, state.GetPointSize());
            positionScratch.Prepend(defaultTextMatrix);
            positionScratch.Prepend(state.GetPathBuffer());
            return positionScratch;
        }

        /// <summary>
        /// Appends a translation by distance along x, or by minus distance along y for vertical
        /// text, and returns the change in element 4 or 5 of the text matrix. Throws when the text
        /// matrix is null, which is the case after the end branch.
        /// </summary>
        public double AdvanceTextPosition(double distance, bool vertical)
        {
            offsetMatrix.SetElements(1d, 0d, 0d, 1d, vertical ? 0d : distance, vertical ? -distance : 0d);
            double before = GetTextMatrix().Values[vertical ? 5 : 4];
            GetTextMatrix().AppendTransform(offsetMatrix);
            return GetTextMatrix().Values[vertical ? 5 : 4] - before;
        }
    }

    /// <summary>
    /// The graphics state of a content stream.
    /// </summary>
    internal sealed partial class GraphicsState
    {
        private string _strokeColorSpace;
        private string _fillColorSpace;
        private double[] _strokeColorComponents;
        private string _strokePatternName;
        private double[] _fillColorComponents;
        private string _fillPatternName;
        private double _lineWidth;
        private Alignment _lineCap;
        private Direction _lineJoin;
        private double _miterLimit;
        private double[] _dashArray;
        private double _dashPhase;
        private RenderingIntent2 _renderingIntent;
        private double _flatness;
        private double _smoothness;
        private bool _strokeAdjust;
        private BlendMode2[] _extGStates;
        private Atom _softMask;
        private bool _fillOverprint;
        private bool _strokeOverprint;
        private int _textRenderMode;
        private Atom _colorSpaceRef;
        private Atom _patternRef;
        private Atom _shadingRef;
        private Atom _xObjectRef;
        private double _horizontalScaling;
        private double _characterSpacing;
        private bool _textKnockout;
        private double[] _fillOperands;
        private double[] _strokeOperands;
        private double _wordSpacing;
        private double _textLeading;
        private double _fontSizeScale;
        private double _textRise;
        private string _textString;
        private double _textScale;
        private Justification _textRenderHint;
        private double _pointSize;
        private bool _isMarkedContent;

        /// <summary>
        /// The state's own matrix, exposed through GetPathBuffer. Clone gives each copy its own
        /// instance so appends stay local.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AffineTransform _matrix = new AffineTransform();

        /// <summary>
        /// Sets the starting values: a single zero for each set of color components and for the
        /// dash array, line width 1, miter limit 10, and an empty font name. That empty name makes
        /// ShowText reject text shown before any font is selected.
        /// </summary>
        public GraphicsState()
        {
            SetStrokeColorSpace(ManifestStrings.ResolveString(-42045617));
            SetFillColorSpace(ManifestStrings.ResolveString(-42045617));
            SetStrokeColorComponents(new double[1]);
            SetStrokePatternName(null);
            SetFillColorComponents(new double[1]);
            SetFillPatternName(null);
            SetLineWidth(1d);
            SetLineCap(default(Alignment));
            SetLineJoin(default(Direction));
            SetMiterLimit(10d);
            SetDashArray(new double[1]);
            SetDashPhase(0d);
            SetRenderingIntent(RenderingIntent2.RelativeColorimetric);
            SetFlatness(1d);
            SetSmoothness(0d);
            SetStrokeAdjust(false);
            SetExtGStates(null);
            SetSoftMask(null);
            SetFillOverprint(false);
            SetStrokeOverprint(false);
            SetTextRenderMode(0);
            SetColorSpaceRef(null);
            SetPatternRef(null);
            SetShadingRef(null);
            SetXObjectRef(null);
            SetHorizontalScaling(1d);
            SetCharacterSpacing(1d);
            SetTextKnockout(false);
            SetFillOperands(null);
            SetStrokeOperands(null);
            SetWordSpacing(0d);
            SetTextLeading(0d);
            SetFontSizeScale(1d);
            SetTextRise(0d);
            SetTextString(string.Empty);
            SetTextScale(0d);
            SetTextRenderHint(default(Justification));
            SetPointSize(0d);
            SetIsMarkedContent(true);
        }

        /// <summary>
        /// MemberwiseClone shares the arrays and atoms between the copy and the original, and only
        /// the matrix is duplicated. The setters replace arrays rather than writing into them, so a
        /// change made through the copy's setters does not reach the original.
        /// </summary>
        public GraphicsState Clone()
        {
            GraphicsState copy = (GraphicsState)MemberwiseClone();
            copy._matrix = new AffineTransform(_matrix.Values);
            return copy;
        }

        public AffineTransform GetPathBuffer()
        {
            return _matrix;
        }

        public string GetStrokeColorSpace()
        {
            return _strokeColorSpace;
        }

        public void SetStrokeColorSpace(string value)
        {
            _strokeColorSpace = value;
        }

        public string GetFillColorSpace()
        {
            return _fillColorSpace;
        }

        public void SetFillColorSpace(string value)
        {
            _fillColorSpace = value;
        }

        public double[] GetStrokeColorComponents()
        {
            return _strokeColorComponents;
        }

        public void SetStrokeColorComponents(double[] value)
        {
            _strokeColorComponents = value;
        }

        public string GetStrokePatternName()
        {
            return _strokePatternName;
        }

        public void SetStrokePatternName(string value)
        {
            _strokePatternName = value;
        }

        public double[] GetFillColorComponents()
        {
            return _fillColorComponents;
        }

        public void SetFillColorComponents(double[] value)
        {
            _fillColorComponents = value;
        }

        public string GetFillPatternName()
        {
            return _fillPatternName;
        }

        public void SetFillPatternName(string value)
        {
            _fillPatternName = value;
        }

        public double GetLineWidth()
        {
            return _lineWidth;
        }

        public void SetLineWidth(double value)
        {
            _lineWidth = value;
        }

        public Alignment GetLineCap()
        {
            return _lineCap;
        }

        public void SetLineCap(Alignment value)
        {
            _lineCap = value;
        }

        public Direction GetLineJoin()
        {
            return _lineJoin;
        }

        public void SetLineJoin(Direction value)
        {
            _lineJoin = value;
        }

        public double GetMiterLimit()
        {
            return _miterLimit;
        }

        public void SetMiterLimit(double value)
        {
            _miterLimit = value;
        }

        public double[] GetDashArray()
        {
            return _dashArray;
        }

        public void SetDashArray(double[] value)
        {
            _dashArray = value;
        }

        public double GetDashPhase()
        {
            return _dashPhase;
        }

        public void SetDashPhase(double value)
        {
            _dashPhase = value;
        }

        public RenderingIntent2 GetRenderingIntent()
        {
            return _renderingIntent;
        }

        public void SetRenderingIntent(RenderingIntent2 value)
        {
            _renderingIntent = value;
        }

        public double GetFlatness()
        {
            return _flatness;
        }

        public void SetFlatness(double value)
        {
            _flatness = value;
        }

        public double GetSmoothness()
        {
            return _smoothness;
        }

        public void SetSmoothness(double value)
        {
            _smoothness = value;
        }

        public bool GetStrokeAdjust()
        {
            return _strokeAdjust;
        }

        public void SetStrokeAdjust(bool value)
        {
            _strokeAdjust = value;
        }

        public BlendMode2[] GetExtGStates()
        {
            return _extGStates;
        }

        public void SetExtGStates(BlendMode2[] value)
        {
            _extGStates = value;
        }

        public Atom GetSoftMask()
        {
            return _softMask;
        }

        public void SetSoftMask(Atom value)
        {
            _softMask = value;
        }

        public bool GetFillOverprint()
        {
            return _fillOverprint;
        }

        public void SetFillOverprint(bool value)
        {
            _fillOverprint = value;
        }

        public bool GetStrokeOverprint()
        {
            return _strokeOverprint;
        }

        public void SetStrokeOverprint(bool value)
        {
            _strokeOverprint = value;
        }

        public int GetTextRenderMode()
        {
            return _textRenderMode;
        }

        public void SetTextRenderMode(int value)
        {
            _textRenderMode = value;
        }

        public Atom GetColorSpaceRef()
        {
            return _colorSpaceRef;
        }

        public void SetColorSpaceRef(Atom value)
        {
            _colorSpaceRef = value;
        }

        public Atom GetPatternRef()
        {
            return _patternRef;
        }

        public void SetPatternRef(Atom value)
        {
            _patternRef = value;
        }

        public Atom GetShadingRef()
        {
            return _shadingRef;
        }

        public void SetShadingRef(Atom value)
        {
            _shadingRef = value;
        }

        public Atom GetXObjectRef()
        {
            return _xObjectRef;
        }

        public void SetXObjectRef(Atom value)
        {
            _xObjectRef = value;
        }

        public double GetHorizontalScaling()
        {
            return _horizontalScaling;
        }

        public void SetHorizontalScaling(double value)
        {
            _horizontalScaling = value;
        }

        public double GetCharacterSpacing()
        {
            return _characterSpacing;
        }

        public void SetCharacterSpacing(double value)
        {
            _characterSpacing = value;
        }

        public bool GetTextKnockout()
        {
            return _textKnockout;
        }

        public void SetTextKnockout(bool value)
        {
            _textKnockout = value;
        }

        public double[] GetFillOperands()
        {
            return _fillOperands;
        }

        public void SetFillOperands(double[] value)
        {
            _fillOperands = value;
        }

        public double[] GetStrokeOperands()
        {
            return _strokeOperands;
        }

        public void SetStrokeOperands(double[] value)
        {
            _strokeOperands = value;
        }

        public double GetWordSpacing()
        {
            return _wordSpacing;
        }

        public void SetWordSpacing(double value)
        {
            _wordSpacing = value;
        }

        public double GetTextLeading()
        {
            return _textLeading;
        }

        public void SetTextLeading(double value)
        {
            _textLeading = value;
        }

        public double GetFontSizeScale()
        {
            return _fontSizeScale;
        }

        public void SetFontSizeScale(double value)
        {
            _fontSizeScale = value;
        }

        public double GetTextRise()
        {
            return _textRise;
        }

        public void SetTextRise(double value)
        {
            _textRise = value;
        }

        public string GetTextString()
        {
            return _textString;
        }

        public void SetTextString(string value)
        {
            _textString = value;
        }

        public double GetTextScale()
        {
            return _textScale;
        }

        public void SetTextScale(double value)
        {
            _textScale = value;
        }

        public Justification GetTextRenderHint()
        {
            return _textRenderHint;
        }

        public void SetTextRenderHint(Justification value)
        {
            _textRenderHint = value;
        }

        public double GetPointSize()
        {
            return _pointSize;
        }

        public void SetPointSize(double value)
        {
            _pointSize = value;
        }

        public bool GetIsMarkedContent()
        {
            return _isMarkedContent;
        }

        public void SetIsMarkedContent(bool value)
        {
            _isMarkedContent = value;
        }
    }
    #endregion
}
