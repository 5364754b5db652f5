using System;
using System.Text;

internal abstract partial class StyledElementBase
{
    private string linkTarget;

    protected XRect2 StyleInfo { get { return Bounds; } }

    protected void CompleteInitialization()
    {
        for (ElementNode2 e = GetParent(); e != null; e = e.GetParent())
        {
            if (e is GroupElement18)
            {
                linkTarget = ((GroupElement18)e).GetLabel();
                break;
            }
        }
    }

    protected void AddText(ContentWriter writer, LabeledRef text)
    {
        Document2 doc = writer.GetHost();
        StyleData data = (StyleData)Pending;
        if (data.FillBrush != null)
        {
            double[] c = data.FillBrush.GetComponents();
            doc.DrawColor.SetRgb(c[0] * 255, c[1] * 255, c[2] * 255);
        }
        else
        {
            doc.DrawColor.SetGray(0);
        }

        TextStyle2 style = text.GetReference();
        doc.TextStyle.LineSpacing = style.FontSize;

        string markup = GetStyleString(style, text.GetLabel());
        int id = doc.AddStyledText(markup);
        // Nothing added (usually a face that cannot be used): one retry with the default font, which the run keeps.
        if (id == 0)
        {
            style.FontFamily = GetContext().GetSettings().GetLabel();
            markup = GetStyleString(style, text.GetLabel());
            id = doc.AddStyledText(markup);
        }
        if (id > 0)
        {
            UnionBounds(doc.GetInfo(id, ManifestStrings.ResolveString(-42059854)));
            writer.AppendContent(doc.GetInfo(id, ManifestStrings.ResolveString(-42029047)));
            doc.SetInfo(doc.CurrentPage, ManifestStrings.ResolveString(-42217736), id);
        }
    }

    protected void UnionBounds(string rectText)
    {
        if (rectText == null)
            return;
        XRect2 rect = new XRect2();
        rect.Text = rectText;
        if (Bounds != null)
        {
            if (rect.Left > Bounds.Left)
                rect.Left = Bounds.Left;
            if (rect.Right < Bounds.Right)
                rect.Right = Bounds.Right;
            if (rect.Bottom > Bounds.Bottom)
                rect.Bottom = Bounds.Bottom;
            if (rect.Top < Bounds.Top)
                rect.Top = Bounds.Top;
        }
        Bounds = rect;
    }

    // PDF text rendering mode (ISO 32000-1, 9.3.6): 0 fill, 1 stroke, 2 fill and stroke, 3 neither.
    private int GetRenderingMode()
    {
        if (!Enabled)
            return 3;
        StyleData data = (StyleData)Pending;
        bool fill = data.FillBrush != null;
        bool stroke = data.StrokeBrush != null && (data.StrokeWidth == null || data.StrokeWidth.ToPoints() > 0d);
        if (fill && !stroke)
            return 0;
        if (!fill && stroke)
            return 1;
        if (fill && stroke)
            return 2;
        return 3;
    }

    private string GetStyleString(TextStyle2 style, string text)
    {
        StringBuilder sb = new StringBuilder();
        if (linkTarget != null)
            sb.Append(Markup("LinkStart")).Append(EncodeMarkup(linkTarget)).Append(Markup("LinkStartEnd"));
        sb.Append(Markup("FontFace")).Append(EncodeMarkup(style.FontFamily)).Append(Markup("FontFaceEnd"));
        if (HasWideCharacter(style.FontFamily) || HasWideCharacter(text))
            sb.Append(Markup("EmbedUnicode"));
        if (level >= 0)
            sb.Append(Markup("Ascender"));
        sb.Append(Markup("FontSize")).Append(((int)Math.Round(style.FontSize)).ToString());
        if (style.Variant != null && style.Variant != Markup("NormalStyle"))
            sb.Append(Markup("FontStyle")).Append(EncodeMarkup(style.Variant)).Append(Markup("AttributeEnd"));
        sb.Append(Markup("RenderingMode")).Append(GetRenderingMode());
        if (style.FontWeight != 400)
            sb.Append(Markup("FontWeight")).Append(style.FontWeight).Append(Markup("AttributeEnd"));
        sb.Append(Markup("NoColors"));
        if (style.IsBold)
            sb.Append(Markup("IsBold"));
        if (style.IsItalic)
            sb.Append(Markup("IsItalic"));
        sb.Append(Markup("FontTagEnd"));
        // Spaces keep their width.
        sb.Append(EncodeMarkup(text).Replace(" ", Markup("Space")));
        sb.Append(Markup("FontClose"));
        if (linkTarget != null)
            sb.Append(Markup("LinkClose"));
        return sb.ToString();
    }

    private static bool HasWideCharacter(string value)
    {
        if (value == null)
            return false;
        foreach (char ch in value)
        {
            if (ch >= '\u00FF')
                return true;
        }
        return false;
    }

    private static string EncodeMarkup(string value)
    {
        if (value == null)
            return null;
        return value.Replace("&", Markup("Ampersand")).Replace("<", Markup("LessThan")).Replace(">", Markup("GreaterThan")).Replace("\"", Markup("Quote"));
    }

    private static string Markup(string part)
    {
        return "[markup StyledElementBase." + part + "]";
    }
}
