/// <summary>
/// Holds the text and paint properties of a styled element: font family, weight, size, alignment,
/// variant, dash pattern, fill colour and two style flags. LoadFrom fills them from one element's
/// resolved attributes. MergeFrom resolves each property through a session and takes the parent's
/// value whenever the session cannot resolve it. ParseWeight turns a weight value into a number
/// from 100 to 900, following relative values back through earlier lookups. Both loaders map preset
/// size names to fixed point sizes and parse anything else as a CSS length.
/// </summary>
internal sealed class TextStyle2
{
    public string FontFamily;
    public string Variant;
    public int FontWeight;
    public string Alignment;
    public double FontSize;
    public double[] DashPattern;
    public bool IsBold;
    public bool IsItalic;
    public string Style;

    /// <summary>
    /// Defaults are set first (empty family, weight 400, size 10 pt), so any attribute LoadFrom
    /// cannot resolve keeps its default.
    /// </summary>
    public TextStyle2(StyledElementBase element)
    {
        this.FontFamily = string.Empty;
        this.FontWeight = 400;
        this.FontSize = 10.0;
        this.LoadFrom(element);
    }

    /// <summary>
    /// Only sets the defaults; no attribute is read.
    /// </summary>
    public TextStyle2(ColorSpace3 flags)
    {
        this.FontFamily = string.Empty;
        this.FontWeight = 400;
        this.FontSize = 10.0;
    }

    /// <summary>
    /// Two resolved names map straight to 400 and 700. Two others are relative: each one steps an
    /// offset down or up by one, and the lookup repeats until a non-relative value or null comes
    /// back. That result is parsed, with null meaning 400, and shifted by offset × 100. Any other
    /// value must be an invariant-culture integer, or int.Parse throws.
    /// </summary>
    private static int ParseWeight(string value, StyledElementBase element, SessionState session)
    {
        if (value == ManifestStrings.ResolveString(-42044289))
        {
            return 400;
        }
        if (value == ManifestStrings.ResolveString(-42056922))
        {
            return 700;
        }
        int weight;
        if (value == ManifestStrings.ResolveString(-42213851) || value == ManifestStrings.ResolveString(-42213833))
        {
            int offset = 0;
            int position = 0;
            while (value == ManifestStrings.ResolveString(-42213851) || value == ManifestStrings.ResolveString(-42213833))
            {
                if (value == ManifestStrings.ResolveString(-42213851))
                {
                    offset--;
                }
                else
                {
                    offset++;
                }
                // Without a session the element resolves the weight attribute; with a session, the
                // session does. The call receives position - 1 and writes the new position back,
                // so each pass continues from the previous one.
                if (session == null)
                {
                    value = element.ResolveAttribute(ManifestStrings.ResolveString(-42213888), position - 1, ref position);
                }
                else
                {
                    value = session.ResolveWithFlags(ManifestStrings.ResolveString(-42213888), position - 1, ref position);
                }
            }
            // The recursive call only ever sees a non-relative value, so it does not loop again.
            // Example: an offset of -1 with a resolved 700 gives 600.
            weight = value == null ? 400 : ParseWeight(value, element, session);
            weight += offset * 100;
        }
        else
        {
            weight = int.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
        }
        // Clamps to 100 through 900. 950 becomes 900, 50 becomes 100, and values strictly between
        // pass through unchanged.
        if (weight > 100)
        {
            if (weight < 900)
            {
                return weight;
            }
            return 900;
        }
        return 100;
    }

    private void LoadFrom(StyledElementBase element)
    {
        // A missing family falls back to the label from the context's export settings.
        string value = element.ResolveAttribute(ManifestStrings.ResolveString(-42218508), ColorSpace3.FontFamily);
        if (value != null)
        {
            this.FontFamily = value;
        }
        else
        {
            this.FontFamily = element.GetContext().GetSettings().GetLabel();
        }
        // A null size leaves the 10 pt default in place.
        value = element.ResolveAttribute(ManifestStrings.ResolveString(-42028241), ColorSpace3.FontSize);
        CssLength length;
        if (value != null)
        {
            ExportSettings2 settings = element.GetContext().GetSettings();
            // Preset size names are picked out by length and one character before the full string
            // comparison. Their point sizes step by a factor of 1.2: 6.944, 8.333, 10, 12, 14.4,
            // 17.28 and 20.736. Any value that matches no preset is parsed as a CSS length with
            // the same settings.
            switch (value.Length)
            {
                case 5:
                    switch (value[0])
                    {
                        case 'l':
                            if (value == ManifestStrings.ResolveString(-42213789))
                            {
                                length = new CssLength(14.4, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(value, settings);
                            }
                            break;
                        case 's':
                            if (value == ManifestStrings.ResolveString(-42213761))
                            {
                                length = new CssLength(10.0, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(value, settings);
                            }
                            break;
                        default:
                            length = new CssLength(value, settings);
                            break;
                    }
                    break;
                case 7:
                    switch (value[2])
                    {
                        case 'l':
                            if (value == ManifestStrings.ResolveString(-42213813))
                            {
                                length = new CssLength(17.28, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(value, settings);
                            }
                            break;
                        case 's':
                            if (value == ManifestStrings.ResolveString(-42213819))
                            {
                                length = new CssLength(8.333333333333334, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(value, settings);
                            }
                            break;
                        default:
                            length = new CssLength(value, settings);
                            break;
                    }
                    break;
                case 8:
                    switch (value[3])
                    {
                        case 'l':
                            if (value == ManifestStrings.ResolveString(-42213801))
                            {
                                length = new CssLength(20.736, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(value, settings);
                            }
                            break;
                        case 's':
                            if (value == ManifestStrings.ResolveString(-42213722))
                            {
                                length = new CssLength(6.944444444444445, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(value, settings);
                            }
                            break;
                        default:
                            length = new CssLength(value, settings);
                            break;
                    }
                    break;
                case 6:
                    if (value == ManifestStrings.ResolveString(-42213866))
                    {
                        length = new CssLength(12.0, LengthUnit.Point, settings);
                    }
                    else
                    {
                        length = new CssLength(value, settings);
                    }
                    break;
                default:
                    length = new CssLength(value, settings);
                    break;
            }
            // Whatever unit the length used, the stored size is in points.
            this.FontSize = length.ToPoints();
        }
        // Alignment and variant are stored as resolved, null included.
        this.Alignment = element.ResolveAttribute(ManifestStrings.ResolveString(-42213711), ColorSpace3.TextAnchor);
        string weight = element.ResolveAttribute(ManifestStrings.ResolveString(-42213888), ColorSpace3.FontWeight);
        // A null weight keeps 400. Relative values are followed through the element, because no
        // session exists here.
        if (weight != null)
        {
            this.FontWeight = TextStyle2.ParseWeight(weight, element, null);
        }
        this.Variant = element.ResolveAttribute(ManifestStrings.ResolveString(-42213753), ColorSpace3.FontVariant);
        string dashes = element.ResolveAttribute(ManifestStrings.ResolveString(-42041591), ColorSpace3.StrokeDashArray);
        if (dashes != null)
        {
            // Dash values become a number array; without the attribute the pattern stays null.
            this.DashPattern = ValueParser.ParseNumbers(dashes);
        }
        string color = element.ResolveAttribute(ManifestStrings.ResolveString(-42219477), ColorSpace3.Fill);
        // A null fill, or one equal to one particular resolved string, leaves Style null.
        // Otherwise the colour is converted to an RGB string.
        if (color != null && color != ManifestStrings.ResolveString(-42044248))
        {
            ColorParser parser = new ColorParser(element, null, color, ManifestStrings.ResolveString(-42219477));
            this.Style = parser.ToRgbString();
        }
        string fontStyle = element.ResolveAttribute(ManifestStrings.ResolveString(-42219390), ColorSpace3.FontStyle);
        // The style value is compared against two resolved strings: one sets IsBold and the other
        // sets IsItalic. Any other value leaves both flags false.
        if (fontStyle == ManifestStrings.ResolveString(-42056946))
        {
            this.IsBold = true;
        }
        if (fontStyle == ManifestStrings.ResolveString(-42213740))
        {
            this.IsItalic = true;
        }
    }

    /// <summary>
    /// Each property is looked up through the session. When TryResolve fails, the parent's value is
    /// copied; when it succeeds with null, most properties reset to a default; otherwise the value
    /// is parsed as in LoadFrom. Session must not be null, and parent is read for every property
    /// the session cannot resolve.
    /// </summary>
    public void MergeFrom(StyledElementBase element, SessionState session, TextStyle2 parent)
    {
        string family;
        if (!session.TryResolve(ManifestStrings.ResolveString(-42218508), ColorSpace3.FontFamily, out family))
        {
            this.FontFamily = parent.FontFamily;
        }
        else if (family != null)
        {
            this.FontFamily = family;
        }
        else
        {
            // A family that resolves as null uses the settings label, not the parent's family.
            this.FontFamily = element.GetContext().GetSettings().GetLabel();
        }
        string size;
        if (!session.TryResolve(ManifestStrings.ResolveString(-42028241), ColorSpace3.FontSize, out size))
        {
            this.FontSize = parent.FontSize;
        }
        else if (size == null)
        {
            // A size that resolves as null resets to 10 pt instead of inheriting.
            this.FontSize = 10.0;
        }
        else
        {
            ExportSettings2 settings = element.GetContext().GetSettings();
            CssLength length;
            // This preset table repeats the one in LoadFrom. A change to either must be made to
            // both, or the two loading paths will size the same value differently.
            switch (size.Length)
            {
                case 5:
                    switch (size[0])
                    {
                        case 'l':
                            if (size == ManifestStrings.ResolveString(-42213789))
                            {
                                length = new CssLength(14.4, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(size, settings);
                            }
                            break;
                        case 's':
                            if (size == ManifestStrings.ResolveString(-42213761))
                            {
                                length = new CssLength(10.0, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(size, settings);
                            }
                            break;
                        default:
                            length = new CssLength(size, settings);
                            break;
                    }
                    break;
                case 7:
                    switch (size[2])
                    {
                        case 'l':
                            if (size == ManifestStrings.ResolveString(-42213813))
                            {
                                length = new CssLength(17.28, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(size, settings);
                            }
                            break;
                        case 's':
                            if (size == ManifestStrings.ResolveString(-42213819))
                            {
                                length = new CssLength(8.333333333333334, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(size, settings);
                            }
                            break;
                        default:
                            length = new CssLength(size, settings);
                            break;
                    }
                    break;
                case 8:
                    switch (size[3])
                    {
                        case 'l':
                            if (size == ManifestStrings.ResolveString(-42213801))
                            {
                                length = new CssLength(20.736, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(size, settings);
                            }
                            break;
                        case 's':
                            if (size == ManifestStrings.ResolveString(-42213722))
                            {
                                length = new CssLength(6.944444444444445, LengthUnit.Point, settings);
                            }
                            else
                            {
                                length = new CssLength(size, settings);
                            }
                            break;
                        default:
                            length = new CssLength(size, settings);
                            break;
                    }
                    break;
                case 6:
                    if (size == ManifestStrings.ResolveString(-42213866))
                    {
                        length = new CssLength(12.0, LengthUnit.Point, settings);
                    }
                    else
                    {
                        length = new CssLength(size, settings);
                    }
                    break;
                default:
                    length = new CssLength(size, settings);
                    break;
            }
            this.FontSize = length.ToPoints();
        }
        string alignment;
        // Alignment and variant take the resolved value even when it is null; only a failed lookup
        // inherits from the parent.
        if (!session.TryResolve(ManifestStrings.ResolveString(-42213711), ColorSpace3.TextAnchor, out alignment))
        {
            this.Alignment = parent.Alignment;
        }
        else
        {
            this.Alignment = alignment;
        }
        string weight;
        if (!session.TryResolve(ManifestStrings.ResolveString(-42213888), ColorSpace3.FontWeight, out weight))
        {
            this.FontWeight = parent.FontWeight;
        }
        else if (weight == null)
        {
            // A weight that resolves as null resets to 400. Otherwise relative weights are
            // followed through the session.
            this.FontWeight = 400;
        }
        else
        {
            this.FontWeight = TextStyle2.ParseWeight(weight, element, session);
        }
        string variant;
        if (!session.TryResolve(ManifestStrings.ResolveString(-42213753), ColorSpace3.FontVariant, out variant))
        {
            this.Variant = parent.Variant;
        }
        else
        {
            this.Variant = variant;
        }
        string dashes;
        if (!session.TryResolve(ManifestStrings.ResolveString(-42041591), ColorSpace3.StrokeDashArray, out dashes))
        {
            this.DashPattern = parent.DashPattern;
        }
        else if (dashes == null)
        {
            // A pattern that resolves as null is cleared instead of inheriting the parent's.
            this.DashPattern = null;
        }
        else
        {
            this.DashPattern = ValueParser.ParseNumbers(dashes);
        }
        string color;
        ColorParser parser;
        if (!session.TryResolve(ManifestStrings.ResolveString(-42219477), ColorSpace3.Fill, out color))
        {
            this.Style = parent.Style;
        }
        else if (color != null && color != ManifestStrings.ResolveString(-42044248))
        {
            parser = new ColorParser(element, session, color, ManifestStrings.ResolveString(-42219477));
            this.Style = parser.ToRgbString();
        }
        else
        {
            this.Style = null;
        }
        string fontStyle;
        // If the style cannot be resolved, both flags are inherited. This is the last property, so
        // returning here skips nothing.
        if (!session.TryResolve(ManifestStrings.ResolveString(-42219390), ColorSpace3.FontStyle, out fontStyle))
        {
            this.IsBold = parent.IsBold;
            this.IsItalic = parent.IsItalic;
            return;
        }
        // Each flag gets its own comparison, so a resolved value matching neither string clears
        // both.
        this.IsBold = fontStyle == ManifestStrings.ResolveString(-42056946);
        this.IsItalic = fontStyle == ManifestStrings.ResolveString(-42213740);
    }
}
