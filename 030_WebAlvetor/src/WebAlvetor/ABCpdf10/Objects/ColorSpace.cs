/*
 * Represents a colour space object. Callers can read its family, name and component count, switch
 * families, and edit calibration data: white point, black point, gamma and an attached ICC
 * profile. Switching family replaces the whole atom with a fixed definition from GetDefinition, so
 * earlier parameters are lost. White and black points are cached as locked XColor instances whose
 * change handlers call back into the matching setters. ParseType maps a colour space atom to a
 * ColorSpaceType; the atom is either a bare name or an array headed by a family name. ParseType is
 * also used to find the base family of an indexed space.
 */
namespace WebAlvetor.ABCpdf10.Objects {
    [System.ComponentModel.Category("Component")]
    internal sealed class ColorSpace : IndirectObject, System.IEquatable<ColorSpace> {
        /// <summary>
        /// Built on first read by GetWhitePoint. SetWhitePoint drops it when a different colour or
        /// null is stored.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal XColor whitePoint;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal XColor blackPoint;
        internal ColorSpace(NativeObject native, ObjectSoup soup) : base(native, soup) {
        }
        [System.ComponentModel.Description("ColorSpace constructor.")]
        [System.ComponentModel.Category("Settings")]
        public ColorSpace(ObjectSoup soup) : base(StringTable.Get(-715246278)) {
            if (soup != null) {
                soup.Add(this);
            }
        }
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base(StringTable.Get(-715246278)) {
            // The atom is replaced before the object is added, so the soup receives it already in
            // the requested family.
            Initialize(type);
            if (soup != null) {
                soup.Add(this);
            }
        }
        [System.ComponentModel.Description("Test whether the two ColorSpaces are the same.")]
        [System.ComponentModel.Category("Settings")]
        public bool Equals(ColorSpace other) {
            return base.Equals((IndirectObject)other);
        }
        public string GetName() {
            return Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.ColorSpaceName, 0));
        }
        public string GetDetails() {
            return Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.ColorSpaceDetails, 0));
        }
        public int GetComponentCount() {
            return Guard.KeepAlive<int>(this, Native.GetInt(NativeProperty.ComponentCount, 0));
        }
        public ColorSpaceType GetColorSpaceType() {
            return (ColorSpaceType)Guard.KeepAlive<int>(this, Native.GetInt(NativeProperty.ColorSpaceType, 0));
        }
        public void SetColorSpaceType(ColorSpaceType type) {
            // Re-initialising only when the family actually changes keeps existing parameters when
            // the same family is set again.
            if (type != GetColorSpaceType()) {
                Initialize(type);
            }
        }
        /// <summary>
        /// For an indexed space, the base is the second element of the array, resolved and parsed.
        /// Any other family is its own base. A base that cannot be parsed gives Unknown.
        /// </summary>
        public ColorSpaceType GetBaseColorSpaceType() {
            ColorSpaceType type = GetColorSpaceType();
            if (type != ColorSpaceType.Indexed) {
                return type;
            }
            return ParseType(this, Resolve(Atom.GetArrayItem(GetAtom(), 1)));
        }
        public XColor GetWhitePoint() {
            if (whitePoint == null) {
                string value = GetString(StringTable.Get(-715246323));
                // Only text starting with a fixed prefix is parsed as an array. Any other stored
                // text leaves the cache empty and returns null.
                ArrayAtom components = value.StartsWith(StringTable.Get(-715249717)) ? Atom.FromString(value) as ArrayAtom : null;
                if (components != null) {
                    whitePoint = XColor.FromArray(components);
                    // The cached colour is locked. Edits that reach its handler go through
                    // SetWhitePoint, which checks the family again.
                    whitePoint.SetOptions(ColorOptions.Locked);
                    whitePoint.SetChangeHandler(new XColor.ChangeHandler((XColor color, object owner) => {
                        ((ColorSpace)owner).SetWhitePoint(color);
                    } ), this);
                }
            }
            return whitePoint;
        }
        public void SetWhitePoint(XColor color) {
            // Only a non-null colour is checked against the family, so clearing with null works in
            // any family. Only CalGray, CalRGB and Lab accept a colour.
            if (color != null) {
                ColorSpaceType type = GetColorSpaceType();
                if (type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab) {
                    throw new System.ArgumentException(StringTable.Get(-715246318));
                }
            }
            // A different colour, or null, detaches the cached one, so the cache is rebuilt from
            // the stored value on the next read.
            if (whitePoint != null && !object.ReferenceEquals(color, whitePoint)) {
                whitePoint.SetChangeHandler(null, null);
                whitePoint = null;
            }
            // A colour with exactly three components is written as its array text. A null colour,
            // or any other component count, writes a fixed replacement string instead. For
            // example, a two-component colour clears the value rather than throwing.
            if (color != null && color.GetComponents().Count == 3) {
                SetString(StringTable.Get(-715246114), color.GetComponentsAtom().ToString());
                return;
            }
            SetString(StringTable.Get(-715246114), StringTable.Get(-715246172));
        }
        public XColor GetBlackPoint() {
            // Same lazy, locked, handler-backed caching as GetWhitePoint, with its own key and
            // setter.
            if (blackPoint == null) {
                string value = GetString(StringTable.Get(-715246205));
                ArrayAtom components = value.StartsWith(StringTable.Get(-715249717)) ? Atom.FromString(value) as ArrayAtom : null;
                if (components != null) {
                    blackPoint = XColor.FromArray(components);
                    blackPoint.SetOptions(ColorOptions.Locked);
                    blackPoint.SetChangeHandler(new XColor.ChangeHandler((XColor color, object owner) => {
                        ((ColorSpace)owner).SetBlackPoint(color);
                    } ), this);
                }
            }
            return blackPoint;
        }
        public void SetBlackPoint(XColor color) {
            if (color != null) {
                ColorSpaceType type = GetColorSpaceType();
                if (type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab) {
                    throw new System.ArgumentException(StringTable.Get(-715246488));
                }
            }
            if (blackPoint != null && !object.ReferenceEquals(color, blackPoint)) {
                blackPoint.SetChangeHandler(null, null);
                blackPoint = null;
            }
            // Three components are stored as array text. A null colour, or any other count, stores
            // an empty string.
            if (color != null && color.GetComponents().Count == 3) {
                SetString(StringTable.Get(-715246508), color.GetComponentsAtom().ToString());
                return;
            }
            SetString(StringTable.Get(-715246534), string.Empty);
        }
        /// <summary>
        /// Reads the parameter dictionary from the second array element. A CalGray space keeps the
        /// gamma only when it is a single number; other families keep it only when it is an array.
        /// A stored value of the wrong kind therefore yields null.
        /// </summary>
        public Atom GetGamma() {
            DictAtom parameters = Resolve(Atom.GetArrayItem(GetAtom(), 1)) as DictAtom;
            Atom gamma = Resolve(Atom.GetDictItem(parameters, StringTable.Get(-715246588)));
            if (GetColorSpaceType() == ColorSpaceType.CalGray) {
                return gamma as NumAtom;
            }
            return gamma as ArrayAtom;
        }
        public void SetGamma(Atom gamma) {
            // Accepted only as a NumAtom for CalGray or as an ArrayAtom for CalRGB; the atom's
            // text form is stored. Null skips every check and stores an empty string.
            if (gamma != null) {
                ColorSpaceType type = GetColorSpaceType();
                if (type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB) {
                    throw new System.ArgumentException(StringTable.Get(-715246576));
                }
                if (type == ColorSpaceType.CalGray && !(gamma is NumAtom)) {
                    throw new System.ArgumentException(StringTable.Get(-715246372));
                }
                if (type == ColorSpaceType.CalRGB && !(gamma is ArrayAtom)) {
                    throw new System.ArgumentException(StringTable.Get(-715246447));
                }
                SetString(StringTable.Get(-715245737), gamma.ToString());
                return;
            }
            SetString(StringTable.Get(-715245786), string.Empty);
        }
        public IccProfile GetIccProfile() {
            if (Soup != null) {
                return Soup[Guard.KeepAlive<int>(this, Native.GetInt(NativeProperty.IccProfileID, 0))] as IccProfile;
            }
            return null;
        }
        public void SetIccProfile(IccProfile profile) {
            // Setting the profile that is already attached does nothing. Otherwise a soup is
            // required, and a profile not yet in it is added to obtain an ID. The family is
            // switched to ICCBased before the ID is stored, because SetColorSpaceType replaces the
            // atom. An invalid stored profile raises InvalidOperationException after the change
            // has been made.
            if (object.Equals(profile, GetIccProfile())) {
                return;
            }
            if (Soup == null) {
                throw Errors.InvalidOperation(StringTable.Get(-715245811));
            }
            int id;
            if (!Soup.Contains(profile)) {
                id = Soup.Add(profile);
            } else {
                id = profile.GetID();
            }
            SetColorSpaceType(ColorSpaceType.ICCBased);
            Native.SetInt(NativeProperty.IccProfileID, 0, id);
            if (!GetIccProfile().IsValid()) {
                throw Errors.InvalidOperation(StringTable.Get(-715245581));
            }
            System.GC.KeepAlive(this);
        }
        internal void Initialize(ColorSpaceType type) {
            // The definition text is parsed into a new atom, which replaces the current one as a
            // whole.
            SetAtom(Atom.FromString(GetDefinition(type)));
        }
        internal static string GetDefinition(ColorSpaceType type) {
            // Each listed family maps to its own fixed definition string. Any other value,
            // including Unknown, falls back to the RGB definition.
            switch (type) {
            case ColorSpaceType.Gray:
                return StringTable.Get(-715245653);
            case ColorSpaceType.RGB:
                return StringTable.Get(-715246278);
            case ColorSpaceType.CMYK:
                return StringTable.Get(-715245635);
            case ColorSpaceType.CalGray:
                return StringTable.Get(-715245681);
            case ColorSpaceType.CalRGB:
                return StringTable.Get(-715246014);
            case ColorSpaceType.ICCBased:
                return StringTable.Get(-715245920);
            case ColorSpaceType.Lab:
                return StringTable.Get(-715245943);
            case ColorSpaceType.Indexed:
                return StringTable.Get(-715245223);
            case ColorSpaceType.Separation:
                return StringTable.Get(-715245144);
            case ColorSpaceType.DeviceN:
                return StringTable.Get(-715245132);
            case ColorSpaceType.Pattern:
                return StringTable.Get(-715245471);
            default:
                return StringTable.Get(-715246278);
            }
        }
        /// <summary>
        /// An array is classified by its resolved first element; a bare name is classified by the
        /// name itself. Arrays match only the parameterised families, and names only the three
        /// device families. An empty array leaves atom null. An empty array, a head that is not a
        /// name, any other atom kind or an unrecognised name all give Unknown.
        /// </summary>
        internal static ColorSpaceType ParseType(IndirectObject owner, Atom atom) {
            atom = owner.Resolve(atom);
            if (atom is ArrayAtom) {
                ArrayAtom array = (ArrayAtom)atom;
                atom = array.Count > 0 ? owner.Resolve(array[0]) : null;
                string family = Atom.GetName(atom);
                if (!string.IsNullOrEmpty(family)) {
                    if (family == StringTable.Get(-715245477)) {
                        return ColorSpaceType.CalGray;
                    }
                    if (family == StringTable.Get(-715245527)) {
                        return ColorSpaceType.CalRGB;
                    }
                    if (family == StringTable.Get(-715245532)) {
                        return ColorSpaceType.ICCBased;
                    }
                    if (family == StringTable.Get(-715245515)) {
                        return ColorSpaceType.Lab;
                    }
                    if (family == StringTable.Get(-715245553)) {
                        return ColorSpaceType.Indexed;
                    }
                    if (family == StringTable.Get(-715245539)) {
                        return ColorSpaceType.Separation;
                    }
                    if (family == StringTable.Get(-715245333)) {
                        return ColorSpaceType.DeviceN;
                    }
                    if (family == StringTable.Get(-715245318)) {
                        return ColorSpaceType.Pattern;
                    }
                }
            } else if (atom is NameAtom) {
                string name = Atom.GetName(atom);
                if (!string.IsNullOrEmpty(name)) {
                    if (name == StringTable.Get(-715245368)) {
                        return ColorSpaceType.Gray;
                    }
                    if (name == StringTable.Get(-715245349)) {
                        return ColorSpaceType.RGB;
                    }
                    if (name == StringTable.Get(-715245397)) {
                        return ColorSpaceType.CMYK;
                    }
                }
            }
            return ColorSpaceType.Unknown;
        }
        internal static ColorSpace[] FromIDs(int[] ids, ObjectSoup soup) {
            return IndirectObject.FromIDs<ColorSpace>(ids, soup);
        }
    }
}
