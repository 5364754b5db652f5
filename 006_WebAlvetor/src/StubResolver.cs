using System.Drawing.Drawing2D;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Placeholder geometry: it has no bounds and never hits, so hit tests and transforms on it always
/// come up empty.
/// </summary>
internal sealed class StubResolver : GeometryBase {

	public LookupTable Reader;
	public ScriptDocument Writer;

	public StubResolver() {
	}

	public override ElementKind2 Holder() { return ElementKind2.Stub; }

	public override Rectangle2 TransformRect(Evaluator2 evaluator, ushort id, AffineMatrix3 matrix) {
		// Callers must accept null, meaning the element has no bounds.
		return null;
	}

	public override bool ContainsPoint(Evaluator2 evaluator, ushort id, double x, double y) {
		return false;
	}

	public override bool IntersectsRect(Evaluator2 evaluator, ushort id, Rectangle2 rect) {
		return false;
	}

}
