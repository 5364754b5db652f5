// Restored for the build: the resolver's ShouldReport also reports when "the baseline version needs an upgrade":
// version.NeedsUpgrade(ActionKind.None, FormulaBuilder.Version20Info()), i.e. the checked version is above the
// baseline. The member is declared nowhere; its name is the only evidence of the baseline: version 2.0 (PDF 2.0, the
// newest version SpecVersion knows of; its other limits are 1.4 and 1.7), without a build part (-1, as the
// resolver's own GraphicsState versions).
internal static partial class FormulaBuilder
{
    public static VersionNumber Version20Info()
    {
        return new VersionNumber(2, 0, -1);
    }
}
