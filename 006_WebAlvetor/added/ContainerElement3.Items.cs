// ContainerElement3 is an array-based colour space.
using WebAlvetor.IG.Elements;

sealed partial class ContainerElement3 {
	internal ColorCalibrationElement GetCalibration() { return GetElementAt<ColorCalibrationElement>(1, false, null); }
}
