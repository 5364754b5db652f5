using WebAlvetor.IG.Atoms;

internal partial class ColorOptions
{
	public static NameAtom DefaultSpaceName => AlternateName;

	public static NameAtom PatternSpace => AlternateName;
}
