partial class RichTextElement
{
	private static System.Text.RegularExpressions.Regex EntityPattern;
	private static System.Text.RegularExpressions.Regex FontTagPattern;

	private ScriptDocument _document;
	private Rectangle2 _bounds;
	private TextFieldFlags _options;
	private Expression2.FontObject _format;
	private ScannerBase _scanner;
	private double? _fixedWidth;
	private bool _measureDirty;
	private Color32 _foreground;
	private Color32 _background;
	private TextAlign _alignment;
	private string _variableName;
	private string _markupText;
	private string _plainText;
	private ParagraphAlign? _paragraphAlign;

	private sealed partial class ElementFactory
	{
		internal RichTextElement _element;
		internal Evaluator2 _evaluator;
	}

	private sealed partial class LinkResolver
	{
		internal RichTextElement _element;
		internal Evaluator2 _evaluator;
	}

	private sealed partial class TagReplacer
	{
		private int _lastEnd;
		private bool _hasContent;
	}

	private sealed partial class LineEnumerator
	{
		private ScannerBase _scanner;
		private string _text;
		private double _maxWidth;
		private int _position;
		private System.Collections.Generic.List<TextRun.GlyphEntry> _current;
	}
}
