/*
 * Wraps a color space as an indirect object whose Content atom is either a bare name or an array
 * whose first element names the family. ParseColorSpaceType turns Content into a ColorSpaceKind on
 * every read, and SetColorSpaceType replaces Content with the atom parsed from GetTypeName's
 * string. Family parameters come from the element at index 1 of Content: the base space for
 * Indexed and the dictionary holding gamma. White and black points are parsed once into cached
 * color objects whose change handlers call back into the setters. The ICC profile is linked by an
 * object id stored on the native handle and looked up in Soup.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;

[Category("Component")]
sealed class ColorSpaceConverter : IndirectObject, IEquatable<ColorSpaceConverter>
{
    /// <summary>
    /// Both caches hold colors handed out by the getters. Each cached color carries a change
    /// handler that writes edits back, and the setters release that handler before dropping a
    /// cache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal PdfColor WhitePointCache;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal PdfColor BlackPointCache;

    /// <summary>
    /// Wraps an existing native handle in root. No type is set or parsed here.
    /// </summary>
    internal ColorSpaceConverter(NativeThingHandle handle, ObjectCollection root)
        : base(handle, root)
    {
    }

    [Category("Settings")]
    [Description("ColorSpace constructor.")]
    public ColorSpaceConverter(ObjectCollection doc)
        : base(ManifestStrings.ResolveString(-42028373))
    {
        // With a null doc the object stays unregistered; otherwise it is added to doc.
        if (doc != null)
        {
            doc.AddObject(this);
        }
    }

    [Category("Settings")]
    [Description("ColorSpace constructor.")]
    public ColorSpaceConverter(ObjectCollection doc, ColorSpaceKind colorSpaceType)
        : base(ManifestStrings.ResolveString(-42028373))
    {
        // The type is written before the object is added, so doc receives it already typed.
        SetColorSpaceType(colorSpaceType);
        if (doc != null)
        {
            doc.AddObject(this);
        }
    }

    [Category("Settings")]
    [Description("Test whether the two ColorSpaces are the same.")]
    public bool Equals(ColorSpaceConverter obj)
    {
        // Equality is whatever the base decides; the point caches play no part.
        return base.Equals(obj);
    }

    [Category("Settings")]
    [Description("The type of color space.")]
    [Obsolete("Use 'ColorSpace.ColorSpaceType' instead.", false)]
    public string TypeName
    {
        get;
    }

    [Category("Settings")]
    [Description("Any name associated with the color space.")]
    public string Name
    {
        get;
    }

    [Category("Settings")]
    [Description("The number of color components in the color space.")]
    public int ComponentCount
    {
        get;
    }

    [Category("Settings")]
    [Description("The type of color space.")]
    public ColorSpaceKind ColorSpaceType
    {
        // Parsed fresh from Content on every read; nothing is cached.
        get { return ParseColorSpaceType(this, Content); }
        set
        {
            // SetColorSpaceType replaces Content entirely, so writing the current type is skipped.
            // This keeps Content, including any array parameters, exactly as it is.
            if (value != ColorSpaceType)
            {
                SetColorSpaceType(value);
            }
        }
    }

    [Category("Settings")]
    [Description("The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.")]
    public ColorSpaceKind BaseType
    {
        get
        {
            // For Indexed, the type is parsed from the element at index 1 of Content with the same
            // rules. Every other type is its own base, calibrated ones included.
            ColorSpaceKind kind = this.ColorSpaceType;
            if (kind != ColorSpaceKind.Indexed)
            {
                return kind;
            }
            return ParseColorSpaceType(this, ResolveAtom(Atom.GetChild(Content, 1)));
        }
    }

    /// <summary>
    /// Unlike BaseType, this maps calibrated spaces to their device counterparts: CalGray gives
    /// DeviceGray and CalRGB gives DeviceRGB. ICCBased defers to the profile's alternate space,
    /// Indexed parses index 1 of Content, and None or any unlisted kind falls back to DeviceRGB.
    /// </summary>
    internal ColorSpaceKind ResolveBaseType()
    {
        switch (ColorSpaceType)
        {
            case ColorSpaceKind.DeviceGray:
                return ColorSpaceKind.DeviceGray;
            case ColorSpaceKind.DeviceRGB:
                return ColorSpaceKind.DeviceRGB;
            case ColorSpaceKind.DeviceCMYK:
                return ColorSpaceKind.DeviceCMYK;
            case ColorSpaceKind.CalGray:
                return ColorSpaceKind.DeviceGray;
            case ColorSpaceKind.CalRGB:
                return ColorSpaceKind.DeviceRGB;
            case ColorSpaceKind.ICCBased:
                return IccProfile.AlternateColorSpace;
            case ColorSpaceKind.Lab:
                return ColorSpaceKind.Lab;
            case ColorSpaceKind.Indexed:
                return ParseColorSpaceType(this, ResolveAtom(Atom.GetChild(Content, 1)));
            case ColorSpaceKind.Pattern:
                return ColorSpaceKind.Pattern;
            case ColorSpaceKind.Separation:
                return ColorSpaceKind.Separation;
            case ColorSpaceKind.DeviceN:
                return ColorSpaceKind.DeviceN;
            default:
                return ColorSpaceKind.DeviceRGB;
        }
    }

    [Category("Settings")]
    [Description("The white point for the color space specified in CIE 1931 XYZ space.")]
    public PdfColor WhitePoint
    {
        get
        {
            // The cache is filled only when the stored value parses as an array. Otherwise it
            // stays null and the next read tries again.
            if (WhitePointCache == null)
            {
                string text = GetValue(ManifestStrings.ResolveString(-42429918));
                ArrayAtom array = text.StartsWith(ManifestStrings.ResolveString(-42061193)) ? (Atom.FromString(text) as ArrayAtom) : null;
                if (array != null)
                {
                    WhitePointCache = PdfColor.FromAtoms(array);
                    WhitePointCache.ColorSpace = PdfColor.Space.Read;
                    // Edits to the returned color call the setter with this same instance, so the
                    // setter keeps the cache and only rewrites the stored value.
                    WhitePointCache.SetChangeHandler(new PdfColor.ColorChangedHandler((PdfColor color, object owner) =>
                    {
                        ((ColorSpaceConverter)owner).WhitePoint = color;
                    }), this);
                }
            }
            return WhitePointCache;
        }
        set
        {
            // Only CalGray, CalRGB and Lab accept a point. A new object replaces the cache and
            // releases the old object's handler, so the old object no longer writes back. Setting
            // the same instance keeps it, and null releases it too.
            if (value != null)
            {
                ColorSpaceKind kind = ColorSpaceType;
                if (kind != ColorSpaceKind.CalGray && kind != ColorSpaceKind.CalRGB && kind != ColorSpaceKind.Lab)
                {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42429899));
                }
            }
            if (WhitePointCache != null && !ReferenceEquals(value, WhitePointCache))
            {
                WhitePointCache.SetChangeHandler(null, null);
                WhitePointCache = null;
            }
            // Only a three-component color is serialized. Null or any other count writes a fixed
            // string instead.
            if (value != null && value.Components.Count == 3)
            {
                SetValue(ManifestStrings.ResolveString(-42429839), value.ToAtoms().ToString());
                return;
            }
            SetValue(ManifestStrings.ResolveString(-42429839), ManifestStrings.ResolveString(-42429861));
        }
    }

    [Category("Settings")]
    [Description("The black point for the color space specified in CIE 1931 XYZ space.")]
    public PdfColor BlackPoint
    {
        get
        {
            // Parsed and cached the same way as WhitePoint, with a handler that writes back
            // through the BlackPoint setter.
            if (BlackPointCache == null)
            {
                string text = GetValue(ManifestStrings.ResolveString(-42429788));
                ArrayAtom array = text.StartsWith(ManifestStrings.ResolveString(-42061193)) ? (Atom.FromString(text) as ArrayAtom) : null;
                if (array != null)
                {
                    BlackPointCache = PdfColor.FromAtoms(array);
                    BlackPointCache.ColorSpace = PdfColor.Space.Read;
                    BlackPointCache.SetChangeHandler(new PdfColor.ColorChangedHandler((PdfColor color, object owner) =>
                    {
                        ((ColorSpaceConverter)owner).BlackPoint = color;
                    }), this);
                }
            }
            return BlackPointCache;
        }
        set
        {
            // Follows the WhitePoint setter's rules, except that null or a color without exactly
            // three components stores an empty string.
            if (value != null)
            {
                ColorSpaceKind kind = ColorSpaceType;
                if (kind != ColorSpaceKind.CalGray && kind != ColorSpaceKind.CalRGB && kind != ColorSpaceKind.Lab)
                {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42429809));
                }
            }
            if (BlackPointCache != null && !ReferenceEquals(value, BlackPointCache))
            {
                BlackPointCache.SetChangeHandler(null, null);
                BlackPointCache = null;
            }
            if (value != null && value.Components.Count == 3)
            {
                SetValue(ManifestStrings.ResolveString(-42429749), value.ToAtoms().ToString());
                return;
            }
            SetValue(ManifestStrings.ResolveString(-42429731), string.Empty);
        }
    }

    [Category("Settings")]
    [Description("The gamma correction for the color space.")]
    public Atom Gamma
    {
        get
        {
            // Gamma lives in the dictionary at index 1 of Content. CalGray expects a number and
            // every other type an array, so a value of the wrong atom type reads as null.
            DictAtom dict = ResolveAtom(Atom.GetChild(Content, 1)) as DictAtom;
            Atom atom = ResolveAtom(Atom.GetChild(dict, ManifestStrings.ResolveString(-42051099)));
            if (this.ColorSpaceType == ColorSpaceKind.CalGray)
            {
                return atom as NumberAtom;
            }
            return atom as ArrayAtom;
        }
        set
        {
            // Only CalGray, which takes a number, and CalRGB, which takes an array, accept a
            // gamma. Null writes an empty string for any type.
            if (value != null)
            {
                ColorSpaceKind kind = ColorSpaceType;
                if (kind != ColorSpaceKind.CalGray && kind != ColorSpaceKind.CalRGB)
                {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42429637));
                }
                if (kind == ColorSpaceKind.CalGray && !(value is NumberAtom))
                {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42429593));
                }
                if (kind == ColorSpaceKind.CalRGB && !(value is ArrayAtom))
                {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42429510));
                }
                SetValue(ManifestStrings.ResolveString(-42429444), value.ToString());
                return;
            }
            SetValue(ManifestStrings.ResolveString(-42429491), string.Empty);
        }
    }

    [Category("Settings")]
    [Description("Any ICC Color Profile associated with this color space.")]
    public IccProfile IccProfile
    {
        // The profile is found by an object id read from a native property and looked up in Soup;
        // with no Soup there is no profile. GC.KeepAlive keeps this object from being finalized
        // before the native read finishes.
        get { if (Soup == null) return null; int objectId = Handle.GetPropInt32(LookupKeys3.LookupKey056, 0); GC.KeepAlive(this); return Soup[objectId] as IccProfile; }
        set
        {
            // Nothing happens when value equals the current profile. Otherwise Soup is required.
            // The value is added to Soup unless it is already there, in which case its ObjectId is
            // reused. Then the type becomes ICCBased, and only after that is the id stored.
            // Finally, onj on the profile read back must return true, or an exception is thrown.
            if (!object.Equals(value, IccProfile))
            {
                if (Soup == null)
                {
                    throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42429482));
                }
                int objectId;
                if (!Soup.Contains(value))
                {
                    objectId = Soup.AddObject(value);
                }
                else
                {
                    objectId = value.ObjectId;
                }
                ColorSpaceType = ColorSpaceKind.ICCBased;
                Handle.SetPropInt32(LookupKeys3.LookupKey056, 0, objectId);
                if (!IccProfile.onj())
                {
                    throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42430440));
                }
                GC.KeepAlive(this);
            }
        }
    }

    internal void SetColorSpaceType(ColorSpaceKind kind)
    {
        // Replaces Content with the atom parsed from the type's string, discarding whatever
        // Content held before.
        Content = Atom.FromString(GetTypeName(kind));
    }

    internal static string GetTypeName(ColorSpaceKind kind)
    {
        // None and any unlisted kind get the DeviceRGB string, which is also the string the public
        // constructors pass to the base.
        switch (kind)
        {
            case ColorSpaceKind.DeviceGray:
                return ManifestStrings.ResolveString(-42242182);
            case ColorSpaceKind.DeviceRGB:
                return ManifestStrings.ResolveString(-42028373);
            case ColorSpaceKind.DeviceCMYK:
                return ManifestStrings.ResolveString(-42430352);
            case ColorSpaceKind.CalGray:
                return ManifestStrings.ResolveString(-42430394);
            case ColorSpaceKind.CalRGB:
                return ManifestStrings.ResolveString(-42430309);
            case ColorSpaceKind.ICCBased:
                return ManifestStrings.ResolveString(-42430107);
            case ColorSpaceKind.Lab:
                return ManifestStrings.ResolveString(-42430132);
            case ColorSpaceKind.Indexed:
                return ManifestStrings.ResolveString(-42430052);
            case ColorSpaceKind.Pattern:
                return ManifestStrings.ResolveString(-42428819);
            case ColorSpaceKind.Separation:
                return ManifestStrings.ResolveString(-42428855);
            case ColorSpaceKind.DeviceN:
                return ManifestStrings.ResolveString(-42428764);
        }
        return ManifestStrings.ResolveString(-42028373);
    }

    internal static ColorSpaceKind ParseColorSpaceType(IndirectObject owner, Atom atom)
    {
        // Content is resolved, then read in one of two shapes. An array is identified by its
        // resolved first element, compared with eight family names; an empty array, an empty name
        // or an unknown name gives None. A bare name is checked only against the three device
        // names, and any other atom gives None.
        atom = owner.ResolveAtom(atom);
        ArrayAtom array = atom as ArrayAtom;
        if (array != null)
        {
            atom = ((array.Count > 0) ? owner.ResolveAtom(array[0]) : null);
            string text = Atom.GetNameText(atom);
            if (!string.IsNullOrEmpty(text))
            {
                string typeName = text;
                if (ManifestStrings.ResolveString(-42067273) == typeName)
                {
                    return ColorSpaceKind.CalGray;
                }
                if (ManifestStrings.ResolveString(-42067219) == typeName)
                {
                    return ColorSpaceKind.CalRGB;
                }
                if (ManifestStrings.ResolveString(-42067202) == typeName)
                {
                    return ColorSpaceKind.ICCBased;
                }
                if (ManifestStrings.ResolveString(-42067255) == typeName)
                {
                    return ColorSpaceKind.Lab;
                }
                if (ManifestStrings.ResolveString(-42065565) == typeName)
                {
                    return ColorSpaceKind.Indexed;
                }
                if (ManifestStrings.ResolveString(-42067327) == typeName)
                {
                    return ColorSpaceKind.Pattern;
                }
                if (ManifestStrings.ResolveString(-42067290) == typeName)
                {
                    return ColorSpaceKind.Separation;
                }
                if (!(ManifestStrings.ResolveString(-42067309) == typeName))
                {
                    return ColorSpaceKind.None;
                }
                return ColorSpaceKind.DeviceN;
            }
            else
            {
                return ColorSpaceKind.None;
            }
        }
        else
        {
            NameAtom name = atom as NameAtom;
            if (name != null)
            {
                string text2 = Atom.GetNameText(atom);
                if (!string.IsNullOrEmpty(text2))
                {
                    string deviceName = text2;
                    if (ManifestStrings.ResolveString(-42045617) == deviceName)
                    {
                        return ColorSpaceKind.DeviceGray;
                    }
                    if (ManifestStrings.ResolveString(-42065539) == deviceName)
                    {
                        return ColorSpaceKind.DeviceRGB;
                    }
                    if (ManifestStrings.ResolveString(-42067375) == deviceName)
                    {
                        return ColorSpaceKind.DeviceCMYK;
                    }
                    return ColorSpaceKind.None;
                }
                else
                {
                    return ColorSpaceKind.None;
                }
            }
            return ColorSpaceKind.None;
        }
    }
}
