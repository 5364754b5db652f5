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
