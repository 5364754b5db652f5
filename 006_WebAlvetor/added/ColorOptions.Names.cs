using WebAlvetor.IG.Atoms;

// Restored for the build: the colour-space name the content interpreter sets for the pattern space
// (ContentInterpreter.ParseColorSpace: `space = ColorOptions.DefaultSpaceName` for the name with hidden id -42067327,
// the id ColorSpaceConverter.ParseColorSpaceType reads as ColorSpaceKind.Pattern) and the one the chart renderer
// compares by reference to recognise a pattern paint (`ReferenceEquals(r.GetSourceProfile(), ColorOptions.PatternSpace)`):
// the shared NameAtom of that id this class keeps, AlternateName.
internal partial class ColorOptions
{
	public static NameAtom DefaultSpaceName => AlternateName;

	public static NameAtom PatternSpace => AlternateName;
}
