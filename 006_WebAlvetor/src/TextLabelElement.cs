/*
 * Builds a stamp-style annotation from text. CreateAppearance draws the text, a frame and a fill
 * into a temporary form page on the document, restores the drawing settings it saved, and returns
 * the form with its width-to-height ratio. The constructor widens the caller's rectangle to that
 * ratio and sets the caption, a name looked up from a normalised form of the text, and the colour
 * and opacity. It then installs the form as the normal appearance. The second constructor wraps an
 * existing native annotation.
 */
using System.Text.RegularExpressions;

internal sealed class TextLabelElement : Annotation2
{
	private static readonly int[,] StampNameIds = {
		{ -42370370, -42370218 },
		{ -42370423, -42370143 },
		{ -42370413, -42370116 },
		{ -42370330, -42370173 },
		{ -42370344, -42370154 },
		{ -42370315, -42370078 },
		{ -42370272, -42370063 },
		{ -42370348, -42370109 },
		{ -42370254, -42370081 },
		{ -42370301, -42371028 },
		{ -42370198, -42371017 },
		{ -42370184, -42371067 },
		{ -42370428, -42370973 },
		{ -42370234, -42370946 }
	};

	private TemplateElement content;

	public TextLabelElement(Document2 doc, XRect2 rect, string text, PdfColor color) : base(doc, ManifestStrings.ResolveString(-42370466))
	{
		double aspect;
		FormXObject form = CreateAppearance(doc, text, color, out aspect);
		// Only the width changes: a rectangle 20 high with an aspect of 5 becomes 100 wide.
		rect.Width = rect.Height * aspect;
		SetContent(new TemplateElement(GetAppearance().GetOwningDocument()));
		GetContent().SetRect(new RectangleElement(ArrayAtom.FindArray(rect), this));
		GetContent().SetCaption(text);
		if (!string.IsNullOrEmpty(text)) {
			// The text goes through a regex replacement and is upper-cased before the lookup in
			// StampNameIds. No match leaves the name unset.
			string key = Regex.Replace(text, ManifestStrings.ResolveString(-42370400), string.Empty);
			key = key.ToUpperInvariant();
			string name = GetStampName(key);
			if (name != null) {
				GetContent().SetName(name);
			}
		}
		int components = color.GetComponentCount();
		// The colour is set only for one, three or four components; any other count leaves it
		// unset.
		if (components == 1 || components == 3 || components == 4) {
			GetContent().SetColor(color.Components);
		}
		if (color.Alpha < 255) {
			// Alpha values below 255 map to opacity, e.g. 128 gives about 0.502. Alpha 255 leaves
			// opacity unset.
			GetContent().SetOpacity(color.Alpha / 255d);
		}
		GetContent().SetAppearanceEntry(new SequenceElement2(GetContent(), CreateMode.Default));
		GetContent().GetTable().SetNormal(new AppearanceStream(form));
	}

	internal TextLabelElement(NativeThingHandle handle, ObjectCollection objects) : base(handle, objects)
	{
		SetContent(new TemplateElement(this));
	}

	public TemplateElement GetContent()
	{
		return content;
	}

	private void SetContent(TemplateElement value)
	{
		content = value;
	}

	private static string GetStampName(string key)
	{
		// Matches the key against the first column of each row and returns that row's second
		// column.
		for (int i = 0; i < StampNameIds.GetLength(0); i++) {
			if (key == ManifestStrings.ResolveString(StampNameIds[i, 0])) {
				return ManifestStrings.ResolveString(StampNameIds[i, 1]);
			}
		}
		return null;
	}

	private FormXObject CreateAppearance(Document2 doc, string text, PdfColor color, out double aspect)
	{
		int page = doc.CurrentPage;
		PathCursor rect = doc.DrawRectangle.ToBuilder();
		string savedRect = rect.GetTitle();
		double lineWidth = doc.LineWidth;
		string colorString = doc.DrawColor.ColorString;
		int fontId = doc.CurrentFontId;
		int textSize = doc.TextSize;
		double horizontalPosition = doc.TextStyle.HorizontalPositioning;
		int alpha = doc.DrawColor.Alpha;
		double charSpacing = doc.TextStyle.CharacterSpacing;
		double wordSpacing = doc.TextStyle.WordSpacing;
		var drawPosition = doc.DrawPosition.Value;
		FormXObject result;
		try {
			FormPage canvas = new FormPage(doc, 600d, 44d);
			doc.CurrentPage = canvas.GetPageId();
			rect.AddRectangle(doc.PageSize.ToBuilder());
			doc.DrawColor.ColorString = color.ColorString;
			doc.CurrentFontId = doc.AddFont(ManifestStrings.ResolveString(-42065691));
			doc.TextSize = 28;
			doc.TextStyle.CharacterSpacing = 0d;
			doc.TextStyle.WordSpacing = 0d;
			doc.DrawPosition.Value = ManifestStrings.ResolveString(-42370994);
			doc.TextStyle.HorizontalPositioning = -1d;
			int textId = doc.AddText(text);
			XRect2 textRect = new XRect2(doc.GetInfo(textId, ManifestStrings.ResolveString(-42059854)));
			rect.SetScale(23d + textRect.Width);
			doc.LineWidth = 1d;
			doc.FrameRect(10d, 10d, true);
			// Integer arithmetic divides alpha by ten with rounding, e.g. 255 becomes 26. The fill
			// therefore has a much lower alpha than the frame drawn above it.
			doc.DrawColor.Alpha = (doc.DrawColor.Alpha + 5) / 10;
			doc.FillRect(10d, 10d);
			FormXObject form = canvas.ToFormXObject();
			form.BoundingBox = doc.DrawRectangle;
			aspect = doc.DrawRectangle.Width / doc.DrawRectangle.Height;
			result = form;
		} finally {
			doc.CurrentPage = page;
			rect.SetTitle(savedRect);
			doc.LineWidth = lineWidth;
			doc.DrawColor.ColorString = colorString;
			doc.TextSize = textSize;
			doc.CurrentFontId = fontId;
			doc.TextStyle.HorizontalPositioning = horizontalPosition;
			doc.DrawColor.Alpha = alpha;
			doc.TextStyle.CharacterSpacing = charSpacing;
			doc.TextStyle.WordSpacing = wordSpacing;
			doc.DrawPosition.Value = drawPosition;
		}
		return result;
	}
}
