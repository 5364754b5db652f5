// ContainerElement3 (the Lab space) is an array-based colour space: its Accept announces each part under a label and reads it with a getter
// the code no longer declares. Read with Element.GetElementAt at the part's position in the PDF colour-space array
// ([/Lab dict]: the dictionary at 1), no reference required, not cached (the class keeps no field for it); factories (lead decision 2): the
// colour-space part with CreateColorSpace (its one creator), the dictionary's sealed type with none, each created once into
// the static factory cache the class keeps, in Accept's order (as ValueElement.CreateGroupArray fills its cache).
using WebAlvetor.IG.Elements;

sealed partial class ContainerElement3 {
	internal ColorCalibrationElement GetCalibration() { return GetElementAt<ColorCalibrationElement>(1, false, null); }
}
