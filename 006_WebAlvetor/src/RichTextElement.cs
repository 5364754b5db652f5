/*
 * A text element that keeps its content as markup or as plain text, with an options flag saying
 * which form is authoritative; the other form is derived lazily and cached, and each setter drops
 * the stale form. Content can be bound to a named script variable: BuildElement reads it in
 * through LinkResolver and BuildSimpleElement writes it back through ElementFactory. MeasureText
 * sizes the text from the scanner's glyph advance table in outline mode, else with System.Drawing.
 * Layout bounds, hit tests and line enumeration build on that measurement and on stored bounds
 * kept at twenty times the reported units.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

internal sealed partial class RichTextElement : ElementBinding {
	/// <summary>
	/// Both patterns are compiled once for the type; Singleline makes '.' match newlines too, and
	/// CultureInvariant keeps any case-insensitive matching independent of the current culture.
	/// </summary>
	static RichTextElement() {
		EntityPattern = new Regex(ManifestStrings.ResolveString(-42056042), RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		FontTagPattern = new Regex(ManifestStrings.ResolveString(-42055898), RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
	}

	public RichTextElement(AtomBase atom, NamedChildContainer container, Expression2.ScriptObject scriptObject, FieldBinding binding)
		: base(atom, container, scriptObject) {
		// Copies layout and format settings from the binding; caption, weight, slant and size are
		// set only when the binding supplies a scanner, and are left unset here otherwise.
		this._document = binding.Owner;
		this._bounds = new Rectangle2(binding.Operand);
		this._options = binding.Context;
		this._format = new Expression2.FontObject(true);
		ScannerBase scanner = binding.Scope;
		if (scanner != null) {
			this._scanner = scanner;
			this._format.SetCaption(scanner.Text);
			this._format.SetIsBold(scanner.Source.IsBold());
			this._format.SetIsItalic(scanner.Source.IsItalic());
			this._format.SetFontSize(binding.OperandKind);
		}
		this._format.SetColor(binding.Color);
		this._format.SetAlignment(binding.Style);
		this._format.SetMarginLeft(binding.LeftMargin);
		// The format's top-margin, right-margin and padding slots are filled from the binding's
		// RightMargin, Indent and Leading; MeasureText and GetLines read the top-margin slot as a
		// second horizontal inset.
		this._format.SetMarginTop(binding.RightMargin);
		this._format.SetMarginRight(binding.Indent);
		this._format.SetPadding(binding.Leading);

		// A non-positive SourceKind means no fixed width, stored as null.
		this._fixedWidth = (binding.SourceKind <= 0) ? null : binding.SourceKind;

		this._measureDirty = this._options.GetBorder();
		this._foreground = Color32.White();
		this._background = Color32.Black();
		// Auto-size selects Left, otherwise None; None makes sizing, layout and hit testing use
		// the stored bounds without measuring any text.
		this._alignment = this._options.GetAutoSize() ? TextAlign.Left : TextAlign.None;

		this._variableName = binding.VariableName;
		// The initial text is taken as markup or plain text according to the html flag, leaving
		// the other form to be derived on demand.
		if (this._options.GetHtml()) {
			this._markupText = binding.InitialText;
		} else {
			this._plainText = binding.InitialText;
		}
	}

	public override ScriptDocument GetStyle() {
		return this._document;
	}

	/// <summary>
	/// With alignment None the stored width is divided by 20 and nothing is evaluated; otherwise
	/// the text is measured at scale 20, and a non-null return comes with a width of zero because
	/// measurement could not finish.
	/// </summary>
	public override Expression2 GetWidth(Evaluator2 evaluator, out double width) {
		if (this._alignment == TextAlign.None) {
			width = this._bounds.Width / 20.0;
			return null;
		}
		double height;
		return this.Measure(evaluator, 20, out width, out height);
	}

	/// <summary>
	/// Follows the same rules as GetWidth, for the height.
	/// </summary>
	public override Expression2 GetHeight(Evaluator2 evaluator, out double height) {
		if (this._alignment == TextAlign.None) {
			height = this._bounds.Height / 20.0;
			return null;
		}
		double width;
		return this.Measure(evaluator, 20, out width, out height);
	}

	public Rectangle2 GetRawBounds() {
		return this._bounds;
	}

	/// <summary>
	/// Counts characters of the plain form, converting from markup first when needed; no text gives
	/// 0.
	/// </summary>
	public int GetTextLength() {
		string text = this.GetPlainText();
		if (text != null) {
			return text.Length;
		}
		return 0;
	}

	public double? GetFixedWidth() {
		return this._fixedWidth;
	}

	public void SetFixedWidth(double? width) {
		this._fixedWidth = width;
	}

	/// <summary>
	/// These flag accessors map onto option flags with other names: wrapped uses the password flag,
	/// scaled the multiline flag, line-breakable the word-wrap flag that MeasureText uses to wrap,
	/// and markup-enabled the outline flag that selects the glyph-table measuring path.
	/// </summary>
	public bool IsWrapped() {
		return this._options.GetPassword();
	}

	public void SetWrapped(bool value) {
		this._options.SetPassword(value);
	}

	public bool IsScaled() {
		return this._options.GetMultiline();
	}

	public void SetScaled(bool value) {
		this._options.SetMultiline(value);
	}

	public bool IsLineBreakable() {
		return this._options.GetWordWrap();
	}

	public void SetLineBreakable(bool value) {
		this._options.SetWordWrap(value);
	}

	public bool IsMarkupEnabled() {
		return this._options.GetUseOutlines();
	}

	public void SetMarkupEnabled(bool value) {
		this._options.SetUseOutlines(value);
	}

	public bool IsRawMode() {
		return this._options.GetHtml();
	}

	/// <summary>
	/// Leaving html mode first derives the plain text so the content survives dropping the markup;
	/// entering it needs no conversion because GetMarkupText encodes the plain text when first
	/// asked.
	/// </summary>
	public void SetRawMode(bool value) {
		if (value == this._options.GetHtml()) {
			return;
		}
		if (!value) {
			string text = this.GetPlainText();
			if (this._plainText == null) {
				this._plainText = text;
			}
			this._markupText = null;
		}
		this._options.SetHtml(value);
	}

	/// <summary>
	/// Set from the border flag in the constructor and otherwise changed only through
	/// SetMeasureDirty in this class.
	/// </summary>
	public bool IsMeasureDirty() {
		return this._measureDirty;
	}

	public void SetMeasureDirty(bool value) {
		this._measureDirty = value;
	}

	public Color32 GetForeground() {
		return this._foreground;
	}

	public void SetForeground(Color32 color) {
		this._foreground = color;
	}

	/// <summary>
	/// Editable maps to the border flag and, below, underlined maps to the no-select flag.
	/// </summary>
	public bool IsEditable2() {
		return this._options.GetBorder();
	}

	public void SetEditable(bool value) {
		this._options.SetBorder(value);
	}

	public Color32 GetBackground() {
		return this._background;
	}

	public void SetBackground(Color32 color) {
		this._background = color;
	}

	public bool IsUnderlined() {
		return this._options.GetNoSelect();
	}

	public void SetUnderlined(bool value) {
		this._options.SetNoSelect(value);
	}

	public TextAlign GetAlignment() {
		return this._alignment;
	}

	public void SetAlignment(TextAlign alignment) {
		this._alignment = alignment;
	}

	/// <summary>
	/// The source text accessors read and write the bound variable name, not the displayed text.
	/// </summary>
	public string GetSourceText() {
		return this._variableName;
	}

	public void SetSourceText(string name) {
		this._variableName = name;
	}

	/// <summary>
	/// The markup accessors get and set the scanner whose buffer, advance table and kerning records
	/// drive glyph measuring and line enumeration.
	/// </summary>
	public ScannerBase GetMarkup() {
		return this._scanner;
	}

	public void SetMarkup(ScannerBase scanner) {
		this._scanner = scanner;
	}

	public Expression2.FontObject GetFormat() {
		return this._format;
	}

	/// <summary>
	/// Derives markup by HTML-encoding the plain text the first time markup is requested and caches
	/// it; with neither form set the result is null.
	/// </summary>
	public string GetMarkupText() {
		if (this._markupText == null && this._plainText != null) {
			this._markupText = UrlCodec.HtmlEncode(this._plainText, false);
		}
		return this._markupText;
	}

	/// <summary>
	/// Markup becomes authoritative: the plain form and the parsed paragraph alignment are cleared
	/// so both are rebuilt from the new markup.
	/// </summary>
	public void SetMarkupText(string text) {
		this._markupText = text;
		this._plainText = null;
		this._options.SetHtml(true);
		this._paragraphAlign = default(ParagraphAlign?);
	}

	public string GetPlainText() {
		this.EnsurePlainText();
		return this._plainText;
	}

	/// <summary>
	/// Plain text becomes authoritative, and cached markup and paragraph alignment are dropped.
	/// </summary>
	public void SetPlainText(string text) {
		this._markupText = null;
		this._plainText = text;
		this._options.SetHtml(false);
		this._paragraphAlign = default(ParagraphAlign?);
	}

	/// <summary>
	/// Paragraph alignment is parsed only while converting markup to plain text, so conversion runs
	/// first; without a parsed value the format's alignment is returned.
	/// </summary>
	public ParagraphAlign? GetFontFamilyOverride() {
		this.EnsurePlainText();
		if (!this._paragraphAlign.HasValue) {
			return this._format.GetAlignment();
		}
		return this._paragraphAlign;
	}

	/// <summary>
	/// Returns the start index of the next token and advances pos past it, or returns -1 at end of
	/// text. "/", "/&gt;", "&lt;", "&lt;/", "=" and "&gt;" are their own tokens. A quoted value
	/// runs up to and past its closing quote; an unclosed quote runs to the end. Any other
	/// run stops at whitespace or one of these characters.
	/// </summary>
	private static int NextToken(string text, ref int pos) {
		// Leading whitespace is skipped by this loop. Example: for '<p a="b">' successive calls
		// return the starts of '<', 'p', 'a', '=', '"b"' and '>', then -1.
		while (pos < text.Length) {
			if (!Utilities.IsUnicodeSpace(text[pos])) {
				int result = pos;
				switch (text[pos]) {
				case '/':
					pos++;
					if (pos < text.Length && text[pos] == '>') {
						pos++;
					}
					return result;
				case '"':
					pos = text.IndexOf('"', pos + 1);
					if (pos < 0) {
						pos = text.Length;
					} else {
						pos++;
					}
					return result;
				case '<':
					pos++;
					if (pos < text.Length && text[pos] == '/') {
						pos++;
					}
					return result;
				case '=':
				case '>':
					pos++;
					return result;
				case '\'':
					pos = text.IndexOf('\'', pos + 1);
					if (pos < 0) {
						pos = text.Length;
					} else {
						pos++;
					}
					return result;
				}
				do {
					if (Utilities.IsUnicodeSpace(text[pos])) {
						return result;
					}
					switch (text[pos]) {
					case '/':
					case '<':
					case '=':
					case '>':
					case '"':
					case '\'':
						return result;
					}
					pos++;
				} while (pos < text.Length);
				return result;
			}
			pos++;
		}
		return -1;
	}

	/// <summary>
	/// The length of the range alone picks the one fixed string to compare against, ignoring case;
	/// any other length or a mismatch gives null.
	/// </summary>
	private static ParagraphAlign? ParseAlign(string text, int start, int end) {
		switch (end - start) {
		case 4:
			if (string.Compare(text, start, ManifestStrings.ResolveString(-42042246), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
				return ParagraphAlign.Left;
			}
			break;
		case 5:
			if (string.Compare(text, start, ManifestStrings.ResolveString(-42042289), 0, 5, StringComparison.OrdinalIgnoreCase) == 0) {
				return ParagraphAlign.Right;
			}
			break;
		case 6:
			if (string.Compare(text, start, ManifestStrings.ResolveString(-42057009), 0, 6, StringComparison.OrdinalIgnoreCase) == 0) {
				return ParagraphAlign.Center;
			}
			break;
		case 7:
			if (string.Compare(text, start, ManifestStrings.ResolveString(-42057683), 0, 7, StringComparison.OrdinalIgnoreCase) == 0) {
				return ParagraphAlign.Justify;
			}
			break;
		}
		return null;
	}

	/// <summary>
	/// Builds the plain form from markup; an existing plain form or absent markup leaves everything
	/// as it is.
	/// </summary>
	private void EnsurePlainText() {
		if (this._plainText != null || this._markupText == null) {
			return;
		}
		int pos = 0;
		// Alignment scanning runs only when the markup opens with a lone '<' token (not '</')
		// followed by a one-character 'p' token; the check is case-sensitive, so a leading '<P'
		// skips it.
		int start = RichTextElement.NextToken(this._markupText, ref pos);
		if (start >= 0) {
			start = (pos - start != 1 || this._markupText[start] != '<') ? -1 : RichTextElement.NextToken(this._markupText, ref pos);
		}
		if (start >= 0) {
			start = (pos - start != 1 || this._markupText[start] != 'p') ? -1 : RichTextElement.NextToken(this._markupText, ref pos);
		}
		if (start >= 0) {
			// state 0 is idle, 1 follows the five-character attribute name that matches the
			// resolved string, and 2 follows '=' after that name; inAlign records that the name
			// was seen.
			int state = 0;
			bool inAlign = false;
			do {
				switch (this._markupText[start]) {
				case '=':
					if (state == 1) {
						state = 2;
					} else {
						state = 0;
						inAlign = false;
					}
					break;
				case '"':
				case '\'':
					// A quoted value is taken only right after the name and '=', and must be
					// longer than the lone quote; a closed 7-character token such as 'abcde' in
					// quotes yields a 5-character range.
					if (inAlign && state == 2 && pos > start + 1) {
						// A value token from NextToken includes its closing quote when present, so
						// pos-1 is used only when that character is the same quote. This lets an
						// unclosed value still parse.
						int end = (this._markupText[pos - 1] == this._markupText[start]) ? pos - 1 : pos;
						this._paragraphAlign = RichTextElement.ParseAlign(this._markupText, start + 1, end);
						pos = this._markupText.Length;
					} else {
						state = 0;
						inAlign = false;
					}
					break;
				case '/':
				case '<':
				case '>':
					// '/', '<' or '>' ends the tag, so scanning stops; setting pos to the text
					// length makes the next NextToken call return -1.
					pos = this._markupText.Length;
					break;
				default:
					// An unquoted value runs up to the next whitespace or special character and is
					// parsed as it stands.
					if (state == 2 && inAlign) {
						this._paragraphAlign = RichTextElement.ParseAlign(this._markupText, start, pos);
						pos = this._markupText.Length;
					} else if (state != 2 && pos - start == 5 && string.Compare(this._markupText, start, ManifestStrings.ResolveString(-42055065), 0, 5, StringComparison.OrdinalIgnoreCase) == 0) {
						inAlign = true;
						state = 1;
					} else {
						state = 0;
						inAlign = false;
					}
					break;
				}
				start = RichTextElement.NextToken(this._markupText, ref pos);
			} while (start >= 0);
		}
		// A new TagReplacer gives each conversion fresh gap and content tracking; the whole markup
		// is converted whether or not an alignment was found.
		TagReplacer replacer = new TagReplacer();
		this._plainText = RichTextElement.EntityPattern.Replace(this._markupText, new MatchEvaluator(replacer.ReplaceMatch));
	}

	/// <summary>
	/// Re-reads the bound variable into the text fields. An empty variable name returns null and
	/// leaves the text untouched; otherwise both fields are cleared first, so after an undefined
	/// value the element has no text. Whatever RunBlockRange returns is passed back; Render
	/// forwards a non-null value to the evaluator and MeasureText treats it as a measurement that
	/// could not finish.
	/// </summary>
	public Expression2 BuildElement(Evaluator2 evaluator) {
		LinkResolver resolver = new LinkResolver();
		resolver._evaluator = evaluator;
		resolver._element = this;
		if (string.IsNullOrEmpty(this._variableName)) {
			return null;
		}
		this._markupText = null;
		this._plainText = null;
		TileWrapper wrapper;
		NameScope scope;
		// Evaluation runs in the current node's context when there is one, and in the evaluator's
		// own context and scopes otherwise.
		SequenceNode sequence = this.GetCurrentNode();
		if (sequence == null) {
			wrapper = resolver._evaluator.GetContext();
			scope = resolver._evaluator.GetScopes();
		} else {
			wrapper = new TileWrapper(sequence);
			scope = resolver._evaluator.GetScopes().WithWrapper(sequence.GetContext());
		}
		return resolver._evaluator.RunBlockRange(wrapper, scope, null, 0u, 0u, new Evaluator2.EvaluateHandler(resolver.ResolveLink));
	}

	/// <summary>
	/// Chooses the context as BuildElement does, but runs the handler that stores the current text
	/// into the variable and leaves the text fields intact.
	/// </summary>
	public Expression2 BuildSimpleElement(Evaluator2 evaluator) {
		ElementFactory factory = new ElementFactory();
		factory._element = this;
		factory._evaluator = evaluator;
		if (string.IsNullOrEmpty(this._variableName)) {
			return null;
		}
		TileWrapper wrapper;
		NameScope scope;
		SequenceNode sequence = this.GetCurrentNode();
		if (sequence == null) {
			wrapper = factory._evaluator.GetContext();
			scope = factory._evaluator.GetScopes();
		} else {
			wrapper = new TileWrapper(sequence);
			scope = factory._evaluator.GetScopes().WithWrapper(sequence.GetContext());
		}
		return factory._evaluator.RunBlockRange(wrapper, scope, null, 0u, 0u, new Evaluator2.EvaluateHandler(factory.CreateElement));
	}

	public Expression2.DelegateNode GetBreakInfo() {
		return null;
	}

	public void SetBreakInfo(Expression2.DelegateNode node) {
	}

	/// <summary>
	/// Measures at scale 1 so the size is in the units of the stored bounds. Alignment None or an
	/// unfinished measurement falls back to the whole stored rectangle; Right anchors the text to
	/// the bottom-right corner, Center centres it on both axes, and any other value keeps the
	/// top-left corner. Example: X 0, Width 2000, measured width 500 and Center give x 750.
	/// </summary>
	private void GetLayoutBounds(Evaluator2 evaluator, out double x, out double y, out double width, out double height) {
		width = 0.0;
		height = 0.0;
		Expression2 pending = (this._alignment == TextAlign.None) ? null : this.Measure(evaluator, 1, out width, out height);
		if (this._alignment == TextAlign.None || pending != null) {
			x = this._bounds.X;
			y = this._bounds.Y;
			width = this._bounds.Width;
			height = this._bounds.Height;
		} else if (this._alignment == TextAlign.Right) {
			x = this._bounds.X + this._bounds.Width - width;
			y = this._bounds.Y + this._bounds.Height - height;
		} else if (this._alignment == TextAlign.Center) {
			x = this._bounds.X + (this._bounds.Width - width) / 2.0;
			y = this._bounds.Y + (this._bounds.Height - height) / 2.0;
		} else {
			x = this._bounds.X;
			y = this._bounds.Y;
		}
	}

	public override Rectangle2 GetHitResult(Evaluator2 evaluator, AffineMatrix3 matrix) {
		Rectangle2 rect = new Rectangle2();
		this.GetLayoutBounds(evaluator, out rect.X, out rect.Y, out rect.Width, out rect.Height);
		// A matrix maps the rectangle to its transformed bounds; without one the layout rectangle
		// is returned as is.
		if (matrix != null) {
			matrix.GetBounds(rect, out rect.X, out rect.Y, out rect.Width, out rect.Height);
		}
		return rect;
	}

	public override bool HitTest(Evaluator2 evaluator, double x, double y) {
		this.GetLayoutBounds(evaluator, out var left, out var top, out var width, out var height);
		// Left and top edges are inclusive, right and bottom edges exclusive.
		return x >= left && x < left + width && y >= top && y < top + height;
	}

	public override bool HitTest(Evaluator2 evaluator, Rectangle2 rect) {
		double minX;
		// Negative widths or heights are normalised first; for example X 100 with Width -50 gives
		// the span 50 to 100.
		double maxX = rect.X + rect.Width;
		if (rect.X <= maxX) {
			minX = rect.X;
		} else {
			minX = maxX;
			maxX = rect.X;
		}
		double minY;
		double maxY = rect.Y + rect.Height;
		if (rect.Y <= maxY) {
			minY = rect.Y;
		} else {
			minY = maxY;
			maxY = rect.Y;
		}
		this.GetLayoutBounds(evaluator, out var left, out var top, out var width, out var height);
		// Strict comparisons mean rectangles that only touch an edge are not hits.
		return minX < left + width && maxX > left && minY < top + height && maxY > top;
	}

	protected override void SetEnabled(Evaluator2 evaluator, bool hidden) {
		this.Hidden = hidden;
	}

	/// <summary>
	/// Rendering only refreshes the text from the bound variable and hands any non-null result to
	/// the evaluator.
	/// </summary>
	public override void Render(Evaluator2 evaluator) {
		if (string.IsNullOrEmpty(this._variableName)) {
			return;
		}
		Expression2 result = this.BuildElement(evaluator);
		if (result != null) {
			evaluator.HandleValue(result);
		}
	}

	/// <summary>
	/// Reads font face and size from FontTagPattern matches in the markup, in html mode only. The
	/// first face capture wins, as does the first size capture that parses as a positive
	/// invariant-culture number, and scanning stops once both are found. bold and italic are passed
	/// through unchanged.
	/// </summary>
	public void ExtractFontInfo(ref string fontName, ref double fontSize, ref bool bold, ref bool italic) {
		if (!this._options.GetHtml() || this._markupText == null) {
			return;
		}

		string face = null;
		Match match;
		string size = null;
		for (match = RichTextElement.FontTagPattern.Match(this._markupText); match.Success; match = match.NextMatch()) {
			GroupCollection groups = match.Groups;
			CaptureCollection captures;
			if (face == null) {
				captures = groups[ManifestStrings.ResolveString(-42055690)].Captures;
				if (captures.Count > 0) {
					face = captures[0].Value;
				}
			}
			if (size == null) {
				captures = groups[ManifestStrings.ResolveString(-42042284)].Captures;
				if (captures.Count > 0 && double.TryParse(captures[0].Value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out var result) && result > 0.0) {
					// Sizes are stored 20 times larger, so a size capture of 12 sets fontSize to
					// 240; the size is written as soon as it is found, while the face is written
					// only once the scan ends.
					fontSize = result * 20.0;
					size = captures[0].Value;
				}
			}
			if (face != null && size != null) {
				fontName = face;
				return;
			}
		}
		if (face != null) {
			fontName = face;
		}
	}

	private static Expression2 ScaleSize(ILayoutMetrics metrics, int scale, Rectangle2 rect, out double width, out double height) {
		return RichTextElement.ScaleSize(metrics, scale, rect.Width, rect.Height, out width, out height);
	}

	/// <summary>
	/// Without metrics the size is just divided by scale; with metrics the rectangle at the origin
	/// is first mapped through the metrics bounds. Every path returns null, so callers returning
	/// its result report no unfinished evaluation.
	/// </summary>
	private static Expression2 ScaleSize(ILayoutMetrics metrics, int scale, double sourceWidth, double sourceHeight, out double width, out double height) {
		if (metrics == null) {
			if (scale == 1) {
				width = sourceWidth;
				height = sourceHeight;
			} else {
				width = sourceWidth / scale;
				height = sourceHeight / scale;
			}
			return null;
		}
		double left;
		double top;
		metrics.GetBounds().GetBounds(0.0, 0.0, sourceWidth, sourceHeight, out left, out top, out width, out height);
		if (scale != 1) {
			width /= scale;
			height /= scale;
		}
		return null;
	}

	/// <summary>
	/// Sizes are in pixels. An empty name gives the generic serif family; a few names, screened by
	/// length and one character before the full string comparison, map to generic families or to
	/// other resolved family names, and any other name goes straight to the Font constructor.
	/// </summary>
	private static Font CreateFont(string name, double size, FontStyle style) {
		if (string.IsNullOrEmpty(name)) {
			return new Font(FontFamily.GenericSerif, (float)size, style, GraphicsUnit.Pixel);
		}
		switch (name.Length) {
		case 5:
			if (name[1] == 's' && name == ManifestStrings.ResolveString(-42055731)) {
				return new Font(FontFamily.GenericSansSerif, (float)size, style, GraphicsUnit.Pixel);
			}
			if (name[1] == 'ゴ' && name == ManifestStrings.ResolveString(-42055719)) {
				return new Font(ManifestStrings.ResolveString(-42056616), (float)size, style, GraphicsUnit.Pixel);
			}
			break;
		case 6:
			if (name[0] == 'G' && name == ManifestStrings.ResolveString(-42056695)) {
				return new Font(ManifestStrings.ResolveString(-42056616), (float)size, style, GraphicsUnit.Pixel);
			}
			if (name[0] == 'M' && name == ManifestStrings.ResolveString(-42056678)) {
				return new Font(ManifestStrings.ResolveString(-42056519), (float)size, style, GraphicsUnit.Pixel);
			}
			if (name[0] == '_' && name == ManifestStrings.ResolveString(-42056644)) {
				return new Font(FontFamily.GenericSerif, (float)size, style, GraphicsUnit.Pixel);
			}
			break;
		case 3:
			if (name[1] == '明' && name == ManifestStrings.ResolveString(-42056625)) {
				return new Font(ManifestStrings.ResolveString(-42056519), (float)size, style, GraphicsUnit.Pixel);
			}
			if (name[1] == '等' && name == ManifestStrings.ResolveString(-42056590)) {
				return new Font(ManifestStrings.ResolveString(-42056535), (float)size, style, GraphicsUnit.Pixel);
			}
			break;
		case 11:
			if (name == ManifestStrings.ResolveString(-42056658)) {
				return new Font(FontFamily.GenericMonospace, (float)size, style, GraphicsUnit.Pixel);
			}
			break;
		case 20:
			if (name == ManifestStrings.ResolveString(-42056681)) {
				return new Font(ManifestStrings.ResolveString(-42056535), (float)size, style, GraphicsUnit.Pixel);
			}
			break;
		}
		return new Font(name, (float)size, style, GraphicsUnit.Pixel);
	}

	private Expression2 Measure(Evaluator2 evaluator, int scale, out double width, out double height) {
		// Uses the owner's _strokePaint as layout metrics when an owner exists, and always adds
		// the horizontal inset to the width.
		return this.MeasureText(evaluator, (this.Owner == null) ? null : this.Owner._strokePaint, scale, true, out width, out height);
	}

	public Expression2 MeasureText(Evaluator2 evaluator, ILayoutMetrics metrics, int scale, bool includeInset, out double width, out double height) {
		string fontName = null;
		bool bold = this._format.GetIsBold().GetValueOrDefault(false);
		bool italic = this._format.GetIsItalic().GetValueOrDefault(false);
		double fontSize = this._format.GetFontSizeOrDefault();
		// The inset is a fixed 80 plus the left margin plus the top-margin slot, and it joins the
		// width only when includeInset is set; left margin 40 with an empty top-margin slot gives
		// inset 120.
		double margin = 80.0 + this._format.GetMarginLeft().GetValueOrDefault(0.0);
		double inset = margin + this._format.GetMarginTop().GetValueOrDefault(0.0);
		double offset = (includeInset ? inset : 0.0);
		// The glyph-table path needs the outline flag and a scanner with buffer, context and
		// advance table; if any is missing, System.Drawing measurement below is used.
		if (this._options.GetUseOutlines() && this._scanner != null && this._scanner.Buffer != null && this._scanner.Context != null && this._scanner.Context.Offsets != null) {
			// The bound variable is re-read first; a non-null result means the text is not ready,
			// so the size is zero and that result is returned.
			Expression2 pending = this.BuildElement(evaluator);
			if (pending != null) {
				width = 0.0;
				height = 0.0;
				return pending;
			}
			string text = this.GetPlainText();
			if (string.IsNullOrEmpty(text)) {
				return RichTextElement.ScaleSize(metrics, scale, offset, 0.0, out width, out height);
			}
			if (this._options.GetHtml()) {
				this.ExtractFontInfo(ref fontName, ref fontSize, ref bold, ref italic);
			}
			// A near-zero size, or a markup font name that differs from the scanner's font, makes
			// the glyph table unusable, so only the inset is reported.
			if (NumericHelper.IsNearZero(fontSize) || (!string.IsNullOrEmpty(fontName) && !string.IsNullOrEmpty(this._scanner.Text) && fontName != this._scanner.Text)) {
				return RichTextElement.ScaleSize(metrics, scale, offset, 0.0, out width, out height);
			}
			int lines = 1;
			double maxLineWidth = 0.0;
			double lineWidth = 0.0;
			char[] codes = this._scanner.Buffer;
			short[] advances = this._scanner.Context.Offsets;
			double spacing = this._format.GetSpacing().GetValueOrDefault(0.0);
			// '\r', '\r\n' and '\n' each end a line, so 'a\r\nb' has two lines, and a break at the
			// very end still counts an extra empty line. Each found glyph adds its advance plus
			// spacing, and one spacing is taken off when a broken line is compared with the widest
			// so far.
			for (int i = 0; i < text.Length; i++) {
				if (text[i] == '\r') {
					lines++;
					if (i + 1 >= text.Length) {
						break;
					}
					if (lineWidth - spacing > maxLineWidth) {
						maxLineWidth = lineWidth - spacing;
					}
					lineWidth = 0.0;
					if (text[i + 1] == '\n') {
						i++;
					}
				} else if (text[i] == '\n') {
					lines++;
					if (lineWidth - spacing > maxLineWidth) {
						maxLineWidth = lineWidth - spacing;
					}
					lineWidth = 0.0;
				} else {
					// Characters missing from the buffer, or whose index lies beyond the advance
					// table, add no width.
					int glyph = Array.IndexOf(codes, text[i]);
					if (glyph >= 0 && glyph < advances.Length) {
						lineWidth += advances[glyph] + spacing;
					}
				}
			}
			if (lineWidth > maxLineWidth) {
				maxLineWidth = lineWidth;
			}
			return RichTextElement.ScaleSize(metrics, scale, offset + maxLineWidth * fontSize / 1024.0, lines * fontSize + (lines - 1) * this._format.GetPadding().GetValueOrDefault(0.0), out width, out height);
		}
		Expression2 pending2 = this.BuildElement(evaluator);
		if (pending2 != null) {
			width = 0.0;
			height = 0.0;
			return pending2;
		}
		string plain = this.GetPlainText();
		if (string.IsNullOrEmpty(plain)) {
			return RichTextElement.ScaleSize(metrics, scale, offset, 0.0, out width, out height);
		}
		// On this path the face starts as the format caption and may be replaced by a face found
		// in the markup.
		fontName = this._format.GetCaption();
		if (this._options.GetHtml()) {
			this.ExtractFontInfo(ref fontName, ref fontSize, ref bold, ref italic);
		}
		if (NumericHelper.IsNearZero(fontSize)) {
			return RichTextElement.ScaleSize(metrics, scale, offset, 0.0, out width, out height);
		}
		// Bold and italic combine, so both flags give Bold | Italic.
		FontStyle style = FontStyle.Regular;
		if (bold) {
			style = FontStyle.Bold;
		}
		if (italic) {
			style |= FontStyle.Italic;
		}
		Graphics graphics = null;
		Bitmap bitmap = null;
		Font font = null;
		SizeF size;
		try {
			font = RichTextElement.CreateFont(fontName, fontSize, style);
			// A 1x1 bitmap only supplies a Graphics object for measuring; the finally block
			// disposes it, the bitmap and the font on every exit, including the early return for a
			// box that is too narrow.
			bitmap = new Bitmap(1, 1);
			graphics = Graphics.FromImage(bitmap);
			// Without word wrap the text is measured unconstrained; with it, the layout width is
			// the bounds width minus the inset, a box no wider than the inset reports only the
			// inset, and the height limit is 1024 times the font size.
			if (!this._options.GetWordWrap()) {
				size = graphics.MeasureString(plain, font);
			} else {
				if (this._bounds.Width <= inset) {
					return RichTextElement.ScaleSize(metrics, scale, offset, 0.0, out width, out height);
				}
				size = graphics.MeasureString(plain, font, new SizeF((float)(this._bounds.Width - inset), (float)(1024.0 * fontSize)));
			}
		} finally {
			if (graphics != null) {
				graphics.Dispose();
			}
			if (bitmap != null) {
				bitmap.Dispose();
			}
			if (font != null) {
				font.Dispose();
			}
		}

		return RichTextElement.ScaleSize(metrics, scale, offset + size.Width, size.Height, out width, out height);
	}

	/// <summary>
	/// Returns null unless the scanner has a buffer and a context. The width limit is the bounds
	/// width minus the left-margin and top-margin slots, and missing text is enumerated as an empty
	/// string.
	/// </summary>
	public IEnumerator<IEnumerable<TextRun.GlyphEntry>> GetLines() {
		if (this._scanner == null || this._scanner.Buffer == null || this._scanner.Context == null) {
			return null;
		}
		double maxWidth = this._bounds.Width - this._format.GetMarginLeft().GetValueOrDefault(0.0) - this._format.GetMarginTop().GetValueOrDefault(0.0);
		return new LineEnumerator(this._scanner, this.GetPlainText() ?? string.Empty, maxWidth);
	}

	/// <summary>
	/// Fills ascent, descent, width and height; empty text leaves metrics untouched. Any exception
	/// ends the method quietly, which can leave ascent and descent written while width and height
	/// are not.
	/// </summary>
	public static void MeasureInto(string text, int? wrapWidth, string fontName, double size, FontStyle style, ref FontMetrics metrics) {
		if (string.IsNullOrEmpty(text)) {
			return;
		}
		Graphics graphics = null;
		Bitmap bitmap = null;
		Font font = null;
		try {
			font = RichTextElement.CreateFont(fontName, size, style);
			// unit turns design units into the output scale: size 240 with line spacing 2000 and
			// cell ascent 1600 gives unit 0.006 and ascent 9.6.
			double unit = size / (20 * font.FontFamily.GetLineSpacing(style));
			metrics.Ascent = unit * font.FontFamily.GetCellAscent(style);
			metrics.Descent = unit * font.FontFamily.GetCellDescent(style);
			bitmap = new Bitmap(1, 1);
			graphics = Graphics.FromImage(bitmap);
			// The wrap width is multiplied by 20 for measuring, and the measured size is divided
			// by 20 on the way out.
			SizeF measured = (!wrapWidth.HasValue) ? graphics.MeasureString(text, font) : graphics.MeasureString(text, font, wrapWidth.Value * 20);
			metrics.Width = measured.Width / 20.0;
			metrics.Height = measured.Height / 20.0;
		} catch {
			return;
		} finally {
			if (graphics != null) {
				graphics.Dispose();
			}
			if (bitmap != null) {
				bitmap.Dispose();
			}
			if (font != null) {
				font.Dispose();
			}
		}
	}

	/// <summary>
	/// Maps an entity name to its replacement string. The hash only narrows the choice; the name
	/// must also equal the case's resolved key string, so a colliding name returns null, as does
	/// any name with no case.
	/// </summary>
	private static string LookupEntity(string name) {
		int key;
		int value;
		// Each case pairs the id of the expected name with the id of its replacement.
		switch (SpanHelpers.ComputeFnv1aHash(name)) {
		case 15673023u: key = -42050834; value = -42053207; break;
		case 24843125u: key = -42051506; value = -42051911; break;
		case 30871156u: key = -42049623; value = -42052385; break;
		case 41178555u: key = -42052974; value = -42063010; break;
		case 44511308u: key = -42052794; value = -42063833; break;
		case 55079499u: key = -42051182; value = -42051759; break;
		case 55276444u: key = -42049665; value = -42052357; break;
		case 83292260u: key = -42056320; value = -42053407; break;
		case 100069879u: key = -42056267; value = -42053399; break;
		case 116847498u: key = -42056229; value = -42053423; break;
		case 122890012u: key = -42050778; value = -42053223; break;
		case 145598445u: key = -42050963; value = -42053351; break;
		case 170125704u: key = -42050692; value = -42053175; break;
		case 176386185u: key = -42049880; value = -42052553; break;
		case 177132754u: key = -42051424; value = -42051967; break;
		case 229041058u: key = -42051224; value = -42051831; break;
		case 237617427u: key = -42052943; value = -42062989; break;
		case 254395046u: key = -42052977; value = -42063032; break;
		case 256276382u: key = -42050509; value = -42052288; break;
		case 285000474u: key = -42051437; value = -42051871; break;
		case 291089433u: key = -42053587; value = -42063704; break;
		case 314894352u: key = -42050687; value = -42052047; break;
		case 375487463u: key = -42051090; value = -42051666; break;
		case 413646574u: key = -42053064; value = -42063161; break;
		case 420687567u: key = -42050626; value = -42052063; break;
		case 428371461u: key = -42052825; value = -42062954; break;
		case 447191612u: key = -42049921; value = -42051629; break;
		case 456138012u: key = -42053076; value = -42063154; break;
		case 456445850u: key = -42050228; value = -42063284; break;
		case 489134617u: key = -42056571; value = -42053575; break;
		case 543192134u: key = -42051548; value = -42051983; break;
		case 555037095u: key = -42051213; value = -42051815; break;
		case 586105328u: key = -42051297; value = -42051791; break;
		case 593854809u: key = -42051536; value = -42052023; break;
		case 642754387u: key = -42050175; value = -42063178; break;
		case 699505802u: key = -42056331; value = -42053447; break;
		case 706395130u: key = -42049988; value = -42051607; break;
		case 735246240u: key = -42051493; value = -42051919; break;
		case 739554168u: key = -42049722; value = -42052407; break;
		case 746208031u: key = -42051481; value = -42051927; break;
		case 757987505u: key = -42051282; value = -42051887; break;
		case 759668724u: key = -42050517; value = -42052238; break;
		case 769611340u: key = -42050643; value = -42052055; break;
		case 776067221u: key = -42050831; value = -42053191; break;
		case 777663480u: key = -42049590; value = -42052329; break;
		case 804990920u: key = -42049902; value = -42052512; break;
		case 805341721u: key = -42050885; value = -42053303; break;
		case 833142318u: key = -42056501; value = -42053615; break;
		case 873028629u: key = -42056494; value = -42053535; break;
		case 886191409u: key = -42056423; value = -42053543; break;
		case 894293798u: key = -42050103; value = -42063133; break;
		case 897475096u: key = -42050946; value = -42053359; break;
		case 911451239u: key = -42053055; value = -42063073; break;
		case 916630935u: key = -42050323; value = -42052133; break;
		case 921241078u: key = -42051056; value = -42053375; break;
		case 980664189u: key = -42053068; value = -42063140; break;
		case 1008758233u: key = -42052856; value = -42062876; break;
		case 1023147713u: key = -42051087; value = -42051652; break;
		case 1052879335u: key = -42050807; value = -42053143; break;
		case 1059351376u: key = -42052768; value = -42062888; break;
		case 1096197258u: key = -42056402; value = -42053511; break;
		case 1129895239u: key = -42052955; value = -42062982; break;
		case 1140098453u: key = -42056359; value = -42053495; break;
		case 1206293804u: key = -42049943; value = -42051635; break;
		case 1207971090u: key = -42049975; value = -42052568; break;
		case 1209251018u: key = -42049946; value = -42051622; break;
		case 1211516684u: key = -42049687; value = -42052459; break;
		case 1213090802u: key = -42049719; value = -42052368; break;
		case 1214473898u: key = -42049690; value = -42052382; break;
		case 1239737675u: key = -42050997; value = -42053271; break;
		case 1246847650u: key = -42052611; value = -42063756; break;
		case 1260422518u: key = -42056473; value = -42053631; break;
		case 1268723927u: key = -42056389; value = -42053519; break;
		case 1278332970u: key = -42052813; value = -42062865; break;
		case 1289912527u: key = -42056505; value = -42053527; break;
		case 1309301666u: key = -42050542; value = -42052177; break;
		case 1318282787u: key = -42050219; value = -42063278; break;
		case 1333790158u: key = -42051328; value = -42051783; break;
		case 1362521689u: key = -42050192; value = -42063241; break;
		case 1370185331u: key = -42050849; value = -42053239; break;
		case 1380231812u: key = -42049651; value = -42052294; break;
		case 1391946542u: key = -42052737; value = -42062895; break;
		case 1401689928u: key = -42056562; value = -42054799; break;
		case 1428414325u: key = -42051244; value = -42051740; break;
		case 1463869644u: key = -42049594; value = -42052244; break;
		case 1474294423u: key = -42050032; value = -42051596; break;
		case 1477407722u: key = -42050596; value = -42051999; break;
		case 1477452293u: key = -42049906; value = -42052590; break;
		case 1479414135u: key = -42049776; value = -42052452; break;
		case 1479958588u: key = -42052818; value = -42062951; break;
		case 1501910434u: key = -42050556; value = -42052266; break;
		case 1509211601u: key = -42050736; value = -42053167; break;
		case 1547069064u: key = -42053013; value = -42063045; break;
		case 1563552493u: key = -42056466; value = -42053623; break;
		case 1563699588u: key = -42052987; value = -42063039; break;
		case 1567157941u: key = -42050741; value = -42053183; break;
		case 1569418667u: key = -42043026; value = -42052487; break;
		case 1582152482u: key = -42051167; value = -42051715; break;
		case 1618788504u: key = -42052687; value = -42063845; break;
		case 1632789104u: key = -42051392; value = -42051903; break;
		case 1655234666u: key = -42050349; value = -42063297; break;
		case 1675598210u: key = -42050210; value = -42063291; break;
		case 1683285682u: key = -42056446; value = -42053567; break;
		case 1702111423u: key = -42049825; value = -42052438; break;
		case 1724379479u: key = -42050472; value = -42052200; break;
		case 1769478187u: key = -42056217; value = -42053431; break;
		case 1770775544u: key = -42051336; value = -42051855; break;
		case 1795259425u: key = -42049807; value = -42052540; break;
		case 1838682075u: key = -42050427; value = -42052107; break;
		case 1879196804u: key = -42050476; value = -42052207; break;
		case 1882842920u: key = -42050410; value = -42052158; break;
		case 1894398805u: key = -42052629; value = -42063770; break;
		case 1920514119u: key = -42049647; value = -42052344; break;
		case 1934670826u: key = -42051543; value = -42051975; break;
		case 1935129903u: key = -42051276; value = -42051807; break;
		case 1952504512u: key = -42050878; value = -42053199; break;
		case 1961755069u: key = -42051403; value = -42051951; break;
		case 1977449042u: key = -42056264; value = -42053487; break;
		case 1978013866u: key = -42051099; value = -42051673; break;
		case 1989698107u: key = -42050016; value = -42051696; break;
		case 1992519868u: key = -42050915; value = -42053295; break;
		case 2059260051u: key = -42056289; value = -42053383; break;
		case 2077281733u: key = -42050276; value = -42063256; break;
		case 2088252948u: key = -42050095; value = -42063119; break;
		case 2108340472u: key = -42050303; value = -42063341; break;
		case 2120733854u: key = -42051469; value = -42051935; break;
		case 2131063274u: key = -42049785; value = -42052473; break;
		case 2143020712u: key = -42050037; value = -42051610; break;
		case 2151469755u: key = -42050424; value = -42052100; break;
		case 2185126030u: key = -42051062; value = -42053327; break;
		case 2191266556u: key = -42051393; value = -42051943; break;
		case 2214875707u: key = -42056213; value = -42053391; break;
		case 2218681268u: key = -42051015; value = -42053319; break;
		case 2218849355u: key = -42052868; value = -42062939; break;
		case 2244589370u: key = -42050790; value = -42053151; break;
		case 2268100758u: key = -42056241; value = -42053415; break;
		case 2273129576u: key = -42051339; value = -42051895; break;
		case 2286085934u: key = -42051065; value = -42053367; break;
		case 2288210325u: key = -42053089; value = -42063070; break;
		case 2300405747u: key = -42051363; value = -42051879; break;
		case 2303234393u: key = -42050522; value = -42052277; break;
		case 2305307548u: key = -42051478; value = -42052015; break;
		case 2319433256u: key = -42049553; value = -42052351; break;
		case 2327519474u: key = -42050773; value = -42053247; break;
		case 2342265127u: key = -42049750; value = -42052445; break;
		case 2343835349u: key = -42056327; value = -42053471; break;
		case 2364893801u: key = -42052910; value = -42062976; break;
		case 2386938644u: key = -42049956; value = -42052546; break;
		case 2392804120u: key = -42049978; value = -42052575; break;
		case 2394093722u: key = -42049541; value = -42052322; break;
		case 2465002970u: key = -42050062; value = -42063126; break;
		case 2511891212u: key = -42050546; value = -42052263; break;
		case 2515107422u: key = -42052890; value = -42062932; break;
		case 2519221624u: key = -42051140; value = -42051766; break;
		case 2562366161u: key = -42050793; value = -42053127; break;
		case 2589838545u: key = -42049572; value = -42052251; break;
		case 2592369389u: key = -42052706; value = -42063767; break;
		case 2610071816u: key = -42050144; value = -42063189; break;
		case 2628748034u: key = -42052790; value = -42063826; break;
		case 2645672597u: key = -42051237; value = -42051729; break;
		case 2653089290u: key = -42051001; value = -42053279; break;
		case 2670339464u: key = -42050578; value = -42052095; break;
		case 2689117658u: key = -42052668; value = -42063782; break;
		case 2694548291u: key = -42052634; value = -42063745; break;
		case 2722106320u: key = -42053038; value = -42063084; break;
		case 2744856913u: key = -42052843; value = -42062909; break;
		case 2754076843u: key = -42050624; value = -42051991; break;
		case 2770623751u: key = -42051572; value = -42052031; break;
		case 2782470576u: key = -42052656; value = -42063789; break;
		case 2818000361u: key = -42049627; value = -42052396; break;
		case 2850975706u: key = -42049732; value = -42052431; break;
		case 2869993997u: key = -42049613; value = -42052307; break;
		case 2873555720u: key = -42049781; value = -42052466; break;
		case 2903528180u: key = -42050460; value = -42052163; break;
		case 2940836326u: key = -42050897; value = -42053263; break;
		case 2944525511u: key = -42049810; value = -42052490; break;
		case 2978273213u: key = -42051123; value = -42051659; break;
		case 2988033816u: key = -42050717; value = -42053135; break;
		case 2994333361u: key = -42050484; value = -42052221; break;
		case 2999166680u: key = -42050260; value = -42063308; break;
		case 3005384756u: key = -42050247; value = -42063347; break;
		case 3008443898u: key = -42050199; value = -42063263; break;
		case 3013109443u: key = -42050072; value = -42063228; break;
		case 3025110115u: key = -42050108; value = -42063112; break;
		case 3025390610u: key = -42052699; value = -42063870; break;
		case 3062640046u: key = -42053120; value = -42063147; break;
		case 3075058468u: key = -42049872; value = -42052603; break;
		case 3102021954u: key = -42050670; value = -42052087; break;
		case 3146566444u: key = -42051269; value = -42051799; break;
		case 3152347478u: key = -42056557; value = -42053583; break;
		case 3153085628u: key = -42052781; value = -42063812; break;
		case 3179013341u: key = -42050756; value = -42053231; break;
		case 3261295923u: key = -42052661; value = -42063795; break;
		case 3264781005u: key = -42050566; value = -42052071; break;
		case 3267508435u: key = -42051500; value = -42051959; break;
		case 3306744842u: key = -42050041; value = -42051585; break;
		case 3327754271u: key = -42056286; value = -42053479; break;
		case 3328848162u: key = -42050147; value = -42063217; break;
		case 3363563968u: key = -42056206; value = -42053439; break;
		case 3376032544u: key = -42050361; value = -42063322; break;
		case 3388257735u: key = -42051450; value = -42051863; break;
		case 3394116799u: key = -42052833; value = -42062902; break;
		case 3476087315u: key = -42050745; value = -42053159; break;
		case 3491375282u: key = -42056350; value = -42053463; break;
		case 3492353034u: key = -42049819; value = -42052529; break;
		case 3504140443u: key = -42049760; value = -42052424; break;
		case 3525753582u: key = -42050678; value = -42052039; break;
		case 3536011142u: key = -42050166; value = -42063175; break;
		case 3576552037u: key = -42056381; value = -42053455; break;
		case 3604983901u: key = -42050203; value = -42063234; break;
		case 3608818615u: key = -42056234; value = -42053335; break;
		case 3615340775u: key = -42049916; value = -42052501; break;
		case 3644723704u: key = -42052946; value = -42062995; break;
		case 3678423108u: key = -42052921; value = -42062965; break;
		case 3686366637u: key = -42049882; value = -42052596; break;
		case 3696113941u: key = -42052863; value = -42062851; break;
		case 3710920084u: key = -42052919; value = -42062926; break;
		case 3712891560u: key = -42052993; value = -42063095; break;
		case 3735017902u: key = -42056361; value = -42053503; break;
		case 3771092425u: key = -42050456; value = -42052188; break;
		case 3772258430u: key = -42050306; value = -42052144; break;
		case 3784600759u: key = -42052723; value = -42063856; break;
		case 3792614539u: key = -42051027; value = -42053343; break;
		case 3846663102u: key = -42050822; value = -42053215; break;
		case 3848464964u: key = -42056425; value = -42053551; break;
		case 3852498143u: key = -42051105; value = -42051710; break;
		case 3897885250u: key = -42050400; value = -42052114; break;
		case 3971587521u: key = -42050944; value = -42053287; break;
		case 3975184120u: key = -42050569; value = -42052079; break;
		case 3979332562u: key = -42050372; value = -42052121; break;
		case 3980276084u: key = -42053024; value = -42063056; break;
		case 3987882023u: key = -42050889; value = -42053311; break;
		case 4035231793u: key = -42051348; value = -42051847; break;
		case 4037194951u: key = -42050006; value = -42051685; break;
		case 4085057546u: key = -42050992; value = -42053255; break;
		case 4118252922u: key = -42050113; value = -42063200; break;
		case 4119169637u: key = -42049637; value = -42052301; break;
		case 4140434575u: key = -42050251; value = -42063334; break;
		case 4148041088u: key = -42050357; value = -42063319; break;
		case 4151190530u: key = -42051228; value = -42051839; break;
		case 4153091670u: key = -42049700; value = -42052410; break;
		case 4160372143u: key = -42053003; value = -42063098; break;
		case 4164228858u: key = -42056452; value = -42053607; break;
		case 4196751049u: key = -42052690; value = -42063819; break;
		case 4199953423u: key = -42052888; value = -42063017; break;
		case 4219866151u: key = -42051249; value = -42051818; break;
		case 4223554750u: key = -42051189; value = -42051773; break;
		case 4245550102u: key = -42056399; value = -42053559; break;
		case 4261042527u: key = -42050448; value = -42052214; break;
		case 4263321768u: key = -42050073; value = -42063203; break;
		case 4272119581u: key = -42049843; value = -42052515; break;
		case 4279247785u: key = -42051194; value = -42051752; break;
		case 4284375201u: key = -42051559; value = -42052007; break;
		default:
			return null;
		}
		if (name != ManifestStrings.ResolveString(key)) {
			return null;
		}
		return ManifestStrings.ResolveString(value);
	}
}
