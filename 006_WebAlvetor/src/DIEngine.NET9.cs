/*
 * Defines a document element that reports its label, color space and sample to a visitor, a small
 * margins struct, and an immutable options record read from a document dictionary. ContentElement3
 * is built from an atom and a document, from a document alone, or from another element's document,
 * and Accept walks its three entries in a fixed order, reporting failures to the visitor instead
 * of throwing. ImageOptions2 enumerates a dictionary's pairs once, matches each key against
 * resolved names and stores typed values, with an optional key set that gates some entries. Its
 * static parse helpers turn names into RenderingIntent2 and BlendMode2 values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContentElement3 : ColorSpaceElement2 {
    //----------------------------------------------------------------
    // Internal Members
    //----------------------------------------------------------------
    #region Internal Members

    private static class EventHandlers {
        public static Element.ElementFactory ClickHandler;
        public static Element.ElementFactory ChangeHandler;
    }

    public ContentElement3() { }
    /// <summary>
    /// An Initialize result of false becomes an ArgumentException, so a constructed instance has
    /// always passed initialization.
    /// </summary>
    public ContentElement3(Atom contents, IndirectObject document) : this() {
        if (!Initialize(contents, document)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public ContentElement3(IndirectObject document) : this() {
        if (!Initialize(document)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Only Owned and Shared change atom ownership; any other mode leaves SetOwnsAtom uncalled.
    /// element must not be null, since its document is read at once.
    /// </summary>
    public ContentElement3(Element element, CreateMode mode = 0) : this() {
        if (mode == CreateMode.Owned) { SetOwnsAtom(true); }
        if (mode == CreateMode.Shared) { SetOwnsAtom(false); }
        AttachDocument(element.GetDocument());
    }
    /// <summary>
    /// Keys for which the base lookup returns zero are treated as Required rather than left without
    /// flags.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags b = base.GetKeyKind(key);
        return b != 0 ? b : ElementFlags.Required;
    }
    /// <summary>
    /// The finally runs on every exit, including the early return when BeginElement declines, so
    /// EndElement is always paired with BeginElement and the stored visitor is cleared. Exceptions
    /// from any step go to ReportError and are not rethrown.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);

            // The three keys are announced in this fixed order. A missing value gets an empty
            // BeginBlock in its place, while a present color space or sample visits itself.
            visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
            if (GetLabel() == null) {
                visitor.BeginBlock();
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42012371));
            ColorSpaceElement2 bz = GetColorSpace();
            if (bz == null) {
                visitor.BeginBlock();
            }
            if (bz != null) {
                bz.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42012405));

            SampleElement e = GetSample();
            if (e == null) {
                visitor.BeginBlock();
            }
            if (e != null) {
                e.Accept(visitor);
            }

            return;
        }
        catch (Exception e) {
            visitor.ReportError(this, e);
            return;
        }
        finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// The label lives at index 1 of the element's array; SetLabel writes the same slot.
    /// </summary>
    public string GetLabel() {
        return GetStringValueAt(GetArray(), 1);
    }
    public void SetLabel(string value) {
        SetStringValueAt(GetArray(), 1, value);
    }
    #endregion
}
/// <summary>
/// Auto layout lets the runtime reorder the four fields, so this struct cannot be marshaled to
/// native code that expects a fixed layout.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct Margins {
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
    public Margins(int left, int top, int right, int bottom) {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }
}
/// <summary>
/// Every field is readonly and set only by the constructor. A null nullable field means the
/// dictionary lacked that entry or the key set filtered it out.
/// </summary>
internal sealed class ImageOptions2 {
    public readonly double? Opacity;
    public readonly Alignment? Alignment;
    public readonly Direction? Direction;
    public readonly double? Angle;
    public readonly double[] Offsets;
    public readonly double? Spacing;
    public readonly RenderingIntent2? DisplayMode;
    public readonly bool? Visible;
    public readonly bool? Enabled;
    public readonly int? Priority;
    public readonly string Label;
    public readonly double? Length;
    public readonly Atom Start;
    public readonly Atom End;
    public readonly Atom Origin;
    public readonly Atom Target;
    public readonly double? Tolerance;
    public readonly double? Ratio;
    public readonly bool? Wrap;
    public readonly BlendMode2[] Flags;
    public readonly Atom Source;
    public readonly double? Width;
    public readonly double? Height;
    public readonly bool? Hidden;
    public readonly bool? Locked;
    private ImageOptions2() { }

    /// <summary>
    /// The atom must resolve to a dictionary; otherwise dict is null and enumeration fails. When
    /// keys is null, every recognized entry is read. When keys is given, gated entries are read
    /// only if their gating name is in the set. Visible, Enabled, Priority, Ratio, Wrap, Flags,
    /// Width, Height, Hidden, Locked and the atom-valued entries are read regardless of the set.
    /// </summary>
    public ImageOptions2(IndirectObject document, Atom atom, HashSet<string> keys) {
        DictAtom dict = document.ResolveAtom(atom) as DictAtom;
        DictAtom.PairEnumerator pairs = dict.GetPairEnumerator();
        try {
            while (pairs.MoveNext()) {
                KeyValuePair<string, Atom> arg = pairs.Current;
                string child = arg.Key;
                if (child == null) {
                    continue;
                }
                if (child == ManifestStrings.ResolveString(-42023802)) {
                    Opacity = keys != null && !keys.Contains(ManifestStrings.ResolveString(-42046319))
                        ? default(double?)
                        : Atom.GetRealValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42023777)) {
                    Alignment = keys != null && !keys.Contains(ManifestStrings.ResolveString(-42046215))
                        ? default(Alignment?)
                        : (Alignment)Atom.GetIntValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42023788)) {
                    Direction = keys != null && !keys.Contains(ManifestStrings.ResolveString(-42046239))
                        ? default(Direction?)
                        : (Direction)Atom.GetIntValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42023699)) {
                    Angle = keys != null && !keys.Contains(ManifestStrings.ResolveString(-42046231))
                        ? default(double?)
                        : Atom.GetRealValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42071005)) {
                    // The value is a two-element array holding an offsets array and a number; for
                    // [[3 2] 0], Offsets becomes {3, 2} and Spacing becomes 0. Any other shape
                    // fails a cast with InvalidCastException.
                    if (keys == null || keys.Contains(ManifestStrings.ResolveString(-42041727))) {
                        ArrayAtom entry = (ArrayAtom)document.ResolveAtom(arg.Value);
                        ArrayAtom offsetArray = (ArrayAtom)document.ResolveAtom(entry[0]);
                        NumberAtom bw = (NumberAtom)document.ResolveAtom(entry[1]);
                        Offsets = new double[offsetArray.Count];
                        Spacing = bw.RealValue;
                        for (int index = 0; index < Offsets.Length; index++) {
                            Offsets[index] = ((NumberAtom)document.ResolveAtom(offsetArray[index])).RealValue;
                        }
                    }
                }
                else if (child == ManifestStrings.ResolveString(-42070675)) {
                    // DisplayMode uses the same gating name as Angle and Tolerance, so one name in
                    // the set admits all three.
                    DisplayMode = keys != null && !keys.Contains(ManifestStrings.ResolveString(-42046231))
                        ? default(RenderingIntent2?)
                        : ParseDisplayMode(Atom.GetNameText(document.ResolveAtom(arg.Value)));
                }
                else if (child == ManifestStrings.ResolveString(-42023693)) {
                    Visible = Atom.GetBoolValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42023736)) {
                    Enabled = Atom.GetBoolValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42023636)) {
                    Priority = Atom.GetIntValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42072043)) {
                    // Expects a two-element array of a name and a number, read into Label and
                    // Length.
                    if (keys == null || keys.Contains(ManifestStrings.ResolveString(-42046265))) {
                        ArrayAtom c = (ArrayAtom)document.ResolveAtom(arg.Value);
                        Label = ((NameAtom)document.ResolveAtom(c[0])).Text;
                        Length = ((NumberAtom)document.ResolveAtom(c[1])).RealValue;
                    }
                }
                else if (child == ManifestStrings.ResolveString(-42070764)) {
                    // This key is only a fallback. If the dictionary also holds the preferred key,
                    // that one sets Start whatever order the pairs arrive in. End and Origin
                    // follow the same pattern.
                    if (!dict.HasKey(ManifestStrings.ResolveString(-42023622))) {
                        Start = arg.Value;
                    }
                }
                else if (child == ManifestStrings.ResolveString(-42023622)) {
                    Start = arg.Value;
                }
                else if (child == ManifestStrings.ResolveString(-42023632)) {
                    if (!dict.HasKey(ManifestStrings.ResolveString(-42023797))) {
                        End = arg.Value;
                    }
                }
                else if (child == ManifestStrings.ResolveString(-42023797)) {
                    End = arg.Value;
                }
                else if (child == ManifestStrings.ResolveString(-42054917)) {
                    if (!dict.HasKey(ManifestStrings.ResolveString(-42023666))) {
                        Origin = arg.Value;
                    }
                }
                else if (child == ManifestStrings.ResolveString(-42023666)) {
                    Origin = arg.Value;
                }
                else if (child == ManifestStrings.ResolveString(-42023743)) {
                    Target = arg.Value;
                }
                else if (child == ManifestStrings.ResolveString(-42023686)) {
                    Tolerance = keys != null && !keys.Contains(ManifestStrings.ResolveString(-42046231))
                        ? default(double?)
                        : Atom.GetRealValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42023714)) {
                    Ratio = Atom.GetRealValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42011674)) {
                    Wrap = Atom.GetBoolValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42045463)) {
                    Flags = ParseFlagList(arg.Value);
                }
                else if (child == ManifestStrings.ResolveString(-42045480)) {
                    // Like Start, End, Origin and Target, Source keeps the atom without
                    // ResolveAtom, so callers must resolve it against the document themselves.
                    Source = arg.Value;
                }
                else if (child == ManifestStrings.ResolveString(-42046207)) {
                    Width = Atom.GetRealValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42046200)) {
                    Height = Atom.GetRealValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42008610)) {
                    Hidden = Atom.GetBoolValue(document.ResolveAtom(arg.Value));
                }
                else if (child == ManifestStrings.ResolveString(-42023721)) {
                    Locked = Atom.GetBoolValue(document.ResolveAtom(arg.Value));
                }
            }
        }
        finally {
            // Runs even when a cast or parse throws partway through the pairs.
            pairs.Dispose();
        }
    }


    /// <summary>
    /// Enum.TryParse is case-sensitive here and also accepts numeric strings, including numbers
    /// with no named member. Any other text throws, with the name placed before the resolved
    /// message.
    /// </summary>
    public static RenderingIntent2 ParseDisplayMode(string arg) {
        RenderingIntent2 bt;
        if (!Enum.TryParse(arg, out bt)) {
            throw new Exception(arg + ManifestStrings.ResolveString(-42383830));
        }
        return bt;
    }
    /// <summary>
    /// A single name gives a one-element array, and an array gives one flag per element in order,
    /// so an empty array yields an empty result. A non-name element, or a value of another atom
    /// type, throws InvalidCastException.
    /// </summary>
    public static BlendMode2[] ParseFlagList(Atom arg) {
        if (arg is NameAtom) {
            return new BlendMode2[] { ParseFlag(((NameAtom)arg).Text) };
        }
        ArrayAtom c = (ArrayAtom)arg;
        BlendMode2[] e = new BlendMode2[c.Count];
        for (int n = 0; n < e.Length; n++) {
            e[n] = ParseFlag(((NameAtom)c[n]).Text);
        }
        return e;
    }
    /// <summary>
    /// One specific name is mapped to Normal before the enum parse, so that name need not match a
    /// BlendMode2 member name. Other names are parsed the same way as in ParseDisplayMode.
    /// </summary>
    public static BlendMode2 ParseFlag(string arg) {
        if (arg == ManifestStrings.ResolveString(-42070838)) {
            return BlendMode2.Normal;
        }
        BlendMode2 bw;
        if (!Enum.TryParse(arg, out bw)) {
            throw new Exception(arg + ManifestStrings.ResolveString(-42383865));
        }
        return bw;
    }
}
