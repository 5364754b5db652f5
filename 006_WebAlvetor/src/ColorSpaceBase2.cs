/*
 * Abstract description of a color space: each instance carries a spec version, an object kind, a
 * name and a display name with a capitalized first letter, plus operands supplied through the copy
 * constructor. Subclasses provide the writer and WithOperands. The nested wrapper presents an
 * instance as an ExpressionBuilder3 whose style, renderer and format all come from the wrapped
 * color space, and whose Apply returns the wrapper unchanged.
 */
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal abstract partial class ColorSpaceBase2 {
  public readonly SpecVersion Kind;
  public readonly PdfObjectKind ValueType;
  public readonly string Name;
  public readonly string DisplayName;
  public readonly NumberedNode[] Operands;

  public abstract AtomKind CreateWriter();
  public abstract ColorSpaceBase2 WithOperands(NumberedNode[] operands);

  protected ColorSpaceBase2(SpecVersion kind, PdfObjectKind valueType, string name) {
    Kind = kind;
    ValueType = valueType;
    Name = name;
    DisplayName = Capitalize(name);
  }
  /// <summary>
  /// ValueType is not assigned here, so it keeps the enum's default value; Operands stays null in
  /// both name-based constructors.
  /// </summary>
  protected ColorSpaceBase2(SpecVersion kind, string name) {
    Kind = kind;
    Name = name;
    DisplayName = Capitalize(name);
  }
  /// <summary>
  /// Copies every descriptor field from other, so DisplayName is reused rather than computed again;
  /// only Operands changes.
  /// </summary>
  protected ColorSpaceBase2(ColorSpaceBase2 other, NumberedNode[] operands) {
    Kind = other.Kind;
    ValueType = other.ValueType;
    Name = other.Name;
    DisplayName = other.DisplayName;
    Operands = operands;
  }

  internal static SpecVersion CreateMinValue() {
    return new SpecVersion(1, 4, -1);
  }
  internal static SpecVersion CreateMaxValue() {
    return new SpecVersion(1, 5, -1);
  }

  /// <summary>
  /// Joins two resolved strings with the numeric value of ValueType, formatted with the invariant
  /// number format, and its enum name.
  /// </summary>
  public override string ToString() {
    return ManifestStrings.ResolveString(-42061193) + ((int)ValueType).ToString(PdfLexerBase.GetInvariantNumberFormat()) + ManifestStrings.ResolveString(-42206312) + ValueType.ToString();
  }

  /// <summary>
  /// Upper-cases only the first character using the invariant culture, so "abc" gives "Abc". An
  /// empty name, or one whose first character is unchanged by upper-casing, is returned as the same
  /// instance. A newly built string is swapped for its interned copy when one exists.
  /// </summary>
  private static string Capitalize(string name) {
    if (name.Length <= 0) {
      return name;
    }
    char upper = char.ToUpperInvariant(name[0]);
    if (upper == name[0]) {
      return name;
    }
    string result = upper + name.Substring(1);
    return string.IsInterned(result) ?? result;
  }

  public virtual string GetRawValue() {
    return null;
  }
  public virtual bool IsIndirect() {
    return false;
  }
  public virtual bool IsCustom() {
    return false;
  }

  /// <summary>
  /// Compares by reference rather than by value, so this is true only when Name is the very same
  /// string instance as one of the four resolved strings.
  /// </summary>
  public bool IsDeviceSpace() {
    return ReferenceEquals(Name, ManifestStrings.ResolveString(-42206457))
      || ReferenceEquals(Name, ManifestStrings.ResolveString(-42295785))
      || ReferenceEquals(Name, ManifestStrings.ResolveString(-42206525))
      || ReferenceEquals(Name, ManifestStrings.ResolveString(-42206508));
  }

  /// <summary>
  /// Returns false whenever version equals the value built by CreateMinValue; for any other version
  /// the answer comes from NeedsUpgradeAgainst with the given action and number.
  /// </summary>
  public static bool MatchesBounds(in SpecVersion version, ActionKind action, VersionNumber number) {
    if (!version.EqualsVersion(CreateMinValue())) {
      return version.NeedsUpgradeAgainst(action, number);
    }
    return false;
  }

  public virtual PdfObjectKind ResolveValueType(DocumentContext context, IndirectObject obj, Atom key, Atom value, PdfObjectKind kind) {
    return ValueType;
  }

  public static ExpressionBuilder3 CreateWrapper(ColorSpaceBase2 colorSpace, AtomFlag flag) {
    return new ColorSpaceWrapper(colorSpace, flag);
  }

  protected sealed partial class ColorSpaceWrapper : ExpressionBuilder3 {
    private readonly ColorSpaceBase2 m_ColorSpace;

    public ColorSpaceWrapper(ColorSpaceBase2 colorSpace, AtomFlag flag) : base(flag, null, null) {
      m_ColorSpace = colorSpace;
    }
    private ColorSpaceWrapper(ColorSpaceBase2 colorSpace, AtomFlag flag, FlaggedBase[] flagged, FlagBase[] flags) : base(flag, flagged, flags) {
      m_ColorSpace = colorSpace;
    }

    public override SpecVersion CreateRenderer() { return CreateStyle().Kind; }
    public override PdfObjectKind CreateLayout() { return PdfObjectKind.None; }
    public override ColorSpaceBase2 CreateStyle() { return m_ColorSpace; }
    public override AtomKind CreateFormat() { return m_ColorSpace.CreateWriter(); }

    public override ExpressionBuilder3 Apply(DocumentContext context, IndirectObject obj, Atom key, Atom value, List<ExpressionBuilder3> builders, ref ExpressionBuilder3.StatePair state) {
      return this;
    }
  }
}
