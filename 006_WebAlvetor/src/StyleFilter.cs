/// <summary>
/// Allows cloning only when the style's opacity is near zero. CopyTo assigns the style to another
/// filter.
/// </summary>
internal sealed class StyleFilter : ObjectCloner {
    public ColorValue Style;
    public StyleFilter() {
    }
    public void CopyTo(StyleFilter target) {
        target.Style = Style;
    }
    public override bool CanClone(IRealNumberOps ops) {
        return ops.IsNearZero(Style.Opacity);
    }
}
