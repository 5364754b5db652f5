// SeriesElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class SeriesElement {
	internal string GetSource() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
	internal AtomicArrayElement<double> GetSamples() { if (Samples == null) { Samples = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42023231), true, AtomicTypes.Numbers); } return Samples; }
	internal string GetText() { return GetStringValue(ManifestStrings.ResolveString(-42074012)); }
	internal ShapeElement GetFillStyle() { if (FillStyle == null) { FillStyle = GetElement<ShapeElement>(ManifestStrings.ResolveString(-42072899), false, null); } return FillStyle; }
	internal RectangleElement GetShape() { if (Shape == null) { Shape = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42074090), false, null); } return Shape; }
	internal GroupElement16 GetLabel() { if (Label == null) { Label = GetElement<GroupElement16>(ManifestStrings.ResolveString(-42072913), false, null); } return Label; }
}
