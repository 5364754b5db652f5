internal sealed partial class ChoiceItem : ColorSpaceBase2 {
    /// <summary>
    /// Set once per instance; the copy constructor carries it over unchanged, and the factories
    /// pass null unless CreateItem is given a label.
    /// </summary>
    public readonly string Label;
    public ChoiceItem(SpecVersion version, PdfObjectKind kind, string name, string label) : base(version, kind, name) {
        Label = label;
    }
    private ChoiceItem(SpecVersion version, string name, string label) : base(version, name) {
        Label = label;
    }
    private ChoiceItem(ChoiceItem other, NumberedNode[] nodes) : base(other, nodes) {
        Label = other.Label;
    }
    /// <summary>
    /// DefaultItem and AltItem differ only in flag, None versus Shared; both use the
    /// CreateMinValue() version and a null label.
    /// </summary>
    public static readonly ExpressionBuilder3 DefaultItem = CreateItem(ColorSpaceBase2.CreateMinValue(), AtomFlag.None, null);
    public static readonly ExpressionBuilder3 AltItem = CreateItem(ColorSpaceBase2.CreateMinValue(), AtomFlag.Shared, null);
    /// <summary>
    /// These match DefaultItem and AltItem in content, but each field holds its own wrapper and
    /// ChoiceItem instance.
    /// </summary>
    public static readonly ExpressionBuilder3 FirstItem = CreateSimpleItem(AtomFlag.None);
    public static readonly ExpressionBuilder3 SecondItem = CreateSimpleItem(AtomFlag.Shared);
    public override AtomKind CreateWriter() {
        return AtomKind.Name;
    }
    /// <summary>
    /// Each call makes a fresh ChoiceItem under the same resolved name, so only version, label and
    /// flag vary between results.
    /// </summary>
    public static ExpressionBuilder3 CreateItem(SpecVersion version, AtomFlag flag, string label) {
        return new ColorSpaceBase2.ColorSpaceWrapper(new ChoiceItem(version, ManifestStrings.ResolveString(-42054761), label), flag);
    }
    public static ExpressionBuilder3 CreateSimpleItem(AtomFlag flag) {
        return new ColorSpaceBase2.ColorSpaceWrapper(new ChoiceItem(ColorSpaceBase2.CreateMinValue(), ManifestStrings.ResolveString(-42054761), null), flag);
    }
}
