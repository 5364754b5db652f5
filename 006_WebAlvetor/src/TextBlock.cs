/*
 * Holds one run of page text with its box, layout numbers and style. It can be built from explicit
 * geometry with fixed style defaults, from an annotation's rect, or from a TextOperation's glyph
 * runs. The glyph-run constructor trims blank segments, encloses their bounds, chooses font, size
 * and colour by the most text length, then fills in marker, font-family and rotation details
 * through ListMarkers. LookupKey is a separate equality key over a group, index, slot and optional
 * label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG.Atoms;

internal sealed class TextBlock {
    public int PageIndex;
    public string Text;
    public int Position;
    public XRect2 Box;
    public IList<TextSegment> Glyphs;
    public PixMap Source;
    public Annotation2 Template;
    public int Baseline;
    public int Extent;
    public int Height;
    public int Level;
    public string FontName;
    public double FontSize;
    public string ColorSpace;
    public string Encoding;
    public ListMarkers.ListMarker Marker;
    public string FontFamily;
    public bool IsItalic;
    public bool IsFixedPitch;
    public int Weight;
    public int Rotation;
    public XRect2 Transform;
    public TextBlock(int pageIndex, int position, int baseline, int extent, PixMap source, XRect2 box, string text) {
        PageIndex = pageIndex;
        Text = text;
        Position = position;
        Box = box;
        Source = source;
        Baseline = baseline;
        Extent = extent;
        FontName = "Arial";
        FontFamily = "sans-serif";
        ColorSpace = "none";
        FontSize = 12.0;
        Weight = 400;
        Rotation = 0;
        // Transform starts out equal to Box; only the glyph-run constructor rotates it.
        Transform = Box;
    }
    public TextBlock(int pageIndex, int position, Annotation2 template, string text) {
        PageIndex = pageIndex;
        Text = text;
        Position = position;
        Box = template.Rect;
        Template = template;
        FontName = "";
        FontFamily = "system-sans";
        ColorSpace = "none";
        FontSize = 12.0;
        Weight = 400;
        Rotation = 0;
        Transform = Box;
    }
    public TextBlock(Dictionary<string, InstalledFont[]> fonts, TextOperation operation, int pageIndex, int height, int level, string text, int extent, bool trim) {
        PageIndex = pageIndex;
        Text = text;
        // Text.Length is read here, so Text must not be null. When trim is set, segments whose
        // text is null, empty or whitespace are removed from both ends, which can leave the list
        // empty.
        Glyphs = operation.SliceRuns(extent, Text.Length);
        if (trim) {
            while (Glyphs.Count>0) {
                if (!string.IsNullOrWhiteSpace(Glyphs[0].GetText())) break;
                Glyphs.RemoveAt(0);
            }
            while (Glyphs.Count>0) {
                if (!string.IsNullOrWhiteSpace(Glyphs[Glyphs.Count-1].GetText())) break;
                Glyphs.RemoveAt(Glyphs.Count-1);
            }
        }
        // With no segments left, Position and Baseline fall back to 0, and Box stays the new
        // XRect2.
        Position = Glyphs.Count>0?Glyphs[0].GetStatus():0;
        Box = new XRect2();
        Baseline = Glyphs.Count>0?Glyphs[0].GetLeftInset():0;
        Extent = extent;
        Height = height;
        Level = level;
        Dictionary<string, int> fontLengths = new Dictionary<string, int>();
        Dictionary<double, int> sizeLengths = new Dictionary<double, int>();
        Dictionary<string, int> colorLengths = new Dictionary<string, int>();
        // Each segment's text length is added to a tally keyed by font PostScript name, by scale
        // and by pattern name. A segment without a target font is left out of the font tally only.
        foreach (var segment in Glyphs) {
            Box.Enclose(segment.GetBounds());
            var font = segment.FindTargetElement();
            if (font!=null) {
                var fontName = font.PostScriptName;
                int fontLength = 0;
                fontLengths.TryGetValue(fontName, out fontLength);
                fontLengths[fontName] = fontLength+segment.GetText().Length;
            }
            var size = segment.GetScale();
            int sizeLength = 0;
            sizeLengths.TryGetValue(size, out sizeLength);
            sizeLengths[size] = sizeLength+segment.GetText().Length;
            var color = segment.GetDisplayName().PatternName;
            int colorLength = 0;
            colorLengths.TryGetValue(color, out colorLength);
            colorLengths[color] = colorLength+segment.GetText().Length;
        }
        {
            // Strict > keeps the first entry reached on a tie. When no segment adds text, FontName
            // and ColorSpace stay null and FontSize stays 0, since this constructor sets no style
            // defaults.
            int bestFont = 0;
            foreach (KeyValuePair<string, int> entry in fontLengths) {
                if (entry.Value>bestFont) {
                    bestFont = entry.Value;
                    FontName = entry.Key;
                }
            }
        }
        {
            int bestSize = 0;
            foreach (KeyValuePair<double, int> entry in sizeLengths) {
                if (entry.Value>bestSize) {
                    bestSize = entry.Value;
                    FontSize = entry.Key;
                }
            }
        }
        {
            int bestColor = 0;
            foreach (KeyValuePair<string, int> entry in colorLengths) {
                if (entry.Value>bestColor) {
                    bestColor = entry.Value;
                    ColorSpace = entry.Key;
                }
            }
        }
        ListMarkers.TryReadMarkerAt(Text, ref Encoding, ref Marker);
        // FontFamily, IsItalic, IsFixedPitch and Weight are resolved only when a font name was
        // chosen; otherwise they keep null, false, false and 0.
        if (!string.IsNullOrEmpty(FontName)) ListMarkers.ResolveFontSpec(fonts, FontName, out FontFamily, out IsItalic, out IsFixedPitch, out Weight);
        if (Glyphs!=null && Glyphs.Count>0) Rotation = Glyphs[0].GetRotation();
        {
            // Rotation comes from the first segment and is snapped to a multiple of 90 for the
            // transform with to-even rounding: 80 becomes 90, 45 becomes 0 and 135 becomes 180.
            // Rotation itself keeps the unsnapped value.
            int angle = (int)Math.Round(Rotation/90.0)*90;
            Transform = ListMarkers.RotateBox(Box, angle);
        }
    }
}
/// <summary>
/// Equality requires all four members to match, with Label compared by string content. The label
/// constructor leaves the three ints at 0, and the numeric constructor leaves Label null.
/// </summary>
internal sealed class LookupKey {
    public int Group;
    public int Index;
    public int Slot;
    public string Label;
    public LookupKey(string label) { Label = label; }
    public LookupKey(int group, int index, int slot) { Group = group; Index = index; Slot = slot; }
    public override bool Equals(object obj) {
        LookupKey other = obj as LookupKey;
        return other!=null && Group==other.Group && Index==other.Index && Slot==other.Slot && Label==other.Label;
    }
    public override int GetHashCode() {
        int hash = 0;
        HashCodeHelper.CombineHash(ref hash, Group.GetHashCode());
        HashCodeHelper.CombineHash(ref hash, Index.GetHashCode());
        HashCodeHelper.CombineHash(ref hash, Slot.GetHashCode());
        // A null Label is left out of the hash; equal objects have equal labels, so their hashes
        // still agree.
        if (Label!=null) HashCodeHelper.CombineHash(ref hash, Label.GetHashCode());
        return hash;
    }
}
