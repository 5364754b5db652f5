/*
 * Reads Word form fields through a COM wrapper into ParsedElement records. Check boxes fill
 * layout, drop-downs fill comment and text inputs fill style. CreateResult picks the reader by
 * field type and returns null for any other type. Each reader takes Bounds from ReadFrameBounds
 * and PageNumber from ReadEndPageNumber on the same child object. ReadFrameBounds invokes methods
 * on the wrapped objects, so reading changes their state.
 */
using System;
using System.Collections.Generic;

static partial class WordFrameReader
{
    private static ParsedElement ReadCheckBox(ComObjectWrapper a)
    {
        ParsedElement e = new ParsedElement();
        e.layout = new FlaggedText();
        e.layout.Text = (string)a.GetProperty(ManifestStrings.ResolveString(-42008641));
        // The flag is read first and then written back as false, so afterwards the original state
        // exists only in IsFlagged.
        e.layout.IsFlagged = (bool)a.GetChild(ManifestStrings.ResolveString(-42299541)).GetProperty(ManifestStrings.ResolveString(-42186180));
        if (e.layout.IsFlagged)
        {
            a.GetChild(ManifestStrings.ResolveString(-42299541)).SetProperty(ManifestStrings.ResolveString(-42186180), false);
        }

        ComObjectWrapper b = a.GetChild(ManifestStrings.ResolveString(-42064412));
        e.Bounds = ReadFrameBounds(b);
        e.PageNumber = ReadEndPageNumber(b);
        return e;
    }

    private static ParsedElement ReadDropDown(ComObjectWrapper a)
    {
        ParsedElement b = new ParsedElement();
        b.comment = new Annotation();
        b.comment.Label = (string)a.GetProperty(ManifestStrings.ResolveString(-42008641));
        // Each item's text serves as both key and value of its pair.
        foreach (ComObjectWrapper j in a.GetChild(ManifestStrings.ResolveString(-42299526)).GetChild(ManifestStrings.ResolveString(-42299531)).EnumerateItems())
        {
            string i = (string)j.GetProperty(ManifestStrings.ResolveString(-42008641));
            b.comment.Pairs.Add(new KeyValuePair<string, string>(i, i));
        }

        ComObjectWrapper e = a.GetChild(ManifestStrings.ResolveString(-42064412));
        b.comment.Scale = (float)e.GetChild(ManifestStrings.ResolveString(-42072043)).GetProperty(ManifestStrings.ResolveString(-42072690));
        b.Bounds = ReadFrameBounds(e);
        b.PageNumber = ReadEndPageNumber(e);
        return b;
    }

    /// <summary>
    /// An empty string counts as blank; the caller checks for null before calling.
    /// </summary>
    private static bool IsBlank(string a)
    {
        string b = a;
        for (int e = 0; e < b.Length; e++)
        {
            if (!char.IsWhiteSpace(b[e]))
            {
                return false;
            }
        }

        return true;
    }

    private static ParsedElement ReadTextInput(ComObjectWrapper a)
    {
        ParsedElement b = new ParsedElement();
        ComObjectWrapper e = a.GetChild(ManifestStrings.ResolveString(-42064412));
        string g = (string)e.GetProperty(ManifestStrings.ResolveString(-42022451));
        // A text input whose read string has any non-whitespace character yields null instead of
        // an element.
        if (g != null && !IsBlank(g))
        {
            return null;
        }

        b.style = new EntryInfo2();
        b.style.Name = (string)a.GetProperty(ManifestStrings.ResolveString(-42008641));
        b.style.FontSize = (float)e.GetChild(ManifestStrings.ResolveString(-42072043)).GetProperty(ManifestStrings.ResolveString(-42072690));
        // Value is always empty here, whatever the field contains.
        b.style.Value = string.Empty;
        b.Bounds = ReadFrameBounds(e);
        b.PageNumber = ReadEndPageNumber(e);
        return b;
    }

    public static ParsedElement CreateResult(Office.WdFieldType a, ComObjectWrapper b)
    {
        if (a == Office.WdFieldType.wdFieldFormCheckBox)
        {
            return ReadCheckBox(b);
        }

        if (a == Office.WdFieldType.wdFieldFormDropDown)
        {
            return ReadDropDown(b);
        }

        if (a == Office.WdFieldType.wdFieldFormTextInput)
        {
            return ReadTextInput(b);
        }

        return null;
    }

    public static float ReadHorizontalPosition(ComObjectWrapper a)
    {
        return (float)a.GetProperty(ManifestStrings.ResolveString(-42299557), new object[] { Office.WdInformation.wdHorizontalPositionRelativeToPage });
    }

    private static float ReadVerticalPosition(ComObjectWrapper a)
    {
        return (float)a.GetProperty(ManifestStrings.ResolveString(-42299557), new object[] { Office.WdInformation.wdVerticalPositionRelativeToPage });
    }

    public static int ReadEndPageNumber(ComObjectWrapper a)
    {
        return (int)a.GetProperty(ManifestStrings.ResolveString(-42299557), new object[] { Office.WdInformation.wdActiveEndPageNumber });
    }

    /// <summary>
    /// Builds the rectangle from page-relative positions: x and y from the object's start, height
    /// from a child's float property scaled by 1.23, and width from the horizontal position after a
    /// one-character move. Example: start x 72 and end x 150 give width 78.
    /// </summary>
    public static FloatRectangle ReadFrameBounds(ComObjectWrapper a)
    {
        float b = ReadHorizontalPosition(a);
        float m = ReadVerticalPosition(a);
        float p = (float)a.GetChild(ManifestStrings.ResolveString(-42072043)).GetProperty(ManifestStrings.ResolveString(-42072690)) * 1.23f;
        ComObjectWrapper t = a.GetChild(ManifestStrings.ResolveString(-42031660));
        ComObjectWrapper r = t.GetChild(ManifestStrings.ResolveString(-42289384));
        ComObjectWrapper g = t.GetChild(ManifestStrings.ResolveString(-42299479));
        _ = (float)g.GetProperty(ManifestStrings.ResolveString(-42299463));
        // The method calls here run before the position below is read, so their order matters.
        a.InvokeMethod(ManifestStrings.ResolveString(-42299506));
        ComObjectWrapper i = r.GetChild(ManifestStrings.ResolveString(-42299493));
        i.InvokeMethod(ManifestStrings.ResolveString(-42299413), new object[] { Office.WdUnits.wdCharacter, Office.WdMovementType.wdMove });
        float e;
        // If the moved position lies left of the start, a difference of two properties of g is
        // tried instead; if that is also smaller than the start, the result is null and callers
        // store null Bounds.
        if ((e = ReadHorizontalPosition(i)) < b)
        {
            e = (float)g.GetProperty(ManifestStrings.ResolveString(-42299417)) - (float)g.GetProperty(ManifestStrings.ResolveString(-42299401));
            if (e < b)
            {
                return null;
            }
        }

        float s = e - b;
        return new FloatRectangle(b, m, s, p);
    }
}
