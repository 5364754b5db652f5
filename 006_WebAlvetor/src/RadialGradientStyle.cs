/*
 * A record set that reports the radial-gradient paint kind and exposes its rows as Stop nodes,
 * which report the same kind and return this style as their paint parent.
 */
using System.Runtime.CompilerServices;

internal sealed class RadialGradientStyle : RecordSet {
	[SpecialName]
	public override PaintKind GetPaintKind() {
		return PaintKind.RadialGradient;
	}

	public override IHierarchyNode GetChild(ushort index) {
		// Builds a new Stop for the index on every call.
		return new Stop(this, index);
	}

	private sealed class Stop : RecordSet.RecordRow, IGradientSpec, IDocumentNode, IHierarchyNode, IPaintable {
		private RadialGradientStyle owner;

		public Stop(RadialGradientStyle parent, ushort index)
			: base(parent, index) {
			owner = parent;
		}

		[SpecialName]
		public override PaintKind GetPaintKind() {
			return PaintKind.RadialGradient;
		}

		[SpecialName]
		public override IPaintable GetParent() {
			return owner;
		}
	}
}
