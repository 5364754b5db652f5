// Restored for the build: the morphing focal gradient paint ShapeReader.ReadPaint builds for PaintKind.FocalGradient is
// declared nowhere. Written after its siblings RadialGradientStyle/LinearGradientFactory (a RecordSet: the common
// gradient body filled by ReadGradient, a row view per morph ratio) and the static focal paint FocalGradientSource
// (an IWeightedNode whose weight is its focal point). ReadPaint reads the two Int16 values after the gradient body into
// gradient.Focus and gradient.Spread: the focal point at the start and at the end of the morph (8.8 fixed, as
// RecordReader reads the static one); a row's weight interpolates between them at the row's ratio, as the other
// morph records interpolate their start/end pairs (IndexRange.Interpolate).
using System.Runtime.CompilerServices;

internal sealed class FocalGradientShading : RecordSet {
	public FocalRange gradient;

	public struct FocalRange {
		public FixedPoint Focus;
		public FixedPoint Spread;
	}

	[SpecialName]
	public override PaintKind GetPaintKind() {
		return PaintKind.FocalGradient;
	}

	public override IHierarchyNode GetChild(ushort index) {
		return new Stop(this, index);
	}

	private sealed class Stop : RecordSet.RecordRow, IWeightedNode, IDocumentNode, IHierarchyNode, IPaintable {
		private FocalGradientShading owner;

		public Stop(FocalGradientShading parent, ushort index)
			: base(parent, index) {
			owner = parent;
		}

		[SpecialName]
		public override PaintKind GetPaintKind() {
			return PaintKind.FocalGradient;
		}

		[SpecialName]
		public override IPaintable GetParent() {
			return owner;
		}

		double IWeightedNode.GetWeight() {
			return Interpolator.Interpolate(Number, owner.gradient.Focus.ToSingle(), owner.gradient.Spread.ToSingle());
		}
	}
}
