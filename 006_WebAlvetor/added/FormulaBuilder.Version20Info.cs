// The baseline version a checked version is reported against when it needs an upgrade: 2.0.
internal static partial class FormulaBuilder
{
    public static VersionNumber Version20Info()
    {
        return new VersionNumber(2, 0, -1);
    }
}
